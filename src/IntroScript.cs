/*
 * Starts loading the Menu scene in the background and holds its activation until Time.time reaches
 * 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScript : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync("Menu");

        ao.allowSceneActivation = false;

        // The loop has no exit of its own, and it ends when the scene switch destroys this object.
        while (true)
        {
            if (Time.time >= 3)
            {

                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
