/*
 * Waits displayTime seconds in a coroutine Start, then loads the desktop or mobile update scene.
 * Other device types stay on the splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour
{
    public float displayTime = 2.0f;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(displayTime);
        goToNextScene();
    }

    private void goToNextScene()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            SceneManager.LoadScene("UpdateScene");
        }
        else if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            SceneManager.LoadScene("Update_Mobile");
        }
    }

}
