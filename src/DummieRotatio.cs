/*
 * Spins the object in sweeps. Rotation turns local Z from 90 to -270 one degree per 0.01 s wait,
 * raising the material's _Cutoff at -225 and lowering it again from -250, then waits 0.2 s before
 * Update may start the next sweep. rotationAllow is cleared as soon as a sweep starts, so only one
 * sweep runs at a time.
 */
using UnityEngine;
using System.Collections;

public class DummieRotatio : MonoBehaviour {
    private float velocity = 100;
    bool rotationAllow = true;
    // Use this for initialization
    void Start () {
       
        StartCoroutine(Rotation());
        StartCoroutine(movementBegin());
	}

    IEnumerator movementBegin()
    {
         

        
        float i = 0.95f;

        while (i >= 0.9f)
        {
            gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", i);
            yield return new WaitForSeconds(0.1f);
            i -= 0.01f;

        }


    }

    IEnumerator movementEnd()
    {
       
        float i = 0.9f;

        while (i <= 0.95f)
        {
            gameObject.GetComponent<Renderer>().material.SetFloat("_Cutoff", i);
            yield return new WaitForSeconds(0.1f);
            i += 0.01f;

        }
        
     
    }
    
    IEnumerator Rotation()
    {
        rotationAllow = false;
        float i = 90;
        while (i >= -270)
        {
 
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, i));
          
            // The angles are whole numbers stepped by 1, so these exact float comparisons do
            // match.
            if(i == -225)
            {
                StartCoroutine(movementEnd());
            }
            if (i == -250)
            {
                StartCoroutine(movementBegin());
            }
            yield return new WaitForSeconds(0.01f);
            i -= 1;
           

        }
        yield return new WaitForSeconds(0.2f);
        rotationAllow = true;

    }

    /// <summary>
    /// velocity builds up and drops to 0 once it passes 1000: 100 plus 950 gives 1050, so it
    /// becomes 0.
    /// </summary>
    public void change_speedRotation(float vel)
    {
        velocity += vel;
        if (velocity <= 1000)
        {
            Debug.Log("velocidad: "+ velocity);
        }
        else
        {
            velocity = 0;
        }
    }

    

	// Update is called once per frame
	void Update () {
        if (rotationAllow)
        {
            StartCoroutine(Rotation());
        }
            

    }
}
