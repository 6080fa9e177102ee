/*
 * Sells stars and shows the next star's price. Each purchase adds one to Globals.estrellas and two
 * to Globals.ganancia, which StandScript1.putGanancia uses to multiply payouts above 1. The price
 * is a [mantissa, index] pair: the mantissa is 50·e^(stars+1) and the index is then set to
 * 4·(stars+1). At five stars the buy button is hidden and a completion message shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarMenu : MonoBehaviour
{
    public Text precioText;
    public Text GananciaText;
    public AudioClip starClip;

    public GameObject compraButton;

    private GameManager gm;
    private Button bton;

    private double[] precio = new double[2];

    private string[] notacion = new string[] {" ", "Million", "Billion", "Trillion", "Quadrillion", "Quintillon", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion", "Undecillion", "Duodecillion", "Tredecillion"};
    private int time = 10;

    // Use this for initialization
    private void Start()
    {
        bton = compraButton.GetComponent<Button>();
        // Disabled until FixedUpdate's first affordability check.
        bton.interactable = false;
        gm = GameObject.Find("Script").GetComponent<GameManager>();
        // Example: with no stars the mantissa is 50·e ≈ 135.9 and the index is set to 4; the index
        // rises by 4 per star, so from 3 stars it reads "16thMillion".
        if (Globals.estrellas < 5)
        {
            precio[0] = 50 * Mathf.Exp(Globals.estrellas + 1);
            precio = OverLoadCantidad(precio);
            precio[1] = 4 * (Globals.estrellas + 1);

            if (precio[1] <= 13)
            {
                precioText.text = putinText(precio[0]) + " " + notacion[(int)precio[1]];
            }
            else
            {
                precioText.text = putinText(precio[0]) + " " + precio[1] + "thMillion";
            }

            gm.putEstrellas();
        }
        else
        {
            precioText.text = "Congratulations";
            GananciaText.text = "Yo get all the Stars";
            compraButton.SetActive(false);
        }
    }

    /// <summary>
    /// Raises the index at most once. Below 5 stars the mantissa stays under 50·e^5 ≈ 7421, so it
    /// is left unchanged here.
    /// </summary>
    private double[] OverLoadCantidad(double[] n)
    {
        if (n[0] / 1000000 >= 1)
        {
            n[0] = 1 + n[0] / 1000000;
            n[1]++;
        }
        return n;
    }

    /// <summary>
    /// Whole dollars only: 7420.66 shows as "$7,420".
    /// </summary>
    private string putinText(double v)
    {
        string aux = string.Empty;

        if (v >= 1000f)
        {
            aux = ((int)v / 1000).ToString() + "," + ((int)v).ToString("#").Substring(((int)v).ToString("#").Length - 3, 3);
        }
        else
        {
            aux = v.ToString("#");
        }

        return "$" + aux;
    }

    public void onCompra()
    {
        if (gm.getDinero(precio[0], precio[1], true))
        {
            GameObject.Find("Script").GetComponent<AudioSource>().PlayOneShot(starClip);
            Globals.estrellas++;
            Globals.ganancia += 2;

            precio[0] = 50 * Mathf.Exp(Globals.estrellas + 1);
            precio = OverLoadCantidad(precio);
            precio[1] = 4 * (Globals.estrellas + 1);

            if (precio[1] <= 13)
            {
                precioText.text = putinText(precio[0]) + " " + notacion[(int)precio[1]];
            }
            else
            {
                precioText.text = putinText(precio[0]) + " " + precio[1] + "thMillion";
            }

            // At 5 stars the shop closes, as Start does.
            if (Globals.estrellas >= 5)
            {
                compraButton.SetActive(false);
                precioText.text = "Congratulations";
                GananciaText.text = "Yo get all the Stars";
            }

            gm.putEstrellas();
        }
        else
        {
            bton.interactable = false;
        }
    }

    /// <summary>
    /// The counter counts down from 10, so affordability is checked every 11th fixed step while
    /// fewer than 5 stars are owned.
    /// </summary>
    private void FixedUpdate()
    {
        if (time == 0 && Globals.estrellas < 5)
        {
            time = 10;
            if (gm.getDinero(precio[0], precio[1], false))
            {
                bton.interactable = true;
            }
            else
            {
                bton.interactable = false;
            }
        }
        else
        {
            time--;
        }
    }
}
