/*
 * Fades a splash image in over 1.5 s from the start, begins fading it out at 3 s so it is gone at
 * 5.5 s, then loads the scene named in loadLevel at 6 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    public Image splashImage;
    public string loadLevel;

    IEnumerator Start()
    {
        // Alpha starts at zero so the fade-in begins from invisible.
        splashImage.canvasRenderer.SetAlpha(0.0f);

        FadeIn();
        yield return new WaitForSeconds(3f);
        FadeOut();
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(loadLevel);
    }

    void FadeIn()
    {
        splashImage.CrossFadeAlpha(1.0f, 1.5f, false);
    }

    void FadeOut()
    {
        splashImage.CrossFadeAlpha(0.0f, 2.5f, false);
    }

}
