/*
 * Replaces the player with a wreck and an explosion effect at the player's pose, points the camera
 * at the wreck, and reports failure code 1 three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerExplosionManager : MonoBehaviour {

    public GameObject ExplodedHeli;
    public GameObject ExplosionFX;

    public FollowTargetCamera cam;

    public void Explode(Transform target)
    {
        ExplodedHeli.transform.position = ExplosionFX.transform.position = target.position;
        ExplodedHeli.transform.rotation = ExplosionFX.transform.rotation = target.rotation;

        // Deactivating the target stops its scripts and triggers, so it cannot explode twice.
        target.gameObject.SetActive(false);
        ExplosionFX.SetActive(true);
        ExplodedHeli.SetActive(true);

        cam.SetTarget(ExplodedHeli.transform.Find("Model"));

        // The coroutine runs on this manager, so deactivating the target does not stop it.
        StartCoroutine(LevelFailedWait());
    }

    IEnumerator LevelFailedWait()
    {
        yield return new WaitForSeconds(3);
        GameManager.Instance.GameLoose(1);
    }
}
