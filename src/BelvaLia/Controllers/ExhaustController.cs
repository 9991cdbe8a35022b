using UnityEngine;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Exhaust smoke grows with the lift margin.
    /// </summary>
    public class ExhaustController : MonoBehaviour
    {
        public ParticleSystem Exhaust;          // exhaust smoke
        public float EmissionPerLift = 10f;     // particles per second per unit of lift margin

        public void VisualizeExhaustAir(float value)
        {
            Exhaust.emissionRate = value * EmissionPerLift;
        }
    }
}
