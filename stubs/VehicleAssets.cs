// Stand-ins for the vehicle assets that the game's vehicles carry (not on these machines): the car
// physics controller, of which the HUD reads the NOS, and the helicopter controller, which only
// marks a helicopter here.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    /// <summary>From 0 to 100, full unless set.</summary>
    public float NoS = 100f;
}

public class ChopperController : MonoBehaviour { }
