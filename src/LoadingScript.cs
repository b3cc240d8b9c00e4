/*
 * Shows a large native ad on start, then waits ten seconds before loading the Main scene and
 * showing an interstitial ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;


public class LoadingScript : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Loading());
        AdsManager.Instance.nativeaddLarge();

    }
    IEnumerator Loading()
    {
        // WaitForSeconds runs on scaled time, so a changed Time.timeScale changes this delay.
        yield return new WaitForSeconds(10f);
        SceneManager.LoadScene("Main");
        AdsManager.Instance.ShowInterstitial();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
