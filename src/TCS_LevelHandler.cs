/*
 * Tracks owned game modes as PlayerPrefs keys "OwnedModeIndex" plus the mode index, and shows that
 * state on each mode object. Awake marks modes 0 and 1 as owned, Start applies the state once, and
 * Purchase stores a key and reapplies it.
 */
using UnityEngine;

public class TCS_LevelHandler : MonoBehaviour
{
    public GameObject[] modes, levels;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("OwnedModeIndex" + 0))
            PlayerPrefs.SetInt("OwnedModeIndex" + 0, 1);

        if (!PlayerPrefs.HasKey("OwnedModeIndex" + 1))
            PlayerPrefs.SetInt("OwnedModeIndex" + 1, 1);
    }

    void Start()
    {
        Check();
    }

    void Update()
    {

    }

    void Check()
    {
        for (int i = 0; i < modes.Length; i++)
        {
            if (PlayerPrefs.HasKey("OwnedModeIndex" + i))
            {
                // An owned mode can be clicked through its collider and has its price label
                // hidden. Check only tests whether the key exists, not its value.
                modes[i].GetComponent<BoxCollider>().enabled = true;
                modes[i].transform.Find("Price Label").gameObject.SetActive(false);
            }
            else
            {
                modes[i].GetComponent<BoxCollider>().enabled = false;
                modes[i].transform.Find("Price Label").gameObject.SetActive(true);
            }
        }
    }

    public void Purchase(int index)
    {
        PlayerPrefs.SetInt("OwnedModeIndex" + index, 1);
        // Deactivating and then reactivating the object runs its OnDisable and OnEnable handlers.
        modes[index].SetActive(false);
        modes[index].SetActive(true);
        Check();
    }
}
