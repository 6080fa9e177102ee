/*
 * Covers the stands: unlocking and buying units, batch sizes, the timed cycle that pays profit,
 * the ads hint shown after the bus unlock, and GameManager's getDinero and putDinero. Those two
 * methods keep cash as a value paired with a tier index. As their asserts show, one tier equals a
 * million of the tier below, so 0.5 at tier 1 is 500000 at tier 0. Two smaller classes load a save
 * written through PlayerPrefs that holds large counts, and check how cents are written.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StandTests
{
    /// <summary>
    /// GameManager on the Script object, used to call getDinero and putDinero directly.
    /// </summary>
    static GameManager Manager => Play.Find("Script").GetComponent<GameManager>();

    [Fact]
    public void UnlockingStandsTakesTheirPricesAndShowsThem()
    {
        Play.New();
        Play.Click("Canvas/Stands/Taxi/Unlock");
        Assert.Null(Play.Find("Canvas/Stands/Taxi/Unlock"));
        Assert.Equal("1", Play.Text("Canvas/Stands/Taxi/Total/Cant"));
        Assert.Equal("$1.3", Play.Text("Canvas/Stands/Taxi/Total/Price"));
        // Starting cash is 9363.636936 Million and the taxi costs 50, so 50 / 1e6 million is taken
        // off.
        Assert.Equal(9363.636936 - 50 / 1e6, Globals.Dinero, 9);

        Play.Click("Canvas/Stands/Avion/Unlock");
        // The plane's unlock takes about one million off the shown cash, and its profit label
        // reads $4,999.99.
        Assert.Equal("$9,362.63", Play.Text("Canvas/Dinero"));
        Assert.Equal("$4,999.99", Play.Text("Canvas/Stands/Avion/Total/Ganancia"));
        Assert.Equal(1, Globals.cantidadinStand[4]);
    }

    [Fact]
    public void TimerPaysTheProfitEachCycle()
    {
        Play.New();
        Play.Click("Canvas/Stands/Taxi/Unlock");
        double before = Globals.Dinero;
        // A payout adds a MoneyIn object under the bar, and counting distinct objects counts
        // payouts even though each object stays for several frames.
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        for (int i = 0; i < 500; i++)
        {
            Play.Wait(1);
            var money = Play.Find("Canvas/Stands/Taxi/Total/Bar/MoneyIn");
            if (money != null) { seen.Add(money); }
        }
        // 500 frames hold four or five cycles, depending on where the first one falls, and cash
        // grows by one payout per object seen.
        Assert.InRange(seen.Count, 4, 5);
        Assert.Equal(before + seen.Count * (0.005f * 50 / 1e6), Globals.Dinero, 12);
    }

    [Fact]
    public void BatchesSetTheUnitsBought()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        // One click sets x10 and shows the price of ten units; the purchase then takes the count
        // from 1 to 11.
        Play.Click("Canvas/Stands/Bus/Total/Batch");
        Assert.Equal("x10", Play.Text("Canvas/Stands/Bus/Total/Batch/Multiplier"));
        Assert.Equal("$6", Play.Text("Canvas/Stands/Bus/Total/Price"));
        Play.Click("Canvas/Stands/Bus/Total/Buy");
        Assert.Equal("11", Play.Text("Canvas/Stands/Bus/Total/Cant"));
        Assert.Equal("$48.6", Play.Text("Canvas/Stands/Bus/Total/Ganancia"));
        Assert.Equal("$130.5", Play.Text("Canvas/Stands/Bus/Total/Price"));
        Assert.NotNull(Play.Find("Canvas/Stands/Bus/Total/Buy/BuyMoney"));
        // Two more clicks come back to x1, so the batch button cycles through three sizes.
        Play.Click("Canvas/Stands/Bus/Total/Batch");
        Play.Click("Canvas/Stands/Bus/Total/Batch");
        Assert.Equal("x1", Play.Text("Canvas/Stands/Bus/Total/Batch/Multiplier"));

        // With 1 at tier 0 the next unit can't be paid for, so after the refresh frames Buy does
        // not respond and the count stays 11.
        Globals.Dinero = 1;
        Globals.indice_Dinero = 0;
        Play.Wait(11);
        Assert.False(Host.Click("Canvas/Stands/Bus/Total/Buy"));
        Assert.Equal(11, Globals.cantidadinStand[1]);
    }

    [Fact]
    public void AdsHintFollowsTheBusUnlock()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        // The hint appears on frame 250 or 251 after the bus unlock, plays the clip held in its ac
        // field and is gone 250 frames later.
        Play.Wait(249);
        Assert.Null(Play.Find("Canvas/StarBoton/TutoAdds"));
        Play.Wait(2);
        var hint = Play.Find("Canvas/StarBoton/TutoAdds");
        Assert.Same(hint.GetComponent<TutoShowAdd>().ac, Play.Find("Script").GetComponent<AudioSource>().lastPlayed);
        Play.Wait(250);
        Assert.Null(Play.Find("Canvas/StarBoton/TutoAdds"));
    }

    [Fact]
    public void GetDineroComparesAcrossTiers()
    {
        Play.New();
        // At 2.5 Million, 3 Million fails, and so does any amount at tier 2, the larger tier.
        Globals.Dinero = 2.5; Globals.indice_Dinero = 1;
        Assert.False(Manager.getDinero(3, 1, true));
        Assert.False(Manager.getDinero(1, 2, true));
        // 500000 at tier 0 is half a million, leaving 2.0 at tier 1.
        Assert.True(Manager.getDinero(500000, 0, true));
        Assert.Equal(2.0, Globals.Dinero, 9);
        // Taking 1.5 more leaves 0.5 Million, which drops a tier to 500000 at tier 0.
        Assert.True(Manager.getDinero(1.5, 1, true));
        Assert.Equal(500000, Globals.Dinero, 6);
        Assert.Equal(0, Globals.indice_Dinero);
        // Asking for one more than the cash fails and leaves the amount and its label unchanged.
        Assert.False(Manager.getDinero(500001, 0, false));
        Assert.Equal("$500,000.00", Play.Text("Canvas/Dinero"));
    }

    [Fact]
    public void PutDineroCarriesIntoTheNextTier()
    {
        Play.New();
        Globals.Dinero = 900000; Globals.indice_Dinero = 0;
        Globals.allDinero = new double[] { 900000, 0 };
        // 900000 plus 200000 at tier 0 is 1,100,000, carried to 1.1 at tier 1, and the label moves
        // to Million; allDinero becomes 1.1 and 1, rounded to 9 places to absorb floating-point
        // error.
        Manager.putDinero(200000, 0, true);
        Assert.Equal(1.1, Globals.Dinero, 9);
        Assert.Equal(1, Globals.indice_Dinero);
        Assert.Equal(new[] { 1.1, 1 }, Globals.allDinero.Select(v => System.Math.Round(v, 9)));
        Assert.Equal("Million", Play.Text("Canvas/Notacion"));
    }

    [Fact]
    public void CycleNeverGoesBelowThirtyFiveHundredths()
    {
        Play.New();
        Play.Click("Canvas/Stands/Taxi/Unlock");
        // Two clicks pick the third batch size, so the purchase below raises the count enough for
        // the cycle to reach its floor.
        Play.Click("Canvas/Stands/Taxi/Total/Batch");
        Play.Click("Canvas/Stands/Taxi/Total/Batch");
        Play.Click("Canvas/Stands/Taxi/Total/Buy");
        Play.Wait(2);
        var bar = Play.Find("Canvas/Stands/Taxi/Total/Bar").GetComponent<Image>();
        float fill = bar.fillAmount;
        Play.Wait(1);
        // One frame moves the bar by 0.02 / 0.35 of a full turn, which is the step of a 0.35 cycle
        // when each frame advances 0.02.
        Assert.Equal(0.02f / 0.35f, System.Math.Abs(bar.fillAmount - fill), 4);
    }
}

public class LargeCountTests
{
    [Fact]
    public void BuyingPastLargeCountsKeepsPriceAndCount()
    {
        File.Delete("PlayerPrefs.json");
        PlayerPrefs.SetString("Time", DateTime.Now.ToBinary().ToString());
        // The save written here holds 3100 taxis at tier 0, 2 Million buses and cash of 1 at tier
        // 10, so both batches of ten can be bought.
        PlayerPrefsX.SetStringArray("Globals_cantidadStand", new[] { "3100", "2", "0", "0", "0", "0" });
        PlayerPrefsX.SetStringArray("Globals_indice_cantidadStand", new[] { "0", "1", "0", "0", "0", "0" });
        PlayerPrefs.SetString("Globals_Dinero", "1");
        PlayerPrefs.SetString("Globals_indice", "10");
        Play.Load();
        foreach (string stand in new[] { "Taxi", "Bus" })
        {
            Play.Click("Canvas/Stands/" + stand + "/Total/Batch");
            Play.Wait(11);
            Play.Click("Canvas/Stands/" + stand + "/Total/Buy");
        }
        // Counts of a thousand and more show two decimals, and adding ten to 2 Million leaves the
        // bus count shown as 2 Million.
        Assert.Equal("3,110.00", Play.Text("Canvas/Stands/Taxi/Total/Cant"));
        Assert.Equal("$101.4", Play.Text("Canvas/Stands/Taxi/Total/Price"));
        Assert.Equal("Septillion", Play.Text("Canvas/Stands/Taxi/Total/NotacionPrice"));
        Assert.Equal("2", Play.Text("Canvas/Stands/Bus/Total/Cant"));
        Assert.Equal("Million", Play.Text("Canvas/Stands/Bus/Total/NotacionCant"));
    }
}

public class MoneyTextTests
{
    [Fact]
    public void CentsUnderTenKeepTheirZero()
    {
        Play.New();
        // 1050.0625 less the taxi's 50 is 1000.0625, written with cents 06 rather than 6.
        Globals.Dinero = 1050.0625;
        Globals.indice_Dinero = 0;
        Play.Click("Canvas/Stands/Taxi/Unlock");
        Assert.Equal("$1,000.06", Play.Text("Canvas/Dinero"));
    }
}
