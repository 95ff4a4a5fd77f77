/*
 * Picks a lifetime by tag on each enable. Score text is destroyed after 1 second, click effects
 * are deactivated after 0.5 seconds so they can be re-enabled, and anything else is destroyed
 * after 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class destroyAfterSeconds : MonoBehaviour
{
    void OnEnable()
    {
        if(gameObject.tag == "scoreFxText")
        {
            StartCoroutine(destroyyScoreFx());    
        }
        else if(gameObject.tag == "clickfx")
        {
            StartCoroutine(hide());
        }
        else
        {
            StartCoroutine(destroyy());
        }
        
    }

	void Start ()
    {   
        
	}
	
	void Update () 
    {
	}

    IEnumerator destroyy()
    {
        // Scaled time, so with timeScale at zero the object stays.
        yield return new WaitForSeconds(0.5f);
        
        Destroy(gameObject);
    }

    IEnumerator destroyyScoreFx()
    {
        yield return new WaitForSeconds(1f);

        Destroy(gameObject); 
    }

    IEnumerator hide()
    {
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
    }
}
