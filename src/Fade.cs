/*
 * Fades a black UI Image from opaque to transparent each time this component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{
    Image blank;
    void OnEnable()
    {
        blank = GetComponent<Image>();
        blank.color = new Color(0, 0, 0, 1.1f);
        StartCoroutine(Fadeout());
    }

    IEnumerator Fadeout()
    {
        while (blank.color.a > 0)
        {
            // Easing toward -0.1 rather than 0 lets alpha actually cross zero so the loop ends.
            blank.color = new Color(0, 0, 0, Mathf.Lerp(blank.color.a, -0.1f, Time.deltaTime));
            yield return null;
        }
    }
}
