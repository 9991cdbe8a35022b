/*
 * Fails the level with code 2 when a Player-tagged object enters.
 */
using UnityEngine;

public class WaterTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
			GameManager.Instance.GameLoose(2);
        }
    }
}
