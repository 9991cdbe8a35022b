using System;
using UnityEngine;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Tells its subscribers when it is destroyed.
    /// </summary>
    public class AdventureBehaviour : MonoBehaviour
    {
        public Action<AdventureBehaviour> OnDestroyAction;

        private void OnDestroy()
        {
            OnDestroyAction?.Invoke(this); // call action (subscribed by other)
        }
    }
}
