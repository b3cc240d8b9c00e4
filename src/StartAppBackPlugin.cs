/*
 * Loads an ad at start; when Escape is released it lets the ad wrapper handle the back press and
 * quits only if the wrapper reports no ad shown.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

    void Start ()
    {
        StartApp.StartAppWrapper.loadAd ();
    }

    void Update ()
    {
        if (Input.GetKeyUp (KeyCode.Escape)) {
            bool didShow = StartApp.StartAppWrapper.onBackPressed (gameObject.name);
            if (!didShow)
                exit ();
        }
    }

    void exit ()
    {
        Application.Quit ();
    }

}
