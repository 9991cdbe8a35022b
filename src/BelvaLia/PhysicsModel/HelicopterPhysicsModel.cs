using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelvaLia.InputModel;
using BelvaLia.Controllers;

namespace BelvaLia.PhysicsModel
{
    #region PhysicSettings

    /// <summary>
    /// Range only limits the Inspector; code may assign any value.
    /// </summary>
    [Serializable]
    public class HelicopterPhysicSettings : PhysicSettings
    {
        public float TurnForce = 3.0f;                // turn right and left force

        public float ForwardForce = 15.0f;            // fly forwrad and backward

        [Range(1.0f, 3.0f)]
        public float TurnForceSensitivity = 1.5f;     // sensitivity increase

        [Range(1.0f, 10.0f)]
        public float RotateForceSensitivity = 1.3f;   // rotation force sensitivity increase

        public float FBTiltAngle = 20.0f;             // fly forward and backward tilt angel

        public float LRTiltAngle = 30.0f;             // fly left to right tilt angle

        /// <summary>
        /// Caps the lift target, which LiftProcess compares with world height, so it bounds the
        /// reachable altitude in world units.
        /// </summary>
        public float MaxHeigthUpForce = 200f;          // max height

        /// <summary>
        /// Also the divisor of EngineValue; a value of zero makes the engine ratio non-finite.
        /// </summary>
        public float EngineForceMax = 60f;            // engine force max rotation speed
                             
        public float HeightForceUpStep = 0.2f;        // up speed

        public float HeightForceDownStep = 0.22f;     // down speed

        public float EngineUpStep = 0.2f;             // engine speed up mode

        public float EngineDownStep = 0.5f;           // engine speed down mode

        /// <summary>
        /// In slow mode these cap hMove: 0.1 × FBTiltAngle 20 gives at most 2 degrees of pitch.
        /// </summary>
        public float SlowFBAngleSensitive = 0.1f;     // forward and forward tilt angle sensivity in slow mode

        public float SlowLRAngleSensitive = 0.1f;     // left and right tilt angle sensivity in slow mode

        public float SlowFBForce = 8f;                // backward and forward force

        public float SlowLRForce = 3f;                // left and right force

        /// <summary>
        /// This is a bit mask; 1 selects layer 0 only.
        /// </summary>
        public LayerMask GroundLayerMask = 1;
    }

    #endregion

    #region PhysicModelEngine
    /// <summary>
    /// Model with physics properties (to ground, engine, lift and fly properties)
    /// </summary>
    public class HelicopterPhysicsModel : PlayerPhysicsModel // general player physics model
    {                                                     // methods: Initialize, initialozeSettings, ProcessingPhysics

        #region PhysicsGameStateParameters

        private float engineForce;                                // Helicopter engine force
        private float distanceToGround;                           // Distance to ground from helicopter
        private Vector3 pointToGround;                            // Ground hit point(vector)
        /// <summary>
        /// Stick position with x for right and y for forward, kept in [-1, 1] or within the slow
        /// caps in slow mode.
        /// </summary>
        private Vector2 hMove = Vector2.zero;
        /// <summary>
        /// Smoothed tilt in degrees.
        /// </summary>
        private Vector2 hTilt = Vector2.zero;
        /// <summary>
        /// Lift target. Input keeps it between 0 and MaxHeigthUpForce.
        /// </summary>
        private float currentHeightForce;                         // lift force to up position
        private float hTurn;                                      // rotate turn vector
        /// <summary>
        /// Updated only when the ground ray hits.
        /// </summary>
        private bool isOnGround;                                  // if helicopter at ground
        private bool isSlowTransform;                             // if helicopter move slowly in vertical or horinzontal direction

        #endregion

        #region HelicopterProperty
        /// <summary>
        /// Helicopter physics setting (unique)
        /// </summary>
        private HelicopterPhysicSettings settings
        {
            // The cast runs on every access. If PhysicSettings is not HelicopterPhysicSettings,
            // every member that reads settings throws.
            get
            {
                HelicopterPhysicSettings heliSettings = PhysicSettings as HelicopterPhysicSettings; // get Heli settings
                if (heliSettings == null)                   // if heli settings are null
                {
                    throw new System.Exception("No compatible type"); // throw an exaception
                }
                return heliSettings;
            }
        }

        /// <summary>
        /// Chopper engine percent
        /// </summary>
        public float EngineValue
        {
            get
            {
                // Ratio in [0, 1] while EngineForce stays in [0, EngineForceMax], e.g. 30 / 60 =
                // 0.5. It scales lift, forward and slow-mode forces.
                return engineForce / settings.EngineForceMax; // return engine percernt
            }
        }

        /// <summary>
        /// Helicopter engine force 
        /// </summary>
        public float EngineForce
        {
            get
            {
                return engineForce; // return curr engine force
            }

            private set
            {
                // Caps only the top; callers keep the floor at zero.
                engineForce = value > settings.EngineForceMax ? settings.EngineForceMax : value; // Check out engine force in diapozone
            }
        }

        /// <summary>
        /// Distance to the from helicopter to ground
        /// </summary>
        public float DistanceToGround
        {
            get
            {
                return distanceToGround; // return a value of distance to ground
            }
        }

        /// <summary>
        /// Hit ponit position
        /// </summary>
        public Vector3 PointToGround
        {
            get
            {
                return pointToGround; // return point coordinates to ground
            }
        }

        /// <summary>
        /// Lift force to up
        /// </summary>
        public float CurrentHeightForce
        {
            get
            {
                return currentHeightForce; // return a lift force to up value
            }

            set
            {
                currentHeightForce = value; // set lift force value
            }
        }

        #endregion

        #region HelicopterPhysicsModel
        /// <summary>
        /// Initialize method
        /// </summary>
        /// <param name="model"></param>
        public override void InitializeModel(Transform model) // override method from PhysicModel
        {                                                     // methods: ProcessPhysics, InitializeSettings, InitializeModel
            base.InitializeModel(model);                      // call base initilize (with simple settings)
            InitStartState();                                 // initialize balance state
        }

        /// <summary>
        /// Settings are replaced only when the given settings are non-null. An object of another
        /// type is stored as null, and later settings access throws.
        /// </summary>
        public override void InitializeModel(Transform model, PhysicSettings settings) // set settings from contructor
        {
            base.InitializeModel(model);
            if (settings != null)                     // if the given settings are not null
            {
                PhysicSettings = settings as HelicopterPhysicSettings;  // set settings (not check 'null'
            }
            InitStartState();
        }

        private void InitStartState()
        {
            currentHeightForce = 0.0f;                // helicopter lift to up value
            // The setter caps this, so with EngineForceMax below 60 the engine starts at the
            // maximum. With the default of 60, EngineValue starts at 1.
            EngineForce = 60f;                        // set engine force to start value
            // The target equals the current height, so the first lift step has no upward term.
            currentHeightForce = transform.position.y;
        }
        #endregion

        #region Physics
        /// <summary>
        /// Action process when key pressed
        /// </summary>
        /// <param name="actionCodes"></param>
        public override void ApplyPhysicActions(List<ActionCode> actionCodes)
        {
            // The decay is taken from the previous hMove before keys are read; a held axis key
            // overwrites it below.
            Vector2 stableState = GetStableState(); // reurn a last horizontal axis value
            // Read fresh each call, so slow mode lasts only while its action is in the list.
            isSlowTransform = actionCodes.Contains(ActionCode.SlowTransform); // if 'slow mode enabled'

            // A break inside a case exits only the switch; the remaining codes are still
            // processed.
            foreach (var actionCode in actionCodes) 
            {
                switch (actionCode) 
                {
                    case ActionCode.SpeedUpPressed: // player pressed 'Up Speed'
                        {
                            // Example: step 0.2 with EngineValue 0.5 raises the target by 0.1 per
                            // call. With the engine at zero the target cannot change.
                            CurrentHeightForce += settings.HeightForceUpStep * EngineValue;                         // add value to height up (lift force)
                            CurrentHeightForce = Math.Min(CurrentHeightForce, settings.MaxHeigthUpForce); // reduce result in diapozone [0, max_lift_force ] 
                        } break;
                    case ActionCode.SpeedDownPressed: // player pressed 'Down speed'
                        {
                            CurrentHeightForce -= settings.HeightForceDownStep * EngineValue; // reduce value of height up
                            if (CurrentHeightForce < 0.0f) {                                  // if current lift force less 0 
                                CurrentHeightForce = 0.0f;                                    // set to zero of value
                            }
                        } break;
                    case ActionCode.ForwardPressed: // player pressed 'Forward'
                        {
                            // On the ground (ray distance under 2) move and turn keys are ignored,
                            // while lift and engine keys still act.
                            if (isOnGround) // if on ground
                            {
                                break;      // brak this case
                            }

                            if (isSlowTransform) // if slow mode
                            {
                                float force = settings.SlowFBForce * Model.mass * EngineValue; // find force
                                Model.AddRelativeForce(Vector3.forward * Mathf.Max(0.0f, force)); // add forward force
                            }
                            // Holding adds fixedDeltaTime per call; at 0.02 the stick goes from 0
                            // to 1 in 50 calls. If forward and back are both present, the later
                            // one in the list wins.
                            stableState.y = Time.fixedDeltaTime; // last position fixed forward
                        } break;
                    case ActionCode.BackPressed: // player pressed 'backward'
                        {
                            if (isOnGround) // if on ground
                            {
                                break; // break this case
                            }

                            if (isSlowTransform) // if slow mode
                            {
                                float force = settings.SlowFBForce * Model.mass * EngineValue; // find force
                                Model.AddRelativeForce(Vector3.back * Mathf.Max(0.0f, force)); // save a backward force
                            }
                            stableState.y = -Time.fixedDeltaTime; // last position fixed backward
                        } break;
                    case ActionCode.LeftPressed: // player pressed 'Left'
                        {
                            if (isOnGround) // if on ground
                            {
                                break; // break this case
                            }

                            if (isSlowTransform) // if slow mode
                            {
                                float force = settings.SlowLRForce * EngineValue * Model.mass; // find force
                                Model.AddRelativeForce(Vector3.left * force); // add force to left
                            }
                            stableState.x = - Time.fixedDeltaTime; // last position 'left'
                        } break;
                    case ActionCode.RightPressed: // player pressed 'right'
                        {
                            if (isOnGround) // if on ground
                            {
                                break; // break this case
                            }

                            if (isSlowTransform) // if slow mode
                            {
                                float force = settings.SlowLRForce * EngineValue * Model.mass; // find force in right position
                                Model.AddRelativeForce(Vector3.right * force); // set force to right
                            }

                            stableState.x = Time.fixedDeltaTime; // last position 'right'
                        } break;
                    case ActionCode.EngineUpSpeedPressed: // player pressed 'engine up'
                        {
                            EngineForce += settings.EngineUpStep; // increase engine force
                        } break;
                    case ActionCode.EngineDownSpeedPressed: // player pressed 'engine down'
                        {
                            // The setter caps only the top, so the zero floor is kept here.
                            EngineForce -= settings.EngineDownStep; // decrease engine force
                            if (EngineForce < 0.0f) // if engine force less 0
                            {
                                EngineForce = 0.0f; // set zero
                            }
                        } break;
                    case ActionCode.TurnRightPressed: // player pressed 'turn right'
                        {
                            if (isOnGround) // if Helicopter on ground
                            {
                                break; // break this case
                            }

                            // Example: 1.3 × 5 = 6.5 torque per unit mass, applied on each call
                            // while held. Turn keys never change hMove.
                            float rotateForceSensitivity = settings.RotateForceSensitivity * Model.mass; // set force of a turn Right
                            Model.AddRelativeTorque(0.0f, rotateForceSensitivity * 5.0f, 0.0f); // add another force
                        } break;
                    case ActionCode.TurnLeftPressed: // player pressed 'turn left'
                        {
                            if (isOnGround) // is on ground
                            {
                                break; // break this case
                            }

                            float rotateForceSensitivity = -settings.RotateForceSensitivity * Model.mass; // set force of a turn left
                            Model.AddRelativeTorque(0.0f, rotateForceSensitivity * 5.0f, 0.0f); // add second force
                        } break;
                }
            }
            ProcessingStableState(stableState); // return result to upbound if it needed
        }
        /// <summary>
        /// Opposes the current stick by one deltaTime per axis, so released axes drift back, e.g.
        /// 0.5 becomes 0.48 at deltaTime 0.02. Near zero the value alternates around it within one
        /// step.
        /// </summary>
        private Vector2 GetStableState() // return a stable state
        {
            Vector2 rev = new Vector2(0.0f, 0.0f); // value of x and y axis
            if (hMove.y > 0.0f) // if y axis greater 0.0 (forward)
            {
                rev.y = -Time.deltaTime; // apply reverse force with value of delta time
            }
            else if (hMove.y < 0.0f) // if y axis less 0.0 (backward)
            {
                rev.y = Time.deltaTime; // apply direct force with value of delta time
            }

            if (hMove.x > 0.0f) // if x axis greater 0.0 (right position)
            {
                rev.x = -Time.deltaTime; // apply revered force with value of delta time
            }
            else if (hMove.x < 0.0f) // if x axis less 0.0 (left position)
            {
                rev.x = Time.deltaTime; // apply direct force with value of delta time
            }
            return rev; // return stable result
        }


        /// <summary>
        /// Switching slow mode on cuts a larger stick at once, e.g. 0.8 becomes 0.1.
        /// </summary>
        private void ProcessingStableState(Vector2 stableState) // in fact this method return the propper position
        {
            if (!isSlowTransform) // if slow mode not enabled
            {
                hMove.x += stableState.x; // apply current x axis position
                hMove.x = Mathf.Clamp(hMove.x, -1, 1); // clamp result in diapozone [-1, 1]
                hMove.y += stableState.y; // apply current y axis position
                hMove.y = Mathf.Clamp(hMove.y, -1, 1); // clamp result in diapozone [-1, 1]
            }
            else // otherwish if slow mode enabled
            {
                hMove.x += stableState.x; // apply current x axis position
                hMove.x =                                 // clamp result in diapozone 
                    Mathf.Clamp(hMove.x,                      // [-slowLeftRightSensitivity, slowLeftRightSensitivity]
                    -settings.SlowLRAngleSensitive,
                    settings.SlowLRAngleSensitive);
                hMove.y += stableState.y;                     // apply current y axis position
                hMove.y =                                     // clamp result in diapozone
                    Mathf.Clamp(hMove.y,                      // [-slowForwardBackwardSensitivity, equal slowForwardBackwardSensitivity]
                    -settings.SlowFBAngleSensitive,
                    settings.SlowFBAngleSensitive);
            }
        }
        #endregion

        /// <summary>
        /// Physics processing
        /// </summary>
        public override void ProcessingPhysics() // abstract method from PhysicsState
        {                                                     // methids: Initialize, InitilizeSettings, IntializeModel 
            // Lift and move push along the orientation from before this step; TiltProcess writes
            // the new rotation afterwards.
            LiftProcess();                                    // lift processing method
            MoveProcess();                                    // move processing method
            TiltProcess();                                    // tilt processing method
        }

        private void LiftProcess()            // calculate lift
        {
            RaycastHit hitToGround;                                   // hit pointer from helicopter to ground
            Vector3 dir = transform.TransformDirection(Vector3.down); // down direction
            Ray rayToGround = new Ray(transform.position, dir);       // new Ray(start point and direction)  
            // With no hit within 300 units, distance, point and isOnGround keep their last values.
            if (Physics.Raycast(rayToGround, out hitToGround, 300f, settings.GroundLayerMask)) // if Ray cast have a hit to Ground layer
            {
                Debug.DrawLine(transform.position, hitToGround.point, Color.cyan); // draw a line
                distanceToGround = hitToGround.distance;      // calculate distance to ground
                pointToGround = hitToGround.point;            // hit point
                isOnGround = hitToGround.distance < 2.0f;     // if distance less 2.0f, then helicopter is on ground
            }

            // Height over target, clamped to [0, 1]. At or above the target the upward term is
            // zero; at or below height zero it is the full target. A target of zero has none.
            float progressState = currentHeightForce != 0.0f ? Mathf.Clamp01(transform.position.y / currentHeightForce) : 1.0f; // find a progress state
            float force = Mathf.Lerp(0.0f, currentHeightForce, 1.0f - progressState); // clamp force in diapozone [0, current_lift]
            // Example: target 100, height 80, EngineValue 1 gives 20·m − 9.8·m = 10.2·m upward.
            // The net force is zero where target − height = 9.8 / EngineValue, so at full engine
            // the craft settles about 9.8 units under the target. The force is applied along local
            // up, so tilt turns part of it sideways.
            force = force * Model.mass * EngineValue - Model.mass * 9.8f; // find result force to up
            Model.AddRelativeForce(Vector3.up * force); // add up force
        }

        private void TiltProcess()   // helicopter tilt angle property
        {
            // Each call moves a deltaTime fraction toward the target; full forward stick aims at
            // 20 degrees of pitch.
            hTilt.x = Mathf.Lerp(hTilt.x, hMove.x * settings.LRTiltAngle, Time.deltaTime); // apply new left and right tilt
            hTilt.y = Mathf.Lerp(hTilt.y, hMove.y * settings.FBTiltAngle, Time.deltaTime); // apply new forward and backward tilt
            // Pitch and roll are overwritten every step and only yaw is kept from the current
            // rotation. x is negated for roll.
            Model.transform.localRotation = Quaternion.Euler(hTilt.y, Model.transform.localEulerAngles.y, -hTilt.x); // apply lokal rotation
        }

        private void MoveProcess()   // move rporceprty
        {
            // Slow mode skips stick turning and the forward push here; its pushes come from
            // ApplyPhysicActions.
            if (isSlowTransform) // if slow mode enabled
            {
                return; // break this method
            }

            // find turn (rotateale) force value
            float turnForce = hMove.x * settings.TurnForce * Mathf.Lerp(settings.TurnForceSensitivity, settings.TurnForceSensitivity - Mathf.Abs(hMove.y), Mathf.Max(0.0f, hMove.y));
            // Smoothed at rate deltaTime × TurnForce, so a larger TurnForce also reacts faster.
            hTurn = Mathf.Lerp(hTurn, turnForce, Time.deltaTime * settings.TurnForce); // apply to axis y
            Model.AddRelativeTorque(0.0f, hTurn * Model.mass, 0.0f); // add force to rotate right or left
            // Only forward stick pushes, e.g. 1 × 15 × 1 = 15 per unit mass. Backward stick adds
            // nothing here and moves the craft through tilt alone.
            Model.AddRelativeForce(Vector3.forward * Mathf.Max(0.0f, hMove.y * settings.ForwardForce * EngineValue * Model.mass)); // add forward force
        }
    }
    #endregion
}
