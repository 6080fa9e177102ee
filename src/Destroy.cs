/*
 * Removes its own GameObject three seconds after Start, through a coroutine that waits and then
 * calls Unity's Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour {

    IEnumerator delay()
    {
      
            
        yield return new WaitForSeconds(3);

        Destroy(gameObject);
        StopCoroutine(delay());
    }


    void Start()
    {
        StartCoroutine(delay());
    }
   
    

    
  
    // Update is called once per frame
    void Update () {
		
	}
}
