using UnityEngine;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Rotor wash dust on the ground under the helicopter, shown near the ground while the lift
    /// margin is above zero.
    /// </summary>
    public class DustAirController : MonoBehaviour
    {
        public GameObject Dust;             // dust effect
        public float MaxDistance = 10f;     // highest ground distance with dust

        private float engineValue;          // last lift margin

        public void ProgressEngineValue(float value)
        {
            engineValue = value;
        }

        public void VisualizeDustGround(float distance, Vector3 point)
        {
            Dust.transform.position = point;                                 // on the ground hit point
            Dust.SetActive(engineValue > 0.0f && distance < MaxDistance);   // only near the ground
        }
    }
}
