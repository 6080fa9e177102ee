/*
 * Runs one shop stand. It loads the stand's unit count from Globals and shows only the buy-stand
 * panel while that count is zero; once bought, it computes profit per payout and the price of the
 * next batch and shows both. Large values are kept as [mantissa, index] pairs, where the index
 * counts factors of a million; OverLoadCantidad normalizes them and notacion gives their labels.
 * Purchases go through GameManager.getDinero, and after each one the count is written back to
 * Globals. Profit is rebuilt before price, and a copy of the count is sent to DR's
 * velocidadCalculate. putGanancia pays profit into GameManager, and the LoadBar fill state goes to
 * Globals on pause or quit and comes back on resume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StandScript1 : MonoBehaviour
{
    /// <summary>
    /// Index of this stand in the per-stand Globals arrays; setGanancia reads its five upgrade
    /// percentages at stand_number*5 through stand_number*5+4.
    /// </summary>
    public int stand_number;

    public Text cant_text;
    public Text Notacion_cant_text;

    public Text price_text;
    public Text Notacion_price_text;

    public Text ganancia_text;
    public Text Notacion_ganancia_text;

    public Text multiplier;
    public Button compra_button;

    public GameObject GameManager;

    private GameManager gameManager;
    /// <summary>
    /// Scratch pair for putGanancia, so the Globals.ganancia multiplier scales a copy and ganancia
    /// itself is not scaled again on every payout.
    /// </summary>
    private double[] ganaciaCopy = new double[2];

    public GameObject moneyIn;
    public GameObject buyMoney;

    public double basePrice;

    private double[] preciox_v = new double[2];
    /// <summary>
    /// Profit as [mantissa, index, multiplier]; the third slot is 1 plus the summed upgrade
    /// percentages divided by 100.
    /// </summary>
    private double[] ganancia = new double[3];

    /// <summary>
    /// Batch size bought by onBuy, cycled through 1, 10 and 100; it also enters the price as
    /// e^(cant_selec/15).
    /// </summary>
    private int cant_selec = 1;
    private double[] cant_stand = new double[2];

    /// <summary>
    /// Throttle counter for FixedUpdate; starting at 10 makes the first fixed step check
    /// affordability at once.
    /// </summary>
    private int timex_money = 10;

    private string[] notacion = new string[] {" ", "Million", "Billion", "Trillion", "Quadrillion", "Quintillon", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion", "Undecillion", "Duodecillion", "Tredecillion"};

    public GameObject standTotal;
    public GameObject compraStand;
    public GameObject DR;

    public GameObject tutoAdds;

    /// <summary>
    /// Cost of the first unit as [mantissa, index], paid in onBuyStand.
    /// </summary>
    public double[] precioStand;
    
    /// <summary>
    /// Saves the load bar's fill amount and direction into Globals, where Start and a resume read
    /// them back; skipped while the stand is not bought.
    /// </summary>
    void OnApplicationQuit()
    {
        if (standTotal.activeSelf)
        {
            Globals.circleFilter[stand_number] = DR.GetComponent<LoadBar>().getCircleFillAmount();
            Globals.circleFiltre_Clockside[stand_number] = DR.GetComponent<LoadBar>().getClockside();
        }
    }

    /// <summary>
    /// A pause saves the bar state as a quit does; a resume recalculates speed from the unit count
    /// and restores the saved fill.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (standTotal.activeSelf)
        {
            if (pauseStatus)
            {
                if (standTotal.activeSelf)
                {
                    Globals.circleFilter[stand_number] = DR.GetComponent<LoadBar>().getCircleFillAmount();
                    Globals.circleFiltre_Clockside[stand_number] = DR.GetComponent<LoadBar>().getClockside();
                }
            }
            else
            {
                // A copy is sent because SendMessage passes the array by reference, so the
                // receiver cannot change cant_stand through it.
                double[] cantCopy = new double[2];
                cantCopy[0] = cant_stand[0];
                cantCopy[1] = cant_stand[1];
                DR.SendMessage("velocidadCalculate", cantCopy);
                DR.GetComponent<LoadBar>().setCircleFillAmount(Globals.circleFilter[stand_number], Globals.circleFiltre_Clockside[stand_number]);
            }
        }
    }

    /// <summary>
    /// Shown only while no ad time is running, as tracked by Globals.addTimeON.
    /// </summary>
    private void showTutoAdds()
    {
        if (!Globals.addTimeON)
        {
            GameObject tuto = Instantiate(tutoAdds);

            tuto.transform.SetParent(GameObject.Find("StarBoton").transform);
            // SetParent keeps the world position by default, so local position and scale are reset
            // to sit on the parent.
            tuto.transform.localPosition = Vector3.zero;
            tuto.transform.localScale = Vector3.one;
        }
    }

    // Use this for initialization
    private void Start()
    {
        gameManager = GameManager.GetComponent<GameManager>();
        getCantidad();
        // getCantidad has just filled cant_stand. With zero units only the buy-stand panel shows;
        // otherwise the panel is destroyed and profit, price and load bar are set up.
        if (cant_stand[0] == 0)
        {
            standTotal.SetActive(false);
            compraStand.SetActive(true);
        }
        else
        {
            standTotal.SetActive(true);
            Destroy(compraStand);

            // Profit comes before price because setPrecio reads ganancia[0] and ganancia[1].
            setGanancia();
            setPrecio();

            double[] cantCopy = new double[2];
            cantCopy[0] = cant_stand[0];
            cantCopy[1] = cant_stand[1];
            DR.SendMessage("velocidadCalculate", cantCopy);
            DR.GetComponent<LoadBar>().setCircleFillAmount(Globals.circleFilter[stand_number], Globals.circleFiltre_Clockside[stand_number]);
        }
    }

    /// <summary>
    /// getDinero is called with true here and with false in FixedUpdate, where its result only
    /// toggles the button.
    /// </summary>
    public void onBuyStand()
    {
        if (gameManager.getDinero(precioStand[0], precioStand[1], true))
        {
            standTotal.SetActive(true);
            Destroy(compraStand);

            cant_stand[0]++;
            // With one unit ln(1) = 0, so the profit set next is 0.005·(stars+1)·basePrice; for
            // example 0.5 with basePrice 100 and no stars.
            Globals.cantidadinStand[stand_number] = cant_stand[0];

            //calculo de ganancia
            ganancia[0] = (0.005f / (Mathf.Log((float)cant_stand[0]) + 1)) * (Globals.estrellas + 1) * basePrice;
            ganancia_text.text = "$" + putinText(ganancia[0]);

            ganancia[1] = 0;
            Notacion_ganancia_text.text = notacion[(int)ganancia[1]];

            //calculo de precio
            setPrecio();

            cant_text.text = putinText(cant_stand[0]);

            double[] cantCopy = new double[2];
            cantCopy[0] = cant_stand[0];
            cantCopy[1] = cant_stand[1];
            DR.SendMessage("velocidadCalculate", cantCopy);
            DR.GetComponent<LoadBar>().cambio = true;

            if (stand_number == 1)
            {
                Invoke("showTutoAdds", 5);
            }
        }
    }

    /// <summary>
    /// Normalizes the pair in place and returns the same array. While the mantissa is at least a
    /// million it is divided by a million and the index rises by one, so 2.5e9 at index 0 becomes
    /// 2500 at index 1.
    /// </summary>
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
    /// Only the local copy is normalized; onBuy later writes both parts back to Globals.
    /// </summary>
    private void getCantidad()
    {
        cant_stand[0] = Globals.cantidadinStand[stand_number];
        cant_stand[1] = Globals.indice_cantidadinStand[stand_number];
        cant_stand = OverLoadCantidad(cant_stand);

        cant_text.text = putinText(cant_stand[0]);
        if (cant_stand[1] <= 13)
        {
            Notacion_cant_text.text = notacion[(int)cant_stand[1]];
        }
        else
        {
            Notacion_cant_text.text = cant_stand[1].ToString() + "th Million";
        }
    }

    /// <summary>
    /// Example: 500 units give potencias = (int)(500/35/13.82) = 1, and the units factor is
    /// e^(14.29 − 13.82) ≈ 1.60. With batch 1 (e^(1/15) ≈ 1.07) and profit 10, the mantissa is
    /// about 10·1.60·1.07 + 1 ≈ 18.1, and the index gains 1.
    /// </summary>
    private void setPrecio()
    {
        preciox_v[0] = 0;
        preciox_v[1] = 0;

        // The price grows exponentially with the units owned (÷35) and with the batch size (÷15),
        // and the +1 keeps it above zero when profit is 0. Whole powers of a million are taken
        // out of the units' exponential and added to the exponent, so a float can hold the rest.
        int potencias = (int)((float)cant_stand[0] / 35f / Mathf.Log(1000000));
        preciox_v[0] = ganancia[0] * Mathf.Exp((float)cant_stand[0] / 35f - potencias * Mathf.Log(1000000)) * Mathf.Exp((cant_selec) / 15f) + 1;

        if (ganancia[1] > 0)
        {
            // The start index is (int)e^(0.8·units index), giving 2 at units index 1 and 4 at
            // units index 2, before potencias is added.
            preciox_v[1] = (int)Mathf.Exp((float)(cant_stand[1] * 0.8f));
        }
        preciox_v[1] += potencias;

        preciox_v = OverLoadCantidad(preciox_v);

        price_text.text = "$" + putinText(preciox_v[0]);
        if (preciox_v[1] <= 13)
        {
            Notacion_price_text.text = notacion[(int)preciox_v[1]];
        }
        else
        {
            Notacion_price_text.text = preciox_v[1].ToString() + "thMillion";
        }
    }

    /// <summary>
    /// Example: profit 400,000 at index 0 with Globals.ganancia 3 becomes 1,200,000 and is
    /// normalized to 1.2 at index 1 before paying.
    /// </summary>
    public void putGanancia(float time)
    {
        Globals.timeStand[stand_number] = time;

        GameObject mn = Instantiate(moneyIn);
        mn.transform.SetParent(DR.transform);

        mn.transform.localPosition = new Vector3(0, -50, 0);
        mn.transform.localScale = new Vector3(5, 5, 1);

        if (Globals.ganancia > 1)
        {
            ganaciaCopy[0] = ganancia[0];
            ganaciaCopy[1] = ganancia[1];
            ganaciaCopy[0] *= Globals.ganancia;

            ganaciaCopy = OverLoadCantidad(ganaciaCopy);
            gameManager.putDinero(ganaciaCopy[0], ganaciaCopy[1], true);
        }
        else
        {
            gameManager.putDinero(ganancia[0], ganancia[1], true);
        }
    }

    private void setGanancia()
    {
        ganancia[0] = 0;
        ganancia[1] = 0;
        ganancia[2] = 1;

        // Five upgrade slots per stand; percentages of 10, 0, 0, 0 and 0 give a multiplier of 1.1.
        for (int i = 0; i < 5; i++)
        {
            ganancia[2] += Globals.porcentajeGanancia[stand_number * 5 + i] / 100f;
        }

        // Adds j times the per-unit rate for j = 0 to n, which is n(n+1)/2 times that rate. With 2
        // units, no stars, multiplier 1 and basePrice 100, the rate is 0.005/(ln 2 + 1)·100 ≈
        // 0.295, so profit is about 0.886. Only the count's mantissa is used.
        for (int j = 0; j <= cant_stand[0]; j++)
        {
            ganancia[0] += j * 0.005f / (Mathf.Log((float)cant_stand[0]) + 1) * (Globals.estrellas + 1) * ganancia[2] * basePrice;
        }

        if (cant_stand[1] > 0)
        {
            // The profit index follows the count index as (int)e^(0.5·index): 1 at index 1, 2 at
            // index 2.
            ganancia[1] = (int)Mathf.Exp((float)cant_stand[1] * 0.5f);
        }

        ganancia = OverLoadCantidad(ganancia);

        ganancia_text.text = "$" + putinText(ganancia[0]);
        if (ganancia[1] <= 13)
        {
            Notacion_ganancia_text.text = notacion[(int)ganancia[1]];
        }
        else
        {
            Notacion_ganancia_text.text = ganancia[1].ToString() + "thMillion";
        }
    }

    /// <summary>
    /// Formats a mantissa below a million. From 1000 up it joins the thousands, a comma, the last
    /// three digits and two-digit cents, so 12345.678 gives "12,345.67"; smaller values keep at
    /// most one decimal.
    /// </summary>
    private string putinText(double v)
    {
        string aux = string.Empty;

        if (v >= 1000f)
        {
            aux = ((int)v / 1000).ToString() + "," + ((int)v).ToString("#.#").Substring(((int)v).ToString("#.#").Length - 3, 3) + "." + ((int)((v - (int)v) * 100)).ToString("00");
        }
        else
        {
            aux = v.ToString("#.#");
        }

        return aux;
    }

    /// <summary>
    /// The batch factor e^(cant_selec/15) is about 1.07, 1.95 and 786 for sizes 1, 10 and 100.
    /// </summary>
    public void cantidad_button()
    {
        switch (cant_selec)
        {
            case 1: cant_selec = 10; break;
            case 10: cant_selec = 100; break;
            case 100: cant_selec = 1; break;
        }

        multiplier.text = "x" + cant_selec;
        setPrecio();
    }

    public void onBuy()
    {
        if (gameManager.getDinero(preciox_v[0], preciox_v[1], true))
        {
            GameObject buy = Instantiate(buyMoney);
            buy.transform.SetParent(compra_button.transform);

            buy.transform.localPosition = new Vector3(0, 0, 0);
            buy.transform.localScale = new Vector3(1, 1, 1);

            // The batch is scaled to the current tier before adding; at index 1, ten units add
            // 10/1,000,000 = 0.00001 to the mantissa.
            cant_stand[0] += cant_selec / System.Math.Pow(1000000, cant_stand[1]);
            cant_stand = OverLoadCantidad(cant_stand);

            Globals.cantidadinStand[stand_number] = cant_stand[0];
            Globals.indice_cantidadinStand[stand_number] = cant_stand[1];

            cant_text.text = putinText(cant_stand[0]);
            if (cant_stand[1] <= 13)
            {
                Notacion_cant_text.text = notacion[(int)cant_stand[1]];
            }
            else
            {
                Notacion_cant_text.text = cant_stand[1].ToString() + "thMillion";
            }

            //calculo de ganancia
            setGanancia();

            //calculo de precio
            setPrecio();

            double[] cantCopy = new double[2];
            cantCopy[0] = cant_stand[0];
            cantCopy[1] = cant_stand[1];
            DR.SendMessage("velocidadCalculate", cantCopy);
        }
        else
        {
            // The button stays disabled until FixedUpdate's next check.
            compra_button.interactable = false;
            Debug.Log("No se puede comprar");
        }
    }

    /// <summary>
    /// Every 11th fixed step, while the stand is bought, enables the buy button only when getDinero
    /// with false accepts the batch price.
    /// </summary>
    private void FixedUpdate()
    {
        if (standTotal.activeSelf)
        {
            if (timex_money == 10)
            {
                if (gameManager.getDinero(preciox_v[0], preciox_v[1], false))
                {
                    compra_button.interactable = true;
                }
                else
                {
                    compra_button.interactable = false;
                }
                timex_money = 0;
            }
            else
            {
                timex_money++;
            }
        }
    }
}
