/*
 * Switches the particle renderer's shader while a Player-tagged object is inside this trigger, and
 * restores it on exit.
 */
using UnityEngine;

public class ParkingArea : MonoBehaviour
{
    public Shader shader1;
    public Shader shader2;

    public ParticleSystemRenderer rend;
    void Start()
    {
        rend = GetComponent<ParticleSystemRenderer>();
        // Shader.Find returns null if no shader with this name is loaded.
        shader1 = Shader.Find("Particles/Multiply (Double)");
        shader2 = Shader.Find("Particles/Multiply");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Renderer.material gives this renderer its own material instance, so other objects
            // are unaffected.
            rend.material.shader = shader2;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            rend.material.shader = shader1;
        }
    }
}
