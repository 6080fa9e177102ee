/*
 * Runs one map unlock button. onClick opens the shared sign with price[0], price[1] and price[2].
 * The sign's accept writes this Button index to Globals.onclickUnlockMapa, and Update here,
 * watching only while click is set, then runs Compra once and resets the shared value to -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapaScript : MonoBehaviour
{
    public double[] price;
    public int Button;
    public Sprite[] imagenLock;
    public GameObject Cartel;
    GameManager GameManager;
    bool click = false;

    // Use this for initialization
    void Start()
    {
        GameManager = GameObject.Find("Script").GetComponent<GameManager>();


        // A button already bought starts with the unlocked sprite and stays disabled.
        if (Globals.buttonsMapa[Button] == true)
        {
            GetComponent<Image>().sprite = imagenLock[1];
            GetComponent<Button>().enabled = false;
        }
    }


    public void onClick()
    {
        if (Cartel.activeSelf == false)
        {
            click = true;
            Cartel.SetActive(true);
            Cartel.GetComponent<CartelMapa>().Create(price[0], price[1], price[2], Button, GameManager.getDinero(price[0], price[1], false));
        }

    }


    void Compra()
    {
        GameManager.getDinero(price[0], price[1], true);
        GetComponent<Image>().sprite = imagenLock[1];
        Cartel.SetActive(false);
        Globals.buttonsMapa[Button] = true;
        GetComponent<Button>().enabled = false;
        // price[2] is the same fraction the sign shows as profit increase, added to
        // Globals.ganancia.
        Globals.ganancia += (float)price[2];
    }

    // Update is called once per frame
    void Update()
    {
        if (click == true)
        {
            if (Globals.onclickUnlockMapa == Button)
            {
                Globals.onclickUnlockMapa = -1;
                Compra();
                click = false;
            }
        }


    }
}
