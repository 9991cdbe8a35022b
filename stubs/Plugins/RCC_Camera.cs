// Stand-in for a car-camera package's camera, which no registry serves: the game hands it the
// player with SetPlayerCar, and it follows that object as the game's own FollowTargetCamera does.
using UnityEngine;

public class RCC_Camera : FollowTargetCamera
{
    public void SetPlayerCar(GameObject player)
    {
        SetTarget(player.transform);
    }
}
