using UnityEngine;

/// <summary>
/// Keeps behind and above its target, looking at it.
/// </summary>
public class FollowTargetCamera : MonoBehaviour
{
    public Transform Target;                            // followed object
    public Vector3 Offset = new Vector3(0, 5, -10);     // from the target

    public void SetTarget(Transform target)
    {
        Target = target;
    }

    void LateUpdate()
    {
        if (Target) // if there is a target
        {
            transform.position = Target.position + Offset;
            transform.LookAt(Target);
        }
    }
}
