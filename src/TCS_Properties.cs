using UnityEngine;

/// <summary>
/// The game's shared settings, one in each scene.
/// </summary>
public class TCS_Properties : MonoBehaviour
{
    static TCS_Properties _Instance;

    public float timeScale = 1f;

    // In km/h: from this speed on, the overspeed bar shows and overspeed coins are earned.
    public float minimumSpeedForOverSpeed = 100f;

    public bool _1MMoneyForTesting;

    public static TCS_Properties Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = (TCS_Properties)FindObjectOfType(typeof(TCS_Properties));

            return _Instance;
        }
    }
}
