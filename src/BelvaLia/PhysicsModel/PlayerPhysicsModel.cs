using BelvaLia.InputModel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelvaLia.PhysicsModel
{
    /// <summary>
    /// A player's physics: takes action codes, then moves its Rigidbody each step.
    /// </summary>
    [Serializable]
    public abstract class PlayerPhysicsModel
    {
        public PhysicSettings PhysicSettings;   // settings of this model
        public Rigidbody Model;                 // body that the model moves

        protected Transform transform;          // transform of the body

        public virtual void InitializeModel(Transform model)
        {
            transform = model;
            Model = model.GetComponent<Rigidbody>();
        }

        public abstract void InitializeModel(Transform model, PhysicSettings settings);

        public abstract void ApplyPhysicActions(List<ActionCode> actionCodes);

        public abstract void ProcessingPhysics();
    }
}
