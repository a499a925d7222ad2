/*
 * Moves a showroom's emissive material and its child lights toward a random colour. Every 3
 * seconds, starting after 3, ChangeColors picks new targets. Update then eases the material, the
 * renderer's emission used for global illumination, and every child Light toward those targets.
 */
using UnityEngine;

public class TCS_LightsShowroom : MonoBehaviour
{
    public Material illuminMaterial;
    public GameObject lightsMain;
    Light[] parentLights;

    float red, green, blue;

    void Start()
    {
        parentLights = lightsMain.GetComponentsInChildren<Light>();
        InvokeRepeating("ChangeColors", 3, 3);
    }

    void ChangeColors()
    {
        red = Random.Range(0.0f, 1.0f);
        green = Random.Range(0.0f, 1.0f);
        blue = Random.Range(0.0f, 1.0f);
    }

    void Update()
    {
        // Each frame closes deltaTime/3 of the gap. At 60 fps that is 1/180, about 0.56 percent
        // per frame.
        Color c = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1f);
        illuminMaterial.color = c;
        DynamicGI.SetEmissive(lightsMain.GetComponent<MeshRenderer>(), c);

        if (parentLights.Length > 0)
        {
            foreach (Light l in parentLights)
            {
                // This lerps from the material colour already moved this frame, so the lights sit
                // one small step ahead of the material.
                l.color = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1f);
            }
        }
    }
}
