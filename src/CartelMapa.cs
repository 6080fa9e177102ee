/*
 * Works the purchase sign for map unlocks: Create fills the price, profit and title texts and
 * records which button opened it, and buyMapa hands that index back through
 * Globals.onclickUnlockMapa so the button can finish the purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class CartelMapa : MonoBehaviour
{
    public Text precioText;
    public Text gananciaText;
    public Text TitleText;
    public Button acceptButton;
    int onclick;
   

    /// <summary>
    /// Index 0 is a blank, so a price with index 0 gets no scale word.
    /// </summary>
    string[] notacion = new string[]
                {
                  " ","Million", "Billion", "Trillion", "Quadrillion", "Quintillon", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion",
                  "Undecillion", "Duodecillion", "Tredecillion"
                };
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Values of 1000 or more get a comma and the cents with two digits, so 1234.05 becomes
    /// "1,234.05".
    /// </summary>
    string putinText(double precio)
    {

        string puntaje = string.Empty;

        if (precio >= 1000)
        {
            // Traced for 2500.5: 2500/1000 gives "2", the last three digits of "2500" give "500",
            // and the fraction 0.5 gives "50", so "2,500.50". Only one comma is placed, before the
            // last three digits.
            puntaje = ((int)precio / 1000) + "," + (((int)precio).ToString("#.###")).Substring(((int)precio).ToString("#.###").Length - 3, 3) + "." + ((int)((precio - (int)precio) * 100)).ToString("00");

        }

        else
        {
            puntaje = precio.ToString("#.###");

        }

        return "$" + puntaje;

    }



    public void buyMapa()
    {
        Globals.onclickUnlockMapa = onclick;
    }


    public void Create(double precio, double indice, double ganancia,int button,bool acept)
    {
        onclick = button;
        string price = putinText(precio);

        // Indices 0 to 13 pick a word, so index 2 gives "$2,500.50 Billion"; above 13 the raw
        // index is written, as in "$5 14th Million".
        if (indice <= 13)
        {
            price = price + " " + notacion[(int)indice];
        }
        else
        {
           price = price + " " + indice + "th Million";
        }

        precioText.text =  price;
        // A fraction of 0.25 shows as "25% Profit Increase".
        gananciaText.text = ganancia * 100 + "% Profit Increase";
        if (acept == true)
        {
            TitleText.text = "Want To Buy?";
            acceptButton.interactable = true;
        }
        else
        {
            acceptButton.interactable = false;
            TitleText.text = "Not Enough Money";
        }
    }

    public void cancelCompra()
    {
        transform.gameObject.SetActive(false);
        acceptButton.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
