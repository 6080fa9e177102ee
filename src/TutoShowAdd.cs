using UnityEngine;

/// <summary>
/// A hint popup that plays a sound and destroys itself after five seconds.
/// </summary>
public class TutoShowAdd : MonoBehaviour 
{
    public AudioClip ac;

	// Use this for initialization
	void Start () 
    {
        GameObject.Find("Script").GetComponent<AudioSource>().PlayOneShot(ac);
        Invoke("destroyTuto", 5);
	}

    private void destroyTuto()
    {
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () 
    {
	}
}
