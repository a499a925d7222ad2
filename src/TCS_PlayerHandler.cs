using UnityEngine;

/// <summary>
/// The player's vehicle: energy lost in collisions, speed in km/h and the coins earned at
/// overspeed.
/// </summary>
public class TCS_PlayerHandler : MonoBehaviour
{
    public float totalEnergy = 100f;
    public float speed;
    public int totalCoins, overSpeedCoins;

    void Update()
    {
        speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

        // Overspeed coins grow each frame at overspeed and are banked once the player slows.
        if (speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed)
        {
            overSpeedCoins++;
        }
        else
        {
            totalCoins += overSpeedCoins;
            overSpeedCoins = 0;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        totalEnergy -= collision.relativeVelocity.magnitude;
    }

    //Sent to the showroom copies so that they cannot be driven
    public void DisableController()
    {
        if (GetComponent<RCC_CarControllerV3>())
            GetComponent<RCC_CarControllerV3>().enabled = false;
    }
}
