using UnityEngine;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Engine sound pitch rises with the lift margin.
    /// </summary>
    public class HelicopterSoundController : MonoBehaviour
    {
        public AudioSource EngineAudio;     // engine sound
        public float IdlePitch = 0.5f;      // pitch with no lift margin
        public float PitchPerLift = 0.05f;  // pitch added per unit of lift margin

        public void ProgressAudio(float value)
        {
            EngineAudio.pitch = IdlePitch + value * PitchPerLift;
        }
    }
}
