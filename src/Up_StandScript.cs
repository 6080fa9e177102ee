/*
 * Runs one profit upgrade slot for a selected stand. wichVehicle(i) picks the stand, loads its
 * level from Globals.nivelesUp and shows the price. onBuy_up pays and raises the level up to
 * maxLevel. Level and percentage share the index stand_base*5 + StandNumber, and the percentage
 * written to Globals.porcentajeGanancia is the one StandScript1.setGanancia adds to that stand's
 * multiplier. After a purchase the setLevel coroutine animates the bar, then saves the level and
 * reprices.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Up_StandScript : MonoBehaviour
{
    public Text level_Text;
    public Text price;
    public Text Notacion_text;
    public Text Parrafo_Text;

    public GameObject Trasnporte;

    public Text[] Texto_StandUP;
    public Image imagenUP;

    private GameManager gameManager;

    public Image levelBar;

    public GameObject plusButton;
    private Button buy_button;
    /// <summary>
    /// Kept as a float so level / maxLevel gives a fraction rather than an integer division.
    /// </summary>
    private float level;
    private int t = 0;

    public int maxLevel;
    public int StandNumber;

    public float MaxPorcentaje;

    private double precioBase_UP;
    private double indice_precioBase_UP;

    private int stand_base;

    private string[] notacion = new string[] {" ", "Million", "Billion", "Trillion", "Quadrillion", "Quintillon", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion", "Undecillion", "Duodecillion", "Tredecillion"};
    private string parrafo = "% Profit Increase";

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        gameManager = GameObject.Find("Script").GetComponent<GameManager>();
        buy_button = plusButton.GetComponent<Button>();
    }

    /// <summary>
    /// Raises the index at most once per call: 3,710,332 becomes 1 + 3.71 ≈ 4.71 at index 1.
    /// </summary>
    private void OverLoadPrecioBase()
    {
        if (precioBase_UP / 1000000 >= 1)
        {
            precioBase_UP = 1 + precioBase_UP / 1000000;
            indice_precioBase_UP++;
        }
    }

    /// <summary>
    /// The base price for stand i is multiplied by (StandNumber+1)·e^(StandNumber+1), so slot 0 of
    /// stand 0 costs 5000·e ≈ $13,591. Any other i leaves precioBase_UP unchanged.
    /// </summary>
    private void getPrecio(int i)
    {
        switch (i)
        {
            case 0:
                precioBase_UP = 5e3f * ((StandNumber + 1) * Mathf.Exp(StandNumber + 1));
                break;

            case 1:
                precioBase_UP = 15e3f * ((StandNumber + 1) * Mathf.Exp(StandNumber + 1));
                break;

            case 2:
                precioBase_UP = 20e3f * ((StandNumber + 1) * Mathf.Exp(StandNumber + 1));
                break;

            case 3:
                precioBase_UP = 50e3f * ((StandNumber + 1) * Mathf.Exp(StandNumber + 1));
                break;

            case 4:
                precioBase_UP = 100e3f * ((StandNumber + 1) * Mathf.Exp(StandNumber + 1));
                break;
        }

        OverLoadPrecioBase();
        price.text = putinText();
        Notacion_text.text = notacion[(int)indice_precioBase_UP];
    }

    private void setLevel_onLoad()
    {
        Globals.nivelesUp[stand_base * 5 + StandNumber] = (int)level;
    }

    /// <summary>
    /// Levels above maxLevel are shown as maxLevel; Globals keeps its stored value until a purchase
    /// saves the level.
    /// </summary>
    private void getLevel_onLoad()
    {
        level = Globals.nivelesUp[stand_base * 5 + StandNumber];
        if (Globals.nivelesUp[stand_base * 5 + StandNumber] > maxLevel)
        {
            level = maxLevel;
        }
        else
        {
            level = Globals.nivelesUp[stand_base * 5 + StandNumber];
        }

        level_Text.text = "Lv. " + level;

        if (level != 0)
        {
            // Example: MaxPorcentaje 0.5, maxLevel 10 and level 4 give 0.5·100/10·4 = 20, shown as
            // "20% Profit Increase" and added as 0.20 to the stand's multiplier.
            Globals.porcentajeGanancia[StandNumber + stand_base * 5] = MaxPorcentaje * 100 / maxLevel * level;
            Parrafo_Text.text = Globals.porcentajeGanancia[StandNumber + stand_base * 5].ToString("#.#") + parrafo;
            // With false the coroutine reaches no yield, so the bar is set before StartCoroutine
            // returns.
            StartCoroutine(setLevel(false));

            setPrecioStart();
        }
        else
        {
            Parrafo_Text.text = "Buy to increase Profits";
            // At level 0 the shown price stays getPrecio's base, without the level term.
            levelBar.fillAmount = 0.02f;
        }
    }

    private IEnumerator setLevel(bool onBuy)
    {
        if (onBuy)
        {
            // Fills the bar from (level−1)/maxLevel to level/maxLevel in 0.01 steps, each after a
            // 0.01 s wait, so with maxLevel 10 it takes about ten waits.
            float cant = level - 1;
            float v = cant / maxLevel;

            while (v <= (cant + 1) / maxLevel)
            {
                levelBar.fillAmount = v;

                yield return new WaitForSeconds(0.01f);

                v += 0.01f;
            }

            setLevel_onLoad();

            level_Text.text = "Lv. " + level;
            Globals.porcentajeGanancia[StandNumber + stand_base * 5] = MaxPorcentaje * 100 / maxLevel * level;
            Parrafo_Text.text = Globals.porcentajeGanancia[StandNumber + stand_base * 5].ToString("#.#") + parrafo;

            Trasnporte.transform.GetChild(0).GetComponent<Animator>().SetBool("T", false);

            OverLoadPrecioBase();
            price.text = putinText();
            Notacion_text.text = notacion[(int)indice_precioBase_UP];

            setPrecioStart();

            if (level == maxLevel)
            {
                plusButton.SetActive(false);
                price.text = "Complete";
                Notacion_text.text = string.Empty;
            }
        }
        else
        {
            levelBar.fillAmount = level / maxLevel;
        }
    }

    private void setPrecioStart()
    {
        precioBase_UP = 0;
        indice_precioBase_UP = 0;

        // Rebuilds the price from zero: stand base price plus e^(1.75·level), scaled to the base
        // price's tier.
        getPrecio(stand_base);

        // Example: level 4 adds e^7 ≈ 1096.6, so slot 0 of stand 0 costs about 14,687.6 at index
        // 0.
        double levelPrice = Mathf.Exp(level * 1.75f);
        precioBase_UP += levelPrice / System.Math.Pow(1000000, indice_precioBase_UP);

        OverLoadPrecioBase();
        price.text = putinText();
        Notacion_text.text = notacion[(int)indice_precioBase_UP];
    }

    private string putinText()
    {
        string aux = string.Empty;

        if (precioBase_UP >= 1000f)
        {
            aux = ((int)precioBase_UP / 1000).ToString() + "," + ((int)precioBase_UP).ToString("#.###").Substring(((int)precioBase_UP).ToString("#.###").Length - 3, 3);
        }
        else
        {
            aux = precioBase_UP.ToString("#.###");
        }

        return "$" + aux;
    }

    private void setBuy()
    {
        if (gameManager.getDinero(precioBase_UP, indice_precioBase_UP, true))
        {
            // The flag set here stays true until setLevel clears it after the bar animation.
            Trasnporte.transform.GetChild(0).GetComponent<Animator>().SetBool("T", true);
            StartCoroutine(setLevel(true));
        }
        else
        {
            level--;
            buy_button.interactable = false;
            Debug.Log("No se puede comprar");
        }
    }

    private void setGanancia()
    {
    }

    private void setText()
    {
        Texto_StandUP[0].text = imagenUP.sprite.name;
    }

    private void getLevel()
    {
    }

    /// <summary>
    /// The level is raised before payment; setBuy takes it back when it cannot pay.
    /// </summary>
    public void onBuy_up()
    {
        if (level < maxLevel)
        {
            level++;
            setBuy();
        }
    }

    /// <summary>
    /// The price pair is reset first because getPrecio only assigns for i from 0 to 4, and
    /// OverLoadPrecioBase works on whatever value is there.
    /// </summary>
    public void wichVehicle(int i)
    {
        plusButton.SetActive(true);

        precioBase_UP = 0;
        indice_precioBase_UP = 0;
        stand_base = i;

        getPrecio(stand_base);
        getLevel_onLoad();
        setText();

        if (level == maxLevel)
        {
            plusButton.SetActive(false);
            price.text = "Complete";
            Notacion_text.text = string.Empty;
        }
    }

    /// <summary>
    /// Runs at every level; the counter goes from 0 to 10, so the check happens on every 11th fixed
    /// step.
    /// </summary>
    private void FixedUpdate()
    {
        if (t == 10)
        {
            if (gameManager.getDinero(precioBase_UP, indice_precioBase_UP, false))
            {
                buy_button.interactable = true;
            }
            else
            {
                buy_button.interactable = false;
            }
            t = 0;
        }
        else
        {
            t++;
        }
    }
}
