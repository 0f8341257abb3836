/*
 * Splash scene: forces a 1920x1080 full-screen resolution, waits two seconds of scaled time, then
 * loads the Title scene asynchronously by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneLogo : MonoBehaviour
{
    private void Awake()
    {
        Screen.SetResolution(1920, 1080, true);
        StartCoroutine(waitAndLoadScene());
    }

    IEnumerator waitAndLoadScene()
    {
        yield return new WaitForSeconds(2.0F);

        LoadScene.instance.loadSceneAsync(SceneManagerAVG.SceneName.Title.ToString());
    }
}
