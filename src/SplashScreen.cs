/*
 * Waits 0.4 seconds after the scene starts, then asks GoogleServices to sign in to Play Games.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{
    void Start()
    {
      StartCoroutine(signInGooglePlay());
    }

    void Update ()
    {
        
    }
    
    IEnumerator signInGooglePlay()
    {
        yield return new WaitForSeconds(0.4f);
        
        GoogleServices.instance.loginToPlayGameService();
    }
}
