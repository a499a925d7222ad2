/*
 * Drives light patterns from game time each frame without stored state. While sirenOn, two groups
 * alternate and the headlights blink. While flashLightsOn, group 1 strobes. At 60 fps, rises
 * toward intensity 3 use a factor near 0.83 and fades to 0 use about 0.17.
 */
using UnityEngine;

public class TCS_LightsSiren : MonoBehaviour
{
    public bool sirenOn;
    public bool flashLightsOn;
    public Light[] lightGroup1, lightGroup2, headLights;

    void Start()
    {
     
    }

    void Update()
    {
        if (sirenOn)
        {
            // (int)Time.time % 2 is 0 in even seconds, and (int)(Time.time * 20) % 3 is 0 on every
            // third 50 ms slot. For example, at t = 2.15 the slot is 43 and 43 % 3 = 1, so group 1
            // fades.
            if (Mathf.Approximately((int)Time.time % 2, 0) && Mathf.Approximately((int)(Time.time * 20) % 3, 0))
            {
                foreach (Light l in lightGroup1)
                {
                    l.intensity = Mathf.Lerp(l.intensity, 3f, Time.deltaTime * 50);
                }
            }
            else
            {
                foreach (Light l in lightGroup1)
                {
                    l.intensity = Mathf.Lerp(l.intensity, 0f, Time.deltaTime * 10);
                }

                // In even seconds this branch is reached only off-slot, so group 2 pulses only in
                // odd seconds.
                if (Mathf.Approximately((int)(Time.time * 20) % 3, 0))
                {
                    foreach (Light l in lightGroup2)
                    {
                        l.intensity = Mathf.Lerp(l.intensity, 3f, Time.deltaTime * 50);
                    }
                }
                else
                {
                    foreach (Light l in lightGroup2)
                    {
                        l.intensity = Mathf.Lerp(l.intensity, 0f, Time.deltaTime * 10);
                    }
                }
            }

            // (int)(Time.time * 10) % 40 is 0 for one 0.1 s window every 4 seconds, such as 4.0 to
            // 4.1.
            if (Mathf.Approximately((int)(Time.time * 10) % 40, 0))
            {
                foreach (Light l in headLights)
                {
                    l.intensity = Mathf.Lerp(l.intensity, 3f, Time.deltaTime * 50);
                }
            }
            else
            {
                foreach (Light l in headLights)
                {
                    l.intensity = Mathf.Lerp(l.intensity, 0f, Time.deltaTime * 10);
                }
            }
        }

        if (flashLightsOn)
        {
            // On even slots nothing changes unless the slot is a multiple of 20, which happens at
            // the start of each whole second. Odd slots fade group 1. This block runs after the
            // siren block, so it writes group 1 last.
            if (Mathf.Approximately((int)(Time.time * 20) % 2, 0))
            {
                if (Mathf.Approximately((int)(Time.time * 20) % 20, 0))
                {
                    foreach (Light l in lightGroup1)
                    {
                        l.intensity = Mathf.Lerp(l.intensity, 3f, Time.deltaTime * 50);
                    }
                }
            }
            else
            {
                foreach (Light l in lightGroup1)
                {
                    l.intensity = Mathf.Lerp(l.intensity, 0f, Time.deltaTime * 10);
                }
            }
        }
    }
}
