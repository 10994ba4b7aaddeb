/*
 * Shows the Laden object for three seconds when the component starts and again on each
 * LoadTheScreen call.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{   
    public GameObject Laden;
    private AsyncOperation async;

    void Start()
    {
        StartCoroutine(LoadingPic());
    }

    public void LoadTheScreen()
    {
        StartCoroutine(LoadingPic());
    }

    private IEnumerator LoadingPic()
    {
        Laden.SetActive(true);
        // WaitForSeconds counts scaled time, so with a time scale of 0 the image stays visible.
        yield return new WaitForSeconds(3f);
        Laden.SetActive(false);
    }
}
