/*
 * Shows and toggles the mute state on a button image, keeping Globals.audio (0 unmuted, 1 muted)
 * in step. Awake only picks the sprite and flag; the sounds on the objects named "Script" and
 * "FondoAudio" change only when onclick runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioMuteScript : MonoBehaviour
{
    public Sprite off;
    public Sprite on;
    bool audio;

    void Awake()
    {
        if (Globals.audio == 0)
        {
            GetComponent<Image>().sprite = on;
            audio = false;
        }
        else
        {
            GetComponent<Image>().sprite = off;
            audio = true;
        }
    }

 public void  onclick()
    {
        // The sprite on screen is the state: showing off means muted, so a click unmutes.
        if (GetComponent<Image>().sprite==off) {
            GetComponent<Image>().sprite = on;
            audio = false;
            Globals.audio = 0;
        }
        else
        {
            GetComponent<Image>().sprite = off;
            audio = true;
            Globals.audio = 1;
        }
       
        GameObject.Find("Script").GetComponent<AudioSource>().mute = audio;
        GameObject.Find("FondoAudio").GetComponent<AudioSource>().mute = audio;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
