/*
 * Handles the main screen's buttons. A rewarded ad runs in steps: onSeeAdd raises addShow, OnGUI
 * starts showAddWhenReady once the ad reports ready, and HandleShowResult applies the reward and
 * shows a result message. In the upgrade flow, Upgrade enables one menu button for each vehicle
 * kind in stand. A vehicle button then builds a new upgrade panel, fills it and slides across to
 * it, and ClosUpgrade1 slides back and destroys that panel. Stats, map and star menus are cloned
 * onto the canvas and destroyed through the field holding the latest clone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BotonsScript : MonoBehaviour
{
    public Canvas canvas;
    public GameObject Scroll_General;
    public GameObject upgradeMenu;
    public GameObject upgradeMenuUp_Prefab;
    public GameObject map;
    public GameObject Add;
    public GameObject Stats;
    public GameObject conectionVideo;

    public GameObject[] GOUpgrade_imagen;
    public Sprite[] taxi_up_images;
    public Sprite[] bus_up_images;
    public Sprite[] avion_up_images;
    public Sprite[] avioneta_up_images;
    public Sprite[] crucero_up_images;


    public GameObject StarMenu;
    public Scrollbar scroll;
    public ScrollRect scrollrect;
    public ScrollRect scrollrectStand;
    bool addShow;


    GameObject statsClone;
    GameObject starClone;
    GameObject MapClone;
    GameObject upgradeMenu_up;



    GameObject[] Upgrade_scroll = new GameObject[5];



    /// <summary>
    /// OnGUI starts this only after the ad reports ready, so the wait loop is normally skipped and
    /// the ad is shown in the same frame.
    /// </summary>
    IEnumerator showAddWhenReady()
    {
        float startTime = Time.timeSinceLevelLoad;
        while (!Advertisement.IsReady("rewardedVideo"))
        {
            if ((Time.timeSinceLevelLoad - startTime) <= 1)
            {
                Debug.Log("Add not active, conection lost");
                break;
            }
            yield return null;
        }
        // With a boost still running, the earlier ganancia++ is taken back first, so a second
        // reward does not stack a second +1; HandleShowResult gives it back if the ad isn't
        // finished.
        if (Globals.timeAdd > 0)
        {
            Globals.ganancia--;
        }

        Add.SetActive(false);

        // Unity Ads calls HandleShowResult with the outcome when the ad closes.
        ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);

        StopCoroutine(showAddWhenReady());
    }

    /// <summary>
    /// OnGUI can run several times per frame, so addShow is cleared before the coroutine starts,
    /// giving one ad per request.
    /// </summary>
    void OnGUI()
    {
        if (Advertisement.IsReady("rewardedVideo") && addShow == true)
        {
            addShow = false;
            StartCoroutine(showAddWhenReady());
        }

    }



    /// <summary>
    /// A message clone goes on the canvas for every outcome and is told true only for a finished
    /// ad. Trace with a boost running: showAddWhenReady took ganancia down by one, a finished ad
    /// adds it back at the Finished case and resets timeAdd to 14400, and a skipped or failed one
    /// restores it at the end, so ganancia ends where it started.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        GameObject clon = Instantiate(conectionVideo);
        clon.transform.SetParent(canvas.transform);
        clon.transform.localPosition = Vector3.zero;
        clon.transform.localScale = new Vector3(1.3f, 1.2f, 1f);


        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Globals.timeAdd = 14400;
                Globals.addTimeON = true;
                Globals.ganancia++;
                clon.SendMessage("showMessage", true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                clon.SendMessage("showMessage", false);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                clon.SendMessage("showMessage", false);
                break;
        }

        // Same timeAdd condition as the decrement in showAddWhenReady, so only a decrement that
        // happened is undone.
        if (result != ShowResult.Finished && Globals.timeAdd > 0)
        {
            Globals.ganancia++;
        }
    }

    // Use this for initialization
    void Start()
    {


    }

    /// <summary>
    /// Eleven steps of +0.2, each followed by a wait, push the scrollbar to its end (Scrollbar
    /// clamps value to 0..1, so it reaches 1 after five steps); then the vehicle menu is hidden.
    /// Horizontal scrolling is allowed only during the slide.
    /// </summary>
    IEnumerator delay()
    {
        scrollrect.horizontal = true;
        float i = 0;
        while (i <= 10)
        {
            scroll.value += 0.2f;
            yield return new WaitForSeconds(0.01f);
            i++;
        }
        CloseUpgrade();
        scrollrect.horizontal = false;
        StopCoroutine(delay());
    }

    /// <summary>
    /// Mirror of delay: slides the scrollbar back toward 0, then destroys the panel made by
    /// createUpgrade; the vehicle menu stays hidden on this path.
    /// </summary>
    IEnumerator delay1()
    {
        scrollrect.horizontal = true;
        float i = 0;
        while (i <= 10)
        {
            scroll.value -= 0.2f;
            yield return new WaitForSeconds(0.01f);
            i++;
        }
        scrollrect.horizontal = false;

        Destroy(upgradeMenu_up);
        StopCoroutine(delay1());
    }

    public void ClosUpgrade1()
    {
        StartCoroutine(delay1());
    }

    /// <summary>
    /// Hides the vehicle menu and gives vertical scrolling back to the stand list, which Upgrade
    /// locked.
    /// </summary>
    public void CloseUpgrade()
    {
        upgradeMenu.SetActive(false);

        scrollrectStand.vertical = true;
    }
    /// <summary>
    /// Child i+1 of the menu is the button for vehicle i (0 taxi, 1 bus, 2 avioneta, 3 crucero, 4
    /// avion, as the vehicle methods use them); a vehicle with none in stand gets a grey button
    /// that can't be clicked.
    /// </summary>
    public void Upgrade()
    {

        upgradeMenu.SetActive(true);
        Color inactive;

        // #7F7F7FFF is mid grey at full alpha for disabled buttons; #FFFFFFFF is white at full
        // alpha for enabled ones.
        ColorUtility.TryParseHtmlString("#7F7F7FFF", out inactive);
        Color active;
        ColorUtility.TryParseHtmlString("#FFFFFFFF", out active);

        for (int i = 0; i < 5; i++)
        {
            if (Globals.cantidadinStand[i] == 0)
            {
                GameObject gO = upgradeMenu.transform.GetChild(i + 1).gameObject;
                gO.GetComponent<Button>().interactable = false;
                gO.transform.GetChild(0).GetComponent<Image>().color = inactive;
                gO.transform.GetChild(1).GetComponent<Image>().color = inactive;
                gO.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().color = inactive;
            }
            else
            {
                GameObject gO = upgradeMenu.transform.GetChild(i + 1).gameObject;
                gO.GetComponent<Button>().interactable = true;
                gO.transform.GetChild(0).GetComponent<Image>().color = active;
                gO.transform.GetChild(1).GetComponent<Image>().color = active;
                gO.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().color = active;

            }
        }

        scrollrectStand.vertical = false;
    }


    /// <summary>
    /// Collects the five rows of the new panel through a fixed child path, so createUpgrade must
    /// run first. The sprite sets follow the vehicle order of Upgrade, which differs from the order
    /// of the sprite fields; each set needs at least five entries, since row i takes sprites[i].
    /// </summary>
    void changeImage_UPMenu(int choose)
    {
        for (int i = 0; i < 5; i++)
        {
            Upgrade_scroll[i] = upgradeMenu_up.transform.GetChild(0).transform.GetChild(2).transform.GetChild(0).transform.GetChild(i).gameObject;
        }
        // Each case 0 to 4 replaces this array; any other value would leave it full of nulls.
        Sprite[] sprites = new Sprite[Upgrade_scroll.Length + 1];
        switch (choose)
        {
            case 0:
                sprites = taxi_up_images;
                break;
            case 1:
                sprites = bus_up_images;

                break;
            case 2:
                sprites = avioneta_up_images;
                break;
            case 3:
                sprites = crucero_up_images;
                break;
            case 4:
                sprites = avion_up_images;
                break;
        }


        for (int i = 0; i < Upgrade_scroll.Length; i++)
        {
            Image img = Upgrade_scroll[i].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>();
            img.sprite = sprites[i];
            //Al prefab, le envio con cual upgradeMenu está trabajando 
            Upgrade_scroll[i].SendMessage("wichVehicle", choose);
        }
    }

    /// <summary>
    /// The panel goes under the grandparent of upgradeMenu, centred at unit scale, so it sits
    /// beside the menu rather than inside it and stays visible when delay hides the menu.
    /// </summary>
    void createUpgrade()
    {
        upgradeMenu_up = Instantiate(upgradeMenuUp_Prefab);
        upgradeMenu_up.transform.SetParent(upgradeMenu.transform.parent.transform.parent);
        upgradeMenu_up.transform.localScale = new Vector3(1, 1, 1);
        upgradeMenu_up.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The five vehicle methods share these steps and differ only in index: stock check, new panel,
    /// onUpgrad counted from 1 (1 here, 5 for avion), sprites, the vehicle image placed in the
    /// panel's first picture slot at 6.5 scale, then the slide.
    /// </summary>
    public void TaxiUpgrade()
    {
        if (Globals.cantidadinStand[0] > 0)
        {
            createUpgrade();
            Globals.onUpgrad = 1;
            changeImage_UPMenu(0);
            GameObject Taxi_up = Instantiate(GOUpgrade_imagen[0]);
            Taxi_up.transform.SetParent(upgradeMenu_up.transform.GetChild(0).transform.GetChild(0).gameObject.transform);
            Taxi_up.transform.localPosition = Vector3.zero;
            Taxi_up.transform.localScale = new Vector3(6.5f, 6.5f, 1);
            StartCoroutine(delay());
        }
    }

    public void BusUpgrade()
    {
        if (Globals.cantidadinStand[1] > 0)
        {
            createUpgrade();
            Globals.onUpgrad = 2;
            changeImage_UPMenu(1);
            GameObject Bus_up = Instantiate(GOUpgrade_imagen[1]);
            Bus_up.transform.SetParent(upgradeMenu_up.transform.GetChild(0).transform.GetChild(0).gameObject.transform);
            Bus_up.transform.localPosition = Vector3.zero;
            Bus_up.transform.localScale = new Vector3(6.5f, 6.5f, 1);
            StartCoroutine(delay());
        }
    }
    public void AvionetaUpgrade()
    {
        if (Globals.cantidadinStand[2] > 0)
        {
            createUpgrade();
            Globals.onUpgrad = 3;
            changeImage_UPMenu(2);
            GameObject Avioneta_up = Instantiate(GOUpgrade_imagen[2]);
            Avioneta_up.transform.SetParent(upgradeMenu_up.transform.GetChild(0).transform.GetChild(0).gameObject.transform);
            Avioneta_up.transform.localPosition = Vector3.zero;
            Avioneta_up.transform.localScale = new Vector3(6.5f, 6.5f, 1);
            StartCoroutine(delay());
        }
    }
    public void CruceroUpgrade()
    {
        if (Globals.cantidadinStand[3] > 0)
        {
            createUpgrade();
            Globals.onUpgrad = 4;
            changeImage_UPMenu(3);
            GameObject Crucero_up = Instantiate(GOUpgrade_imagen[3]);
            Crucero_up.transform.SetParent(upgradeMenu_up.transform.GetChild(0).transform.GetChild(0).gameObject.transform);
            Crucero_up.transform.localPosition = Vector3.zero;
            Crucero_up.transform.localScale = new Vector3(6.5f, 6.5f, 1);
            StartCoroutine(delay());
        }
    }
    public void AvionUpgrade()
    {
        if (Globals.cantidadinStand[4] > 0)
        {
            createUpgrade();
            Globals.onUpgrad = 5;
            changeImage_UPMenu(4);
            GameObject Avion_up = Instantiate(GOUpgrade_imagen[4]);
            Avion_up.transform.SetParent(upgradeMenu_up.transform.GetChild(0).transform.GetChild(0).gameObject.transform);
            Avion_up.transform.localPosition = Vector3.zero;
            Avion_up.transform.localScale = new Vector3(6.5f, 6.5f, 1);
            StartCoroutine(delay());
        }
    }
    /// <summary>
    /// Stats open only while the ad offer panel is hidden, and Activation is set on the clone
    /// before it is parented.
    /// </summary>
    public void OnStats()
    {
        if (Add.activeSelf == false)
        {
            statsClone = Instantiate(Stats);
            statsClone.transform.GetChild(0).GetComponent<StatsMenu>().Activation = true;
            statsClone.transform.SetParent(canvas.transform);
            statsClone.transform.localScale = new Vector3(1.3f, 1.2f, 1);
            statsClone.transform.localPosition = Vector3.zero;
        }
    }

    public void OffStats()
    {
        Destroy(statsClone);
    }

    public void OnAdds()
    {
        // Unity treats a destroyed object as null, so after OffStats the ad panel can open again.
        if (statsClone == null)
            Add.SetActive(true);
    }
    public void onSeeAdd()
    {
        addShow = true;
    }
    public void OffAdds()
    {
        Add.SetActive(false);
    }

    /// <summary>
    /// Each call makes a new clone; MapClone keeps only the latest, and closeMap destroys that one.
    /// </summary>
    public void showMap()
    {
        MapClone = Instantiate(map);
        MapClone.transform.SetParent(canvas.transform);
        MapClone.transform.localScale = new Vector3(1.3f, 1.2f, 1);
        MapClone.transform.localPosition = Vector3.zero;
    }
    public void closeMap()
    {
        Destroy(MapClone);
    }

    public void showStarMenu()
    {
        starClone = Instantiate(StarMenu);
        starClone.transform.SetParent(canvas.transform);
        starClone.transform.localScale = new Vector3(1.3f, 1.2f, 1);
        starClone.transform.localPosition = Vector3.zero;

    }

    public void closeStarMenu()
    {
        Destroy(starClone);
    }
}
