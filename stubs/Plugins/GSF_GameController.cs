// Stand-in for an outside kit's game controller, which no registry serves: GameController only
// declares a field of it.
using UnityEngine;

public class GSF_GameController : MonoBehaviour
{
}
