using UnityEngine;
using UnityEngine.UI;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// The flight HUD: shown for the player set, hidden when that player goes.
    /// </summary>
    public class UIGameController : MonoBehaviour
    {
        public static UIGameController runtime;

        public Text HeigthUpView;       // distance to ground
        public Text EngineForceView;    // engine force
        public Text UpDragView;         // lift target
        public Text HeigthView;         // height
        public GameObject FlightHUD;    // holds the texts

        private PlayerController player; // player shown

        private void Awake()
        {
            runtime = this;
        }

        public void SetPlayer(PlayerController player)
        {
            this.player = player;
            FlightHUD.SetActive(true);
        }

        public void DeletePlayer(PlayerController player)
        {
            if (this.player == player) // only the player shown hides the HUD
            {
                this.player = null;
                FlightHUD.SetActive(false);
            }
        }
    }
}
