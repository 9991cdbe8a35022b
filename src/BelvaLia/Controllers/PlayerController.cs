using BelvaLia.InputModel;
using BelvaLia.PhysicsModel;
using System.Collections.Generic;

namespace BelvaLia.Controllers
{
    /// <summary>
    /// Each fixed step hands the held keys' codes to the physics model, then runs it. Disabled, it
    /// gets no steps, which keeps the player parked.
    /// </summary>
    public class PlayerController : AdventureBehaviour
    {
        public PlayerPhysicsModel PhysicsModel;     // physics model of the player
        public InputController InputController;     // set by GameController

        private void Awake()
        {
            Initialize();
        }

        private void FixedUpdate()
        {
            OnKeyPressed(InputController.GetActionCodes()); // apply held keys
            Processing();                                   // run physics
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void Processing()
        {
            PhysicsModel.ProcessingPhysics();
        }

        protected virtual void OnKeyPressed(List<ActionCode> actionCodes)
        {
            PhysicsModel.ApplyPhysicActions(actionCodes);
        }
    }
}
