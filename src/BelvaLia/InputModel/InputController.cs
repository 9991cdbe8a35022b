using System.Collections.Generic;
using UnityEngine;

namespace BelvaLia.InputModel
{
    /// <summary>
    /// Turns held keys into action codes.
    /// </summary>
    public class InputController : MonoBehaviour
    {
        public KeyCode[] Keys =                     // key per ActionCode, in its order
        {
            KeyCode.Space, KeyCode.LeftControl,     // lift up, down
            KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, // forward, back, left, right
            KeyCode.R, KeyCode.F,                   // engine up, down
            KeyCode.E, KeyCode.Q,                   // turn right, left
            KeyCode.LeftShift                       // slow mode
        };

        public List<ActionCode> GetActionCodes()
        {
            List<ActionCode> actionCodes = new List<ActionCode>();
            for (int i = 0; i < Keys.Length; i++)
            {
                if (Input.GetKey(Keys[i])) // if key held now
                {
                    actionCodes.Add((ActionCode)i);
                }
            }
            return actionCodes;
        }
    }
}
