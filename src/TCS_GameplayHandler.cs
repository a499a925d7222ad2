using UnityEngine;

/// <summary>
/// Spawns the selected vehicle at the spawn point and tells the HUD when the player spawns and
/// when it dies.
/// </summary>
public class TCS_GameplayHandler : MonoBehaviour
{
    static TCS_GameplayHandler _Instance;

    public delegate void PlayerSpawned(TCS_PlayerHandler player);
    public static event PlayerSpawned OnPlayerSpawned;

    public delegate void PlayerDied();
    public static event PlayerDied OnPlayerDied;

    public Transform spawnPoint;

    TCS_PlayerHandler player;
    bool playerDied;

    public static TCS_GameplayHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = (TCS_GameplayHandler)FindObjectOfType(typeof(TCS_GameplayHandler));

            return _Instance;
        }
    }

    void Start()
    {
        GameObject go = Instantiate(TCS_PlayerVehicles.Instance.vehicles[PlayerPrefs.GetInt("SelectedVehicleIndex")].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);
        player = go.GetComponent<TCS_PlayerHandler>();

        if (OnPlayerSpawned != null)
            OnPlayerSpawned(player);
    }

    void Update()
    {
        // The player dies once, when its energy first runs out.
        if (!playerDied && player && player.totalEnergy <= 0)
        {
            playerDied = true;

            if (OnPlayerDied != null)
                OnPlayerDied();
        }
    }
}
