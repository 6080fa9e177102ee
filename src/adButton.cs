/*
 * Counts down the ad bonus time in Globals.timeAdd, in seconds. While Globals.addTimeON is set,
 * FixedUpdate takes one second off every 51 fixed steps and checkTime shows the rest as h:mm:ss.
 * When no time is left, the teleEncendida prefab is placed under this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class adButton : MonoBehaviour 
{
    public Text time_Text;
    public GameObject teleEncendida;

    private GameObject Tele;

    private int time;

	// Use this for initialization
	void Start () 
    {
        if (Globals.timeAdd > 0)
        {
            Globals.addTimeON = true;
        }
        else
        {
            Globals.addTimeON = false;
            Tele = Instantiate(teleEncendida);
            Tele.transform.SetParent(transform);

            Tele.transform.localPosition = new Vector3(9.2f, -4.8f, 0);
            Tele.transform.localScale = Vector3.one;
        }
	}

    /// <summary>
    /// Example: 3725 seconds show as "1:02:05"; minutes and seconds are zero-padded, hours are not.
    /// </summary>
    private void checkTime()
    {
        // Clamps at zero, clears the flag and lowers Globals.ganancia by one; clearing the flag
        // stops FixedUpdate, so this branch runs once per expiry.
        if (Globals.timeAdd <= 0)
        {
            Globals.timeAdd = 0;
            Globals.addTimeON = false;
            time_Text.text = "0:00:00";
            Globals.ganancia--;

            Tele = Instantiate(teleEncendida);
            Tele.transform.SetParent(transform);

            Tele.transform.localPosition = new Vector3(9.2f, -4.8f, 0);
            Tele.transform.localScale = Vector3.one;
        }
        else
        {
            if (Tele != null)
            {
                Destroy(Tele);
            }
            double hs = Globals.timeAdd / 3600;
            double minutos = (Globals.timeAdd % 3600) / 60;
            double segundos = (Globals.timeAdd % 3600) % 60;

            string[] aux = new string[3];
            aux[0] = ((int)hs).ToString() + ":";
            aux[1] = ((int)minutos).ToString() + ":";
            aux[2] = ((int)segundos).ToString();

            if (minutos < 10)
            {
                aux[1] = "0" + aux[1];
            }
            if (segundos < 10)
            {
                aux[2] = "0" + aux[2];
            }

            time_Text.text = aux[0] + aux[1] + aux[2];
        }
    }

	void FixedUpdate () 
    {
        if (Globals.addTimeON)
        {
            if (time == 50)
            {
                Globals.timeAdd--;
                checkTime();
                time = 0;
            }
            else
            {
                time++;
            }
        }
	}
}
