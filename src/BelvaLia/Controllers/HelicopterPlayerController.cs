using BelvaLia.InputModel;
using BelvaLia.PhysicsModel;
using System.Collections.Generic;
using UnityEngine;


namespace BelvaLia.Controllers
{
    /// <summary>
    /// Drives rotor, exhaust, sound, dust and HUD feedback from the helicopter model's lift margin,
    /// which is the lift target minus the current height.
    /// </summary>
    public class HelicopterPlayerController : PlayerController
    {
        public DustAirController DustAirController; // dust areo visualize controller

        public ExhaustController ExhaustController;            // helicopter exhausst controller

        public HelicopterSoundController HelicopterSound;      // helicopter sound controller

        public RotorController MainRotorController;

        public RotorController SubRotorController;

        protected override void Processing()
        {
            // Visuals read the state left by the base step in the same call.
            base.Processing();                                 // call base processing
            Visualize();
        }

        private void Visualize()
        {
            // PhysicsModel must be a HelicopterPhysicsModel, or this cast throws
            // InvalidCastException.
            HelicopterPhysicsModel heliModel = (HelicopterPhysicsModel)PhysicsModel;
            // Raising the lift target up to the current height keeps the margin at zero or above,
            // so rotor speeds are never negative. This writes into the model and so changes the
            // next lift step.
            if (heliModel.CurrentHeightForce < transform.position.y) // if currect height force less then curren transform height
            {
                heliModel.CurrentHeightForce = transform.position.y; // set current heigth force to transform
            }

            // Show Rotor Visualize if exists
            if (MainRotorController != null) // if main rotor exists
            {
                // Example: target 25 and height 20 give a margin of 5, so the main rotor runs at
                // 200 and the sub rotor at 100.
                MainRotorController.RotarSpeed = (heliModel.CurrentHeightForce - transform.position.y) * 40; //  enable roator
            }

            if (SubRotorController != null) // if sub rotor exists
            {
                SubRotorController.RotarSpeed = (heliModel.CurrentHeightForce - transform.position.y) * 20; // enable sub rotor
            }

            if (ExhaustController != null) // if exhoust controller exists
            {
                ExhaustController.VisualizeExhaustAir(heliModel.CurrentHeightForce - transform.position.y); // visualize exhoust air
            }

            if (HelicopterSound != null) // if extshoust noise controller exists
            {
                HelicopterSound.ProgressAudio(heliModel.CurrentHeightForce - transform.position.y); // visualize exhoust noise
            }

            if (DustAirController != null) // if dust air controller exists
            {
                DustAirController.ProgressEngineValue(heliModel.CurrentHeightForce - transform.position.y); // visualize dust air controller
                DustAirController.VisualizeDustGround(heliModel.DistanceToGround, heliModel.PointToGround); // visualize hit to ground
            }

            // UIGameController.runtime must be set before this runs; only its individual text
            // fields may be null.
            if (UIGameController.runtime.HeigthUpView != null) // if height up view exists
            {
                // The int cast truncates toward zero, so 9.9 m shows as 9.
                UIGameController.runtime.HeigthUpView.text = string.Format("To Ground [ {0} ] m", (int)heliModel.DistanceToGround); // set height up view text
            }

            if (UIGameController.runtime.EngineForceView != null) // if engine force view exists
            {
                UIGameController.runtime.EngineForceView.text = string.Format("Engine [ {0} ] ", (int)heliModel.EngineForce); // set engine view text
            }

            if (UIGameController.runtime.UpDragView != null) // if up drag controller exists
            {
                UIGameController.runtime.UpDragView.text = string.Format("Up Force [ {0} ] f", (int)heliModel.CurrentHeightForce); // set up drag view
            }

            if (UIGameController.runtime.HeigthView != null) // if height view exists
            {
                UIGameController.runtime.HeigthView.text = string.Format("Heigth  [ {0} ] m", (int)(transform.position.y));                    // set height view text
            }

        }

        protected override void Initialize()
        {
            base.Initialize();
            // Seeds the model from this transform; the lift target starts at the current height.
            PhysicsModel.InitializeModel(transform);
        }

        protected override void OnKeyPressed(List<ActionCode> actionCodes)
        {
            base.OnKeyPressed(actionCodes); 
        }
    }
}
