using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootstrapManager : MonoBehaviour
{
    IEnumerator Start()
    {
        //This coroutine is necessary to avoid a warning about using Default Script Templates
        //The delay can be zero but needs to be here.
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene("Splash");
    }
}
