/*
 * Explodes the player, through Pm, on touching anything tagged Building or Ground.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    public PlayerExplosionManager Pm;

    void OnTriggerEnter(Collider other){
        if((other.gameObject.tag == "Building") || (other.gameObject.tag == "Ground"))
        {
                Pm.Explode(transform);
        }
    }

    /// <summary>
    /// Pm must be set, here or in the inspector, before any collision.
    /// </summary>
    public void SetPlayerEM(PlayerExplosionManager pm)
    {
        this.Pm = pm;
    }
}
