using UnityEngine;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Spins its transform about its own up axis.
    /// </summary>
    public class RotorController : MonoBehaviour
    {
        public float RotarSpeed; // degrees per second

        private void Update()
        {
            transform.Rotate(new Vector3(0, RotarSpeed * Time.deltaTime, 0));
        }
    }
}
