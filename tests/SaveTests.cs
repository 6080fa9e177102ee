/*
 * Checks that quitting writes the game state and that the next start restores it, including pay
 * for time spent away and the restart of each stand's cycle bar. Most tests begin with
 * SaveATaxiGame: a fresh game, the taxi unlocked, 130 frames run, then Engine.Quit to save. Before
 * reloading, tests write PlayerPrefs keys directly, such as the saved clock under "Time" or the
 * bar arrays, to set up a chosen absence or timer. Reloading with Play.Load keeps the save file,
 * unlike Play.New.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests
{
    const string Taxi = "Canvas/Stands/Taxi/Total/";

    /// <summary>
    /// Image of the taxi stand's cycle bar, looked up again after each load because the scene is
    /// rebuilt.
    /// </summary>
    static Image Bar => Play.Find(Taxi + "Bar").GetComponent<Image>();

    static void SaveATaxiGame()
    {
        Play.New();
        Play.Click("Canvas/Stands/Taxi/Unlock");
        Play.Wait(130);
        Engine.Quit();
    }

    [Fact]
    public void QuitSavesAndTheNextStartLoads()
    {
        Play.New();
        Play.Click("Canvas/Stands/Taxi/Unlock");
        Play.Click("Canvas/Stands/Bus/Unlock");
        Play.Click("Canvas/Stands/Bus/Total/Batch");
        Play.Click("Canvas/Stands/Bus/Total/Buy");
        Play.Click("Canvas/Sound");
        // Upgrade, star, city and boost fields are set by hand so the load below has values other
        // than the defaults to restore.
        Globals.nivelesUp[5] = 2; Globals.porcentajeGanancia[5] = 10;
        Globals.estrellas = 1; Globals.buttonsMapa[2] = true; Globals.timeAdd = 100;
        Play.Wait(340);
        float fill = Bar.fillAmount;
        bool clockwise = Bar.fillClockwise;
        double cash = Globals.Dinero, total = Globals.allDinero[0];
        Engine.Quit();

        // Zeroing these after the save makes the asserts prove that the values come from the file
        // and not from leftover static fields.
        Globals.Dinero = Globals.allDinero[0] = Globals.cantidadinStand[1] = 0;
        Play.Load();
        Assert.Null(Play.Find("Canvas/Tutorial"));
        Assert.Equal(cash, Globals.Dinero, 9);
        Assert.Equal(total, Globals.allDinero[0], 9);
        Assert.Equal("Million", Play.Text("Canvas/Notacion"));
        Assert.Equal("11", Play.Text("Canvas/Stands/Bus/Total/Cant"));
        Assert.Equal("$157.4", Play.Text("Canvas/Stands/Bus/Total/Price"));
        Assert.Equal("$106.8", Play.Text("Canvas/Stands/Bus/Total/Ganancia"));
        Assert.Null(Play.Find("Canvas/Stands/Bus/Unlock"));
        Assert.NotNull(Play.Find("Canvas/Stands/Avioneta/Unlock"));
        Assert.Equal(2, Globals.nivelesUp[5]);
        Assert.NotNull(Play.Find("Canvas/Stars/Star0"));
        Assert.True(Globals.buttonsMapa[2]);
        // timeAdd may lose one second during the reload frame, so both 99 and 100 pass; Tele stays
        // hidden because boost time remains.
        Assert.InRange(Globals.timeAdd, 99, 100);
        Assert.Null(Play.Find("Canvas/AdsButton/Tele"));
        Assert.True(Play.Find("FondoAudio").GetComponent<AudioSource>().mute);
        Assert.Equal(clockwise, Bar.fillClockwise);
        // The restored bar keeps its direction exactly, and its fill matches to one decimal, since
        // the load frame may move it a little.
        Assert.Equal(fill, Bar.fillAmount, 1);
    }

    [Fact]
    public void TimeAwayPaysTheCyclesMissed()
    {
        SaveATaxiGame();
        double cash = Globals.Dinero;
        // A clock saved one hour back stands for an hour away; $900 for the hour and $5 for twenty
        // seconds later both work out to 0.25 a second.
        PlayerPrefs.SetString("Time", DateTime.Now.AddHours(-1).ToBinary().ToString());
        Play.Load();
        Assert.Equal("$900", Play.Text("Canvas/TimeMenu/Time"));
        Assert.Equal(" ", Play.Text("Canvas/TimeMenu/Notacion"));
        // Dinero is counted in millions here, so the $900 shown on the menu adds 900 / 1e6.
        Assert.Equal(cash + 900 / 1e6, Globals.Dinero, 9);
        Play.Click("Canvas/TimeMenu/Close");
        Assert.Null(Play.Find("Canvas/TimeMenu"));

        Play.Wait(110);
        Assert.True(Globals.Dinero > cash + 900 / 1e6);
        // Pausing, moving the saved clock twenty seconds back and resuming goes through the same
        // away-pay path without a reload.
        Engine.Pause(true);
        PlayerPrefs.SetString("Time", DateTime.Now.AddSeconds(-20).ToBinary().ToString());
        Engine.Pause(false);
        Assert.Equal("$5", Play.Text("Canvas/TimeMenu/Time"));
    }

    [Fact]
    public void RestoredTimerReplaysTheTimeAway()
    {
        SaveATaxiGame();
        // Saved bar state for the taxi is half full and clockwise, with zero and false in the
        // other slots.
        PlayerPrefsX.SetFloatArray("Globals_circleFilter", new[] { 0.5f, 0, 0, 0, 0 });
        PlayerPrefsX.SetBoolArray("Globals_circleFilter_Clockside", new[] { true, false, false, false, false });
        PlayerPrefs.SetString("Time", DateTime.Now.AddSeconds(-3).ToBinary().ToString());
        Play.Load();
        // Three seconds away brings the bar back with its direction flipped and its fill still
        // near half.
        Assert.False(Bar.fillClockwise);
        Assert.InRange(Bar.fillAmount, 0.4f, 0.6f);

        // A saved clock one minute ahead keeps the saved direction and a fill between 0.5 and 0.6.
        PlayerPrefs.SetString("Time", DateTime.Now.AddMinutes(1).ToBinary().ToString());
        Play.Load();
        Assert.True(Bar.fillClockwise);
        Assert.InRange(Bar.fillAmount, 0.5f, 0.6f);
    }

    [Fact]
    public void AbsenceShorterThanACyclePaysNothing()
    {
        SaveATaxiGame();
        double cash = Globals.Dinero;
        Play.Load();
        // Reloading straight after the save is shorter than one cycle, so cash is unchanged and no
        // away-pay menu appears.
        Assert.Equal(cash, Globals.Dinero);
        Assert.Null(Play.Find("Canvas/TimeMenu"));
    }

    [Fact]
    public void MissingArrayLoadsAsZeros()
    {
        File.Delete("PlayerPrefs.json");
        PlayerPrefs.SetString("Time", DateTime.Now.ToBinary().ToString());
        // Saves a one-element count array and no tier array, after filling indice_cantidadinStand
        // with 3s, so the all-zero result shows that the load replaced them.
        PlayerPrefsX.SetStringArray("Globals_cantidadStand", new[] { "1" });
        Globals.indice_cantidadinStand = new double[] { 3, 3, 3, 3, 3, 3 };
        Play.Load();
        Assert.Equal(new double[6], Globals.indice_cantidadinStand);
        // A zero tier is written as a single space instead of a tier name.
        Assert.Equal(" ", Play.Text(Taxi + "NotacionCant"));
    }
}
