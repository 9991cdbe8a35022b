/*
 * Draws a full-screen texture through IMGUI, changing its alpha each frame by fadeDir times
 * fadeSpeed. On enable it holds opaque for one second, then fades out and disables itself a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fading : MonoBehaviour
{
    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.8f;

    /// <summary>
    /// Lower GUI.depth draws on top, so this overlay covers other OnGUI output.
    /// </summary>
    private int drawDepth = -1000;
    private float alpha = 1.0f;
    private int fadeDir = -1;

    void OnEnable()
    {
        alpha = 1.0f; // each fade starts opaque, so it covers what happens under it
        // Direction +1 keeps the clamped alpha at 1 during the first second.
        BeginFade(1);
        StartCoroutine(FadeOut());
    }

    void OnGUI()
    {
        // With speed 0.8, one second of fading leaves alpha near 0.2 when the component disables
        // itself.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(1);
        BeginFade(-1);
        yield return new WaitForSeconds(1);
        enabled = false;
    }
}
