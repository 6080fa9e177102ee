/*
 * Fills a statistics panel with current money, stars owned, unlocked cities and total money
 * earned, all read from Globals. Money values are [mantissa, index] pairs normalized by
 * OverLoadCantidad and labelled through notacion, or as an index followed by "th Million" past 13.
 * Awake fills the panel and sets Activation, so the first Update fills it again. Setting the
 * public Activation flag true refreshes the panel on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsMenu : MonoBehaviour 
{
    public GameObject estrella;
    public GameObject city;

    public Text dinero_Text;
    public Text stars_Text;
    public Text cities_Text;
    public Text allDinero_Text;

    private string[] notacion = new string[] { " ", "Million", "Billion", "Trillion", "Quadrillion", "Quintillon", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion", "Undecillion", "Duodecillion", "Tredecillion" };

    public bool Activation;

	// Use this for initialization
	void Awake () 
    {
        Activation = true;
        stars();
        dinero();
        cities();
        alldinero();
	}

    private double[] OverLoadCantidad(double[] n)
    {
        while (n[0] / 1000000 >= 1)
        {
            n[0] = n[0] / 1000000;
            n[1]++;
        }

        return n;
    }

    /// <summary>
    /// Example: 1234.5 gives "$1,234.50"; below 1000, up to three decimals are kept, so 12.5 gives
    /// "$12.5".
    /// </summary>
    private string DineroinText(double Gvalor)
    {
        string aux = string.Empty;

        if (Gvalor >= 1000f)
        {
            // The fraction gives the cents with two digits, so .05 shows as ".05".
            aux = ((int)Gvalor / 1000).ToString("#.###") + "," + ((int)Gvalor).ToString("#.###").Substring(((int)Gvalor).ToString().Length - 3, 3) + "." + ((int)((Gvalor - (int)Gvalor) * 100)).ToString("00");
        }
        else
        {
            aux = Gvalor.ToString("#.###");
        }

        return "$" + aux;
    }

    private void dinero()
    {
        // Works on a local pair, so normalizing leaves Globals.Dinero and Globals.indice_Dinero
        // unchanged.
        double[] aux = new double[2];
        aux[0] = Globals.Dinero;
        aux[1] = Globals.indice_Dinero;

        aux = OverLoadCantidad(aux);
        if (Globals.indice_Dinero <= 13)
        {
            dinero_Text.text = DineroinText(aux[0]) + " " + notacion[(int)aux[1]];
        }
        else
        {
            dinero_Text.text = DineroinText(aux[0]) + " " + aux[1].ToString() + "th Million";
        }
    }

    private void stars()
    {
        // The icon is hidden at zero stars, and the singular label is used for exactly one.
        if (Globals.estrellas == 0)
        {
            stars_Text.text = "No stars yet!";
            estrella.SetActive(false);
        }
        else
        {
            estrella.SetActive(true);
            if (Globals.estrellas > 1)
            {
                stars_Text.text = Globals.estrellas + " Stars";
            }
            else
            {
                stars_Text.text = Globals.estrellas + " Star";
            }
        }
    }

    /// <summary>
    /// Counts the true entries of Globals.buttonsMapa as unlocked cities; with none, the city icon
    /// is hidden.
    /// </summary>
    private void cities()
    {
        int unlocked = 0;
        for (int q = 0; q < Globals.buttonsMapa.Length; q++)
        {
            if (Globals.buttonsMapa[q])
            {
                unlocked++;
            }
        }

        if (unlocked > 0)
        {
            cities_Text.text = unlocked.ToString() + " Cities";
            city.SetActive(true);
        }
        else
        {
            cities_Text.text = "No cities Yet!";
            city.SetActive(false);
        }
    }

    private void alldinero()
    {
        // The Globals array itself is passed, so the stored total is normalized in place.
        Globals.allDinero = OverLoadCantidad(Globals.allDinero);

        if (Globals.allDinero[1] <= 13)
        {
            allDinero_Text.text = DineroinText(Globals.allDinero[0]) + " " + notacion[(int)Globals.allDinero[1]];
        }
        else
        {
            allDinero_Text.text = DineroinText(Globals.allDinero[0]) + " " + Globals.allDinero[1].ToString() + "th Million";
        }
    }

    public void onFacebook()
    {
        float save = Time.timeSinceLevelLoad;

        Application.OpenURL("fb://profile/1000000000000001");

        if (Time.timeSinceLevelLoad - save <= 1)
        {

            Application.OpenURL("https://www.facebook.com/pages/Sample-Studio/1000000000000001?ref=ts&fref=ts");
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // Refreshes once and then clears the flag, so later frames do nothing until Activation is
        // set again.
        if (Activation)
        {
            dinero();
            stars();
            cities();
            alldinero();
            Activation = false;
        }
	}
}
