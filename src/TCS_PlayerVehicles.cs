using UnityEngine;

/// <summary>
/// The vehicles on offer, one list in each scene, in the order of their indexes.
/// </summary>
public class TCS_PlayerVehicles : MonoBehaviour
{
    static TCS_PlayerVehicles _Instance;

    [System.Serializable]
    public class PlayerVehicle
    {
        public TCS_PlayerHandler vehicle;
        public float price;
        public bool unlocked, selectableForArena, selectableForHighway;
    }

    public PlayerVehicle[] vehicles;

    public static TCS_PlayerVehicles Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = (TCS_PlayerVehicles)FindObjectOfType(typeof(TCS_PlayerVehicles));

            return _Instance;
        }
    }
}
