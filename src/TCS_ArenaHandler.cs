using UnityEngine;

/// <summary>
/// Counts the arena's AI cars that have been destroyed.
/// </summary>
public class TCS_ArenaHandler : MonoBehaviour
{
    static TCS_ArenaHandler _Instance;

    public GameObject[] aiCars;
    public int diedAICars;

    public static TCS_ArenaHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = (TCS_ArenaHandler)FindObjectOfType(typeof(TCS_ArenaHandler));

            return _Instance;
        }
    }

    void Update()
    {
        // A destroyed car reads as null.
        diedAICars = 0;
        for (int i = 0; i < aiCars.Length; i++)
        {
            if (aiCars[i] == null)
                diedAICars++;
        }
    }
}
