/*
 * Shows the correct object when showMessage gets true and the lost object otherwise, always hiding
 * the other one.
 */
using UnityEngine;

public class VideoShow : MonoBehaviour 
{
    public GameObject correct;
    public GameObject lost;
	
    public void showMessage(bool finished )
    {
        if (finished)
        {
            correct.SetActive(true);
            lost.SetActive(false);
        }
        else
        {
            correct.SetActive(false);
            lost.SetActive(true);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
