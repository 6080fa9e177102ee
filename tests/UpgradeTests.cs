/*
 * Drives the upgrade screens: the vehicle list, where only owned vehicles can be picked, and each
 * vehicle's panel of five level rows with name, level, price, description and progress bar. The
 * bus rows Row0, Row1 and Row3 read Globals.nivelesUp entries 5, 6 and 8, so tests set those
 * entries to choose starting levels. A bought level also sets porcentajeGanancia. Tests run 15
 * frames after opening or closing a panel before reading the scrollbar or row text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    const string List = "Canvas/UpgradeView/Content/Vehicles";
    const string Rows = "Canvas/UpgradeView/UpgradePanel/Panel/Scroll/Content/";

    static void OpenBusPanel()
    {
        Play.Click("Canvas/UpgradesButton");
        Play.Click(List + "/Bus");
        Play.Wait(1);
    }

    [Fact]
    public void VehicleListGreysTheVehiclesNotOwned()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        Play.Click("Canvas/UpgradesButton");
        // The stand list stops scrolling vertically while the upgrade list is open and scrolls
        // again once it closes.
        var stands = Play.Find("Canvas/Stands").GetComponent<ScrollRect>();
        Assert.False(stands.vertical);
        Assert.False(Host.Click(List + "/Taxi"));
        // The unowned taxi's icon is tinted to a red of 0x7F / 255 and can't be clicked, while the
        // owned bus keeps a full green channel in its label.
        Assert.Equal(0x7F / 255f, Play.Find(List + "/Taxi/Icon").GetComponent<Image>().color.r, 4);
        Assert.Equal(1f, Play.Find(List + "/Bus/Label/Text").GetComponent<Text>().color.g);
        Play.Click(List + "/Close");
        Assert.Null(Play.Find(List));
        Assert.True(stands.vertical);
    }

    [Fact]
    public void VehiclePanelOpensAndCloses()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        OpenBusPanel();
        Assert.NotNull(Play.Find("Canvas/UpgradeView/UpgradePanel/Panel/Vehicle/Bus"));
        Assert.Equal("Bus 1", Play.Text(Rows + "Row0/Name"));
        Assert.Equal("Bus 5", Play.Text(Rows + "Row4/Name"));
        Assert.Equal("Lv. 0", Play.Text(Rows + "Row0/Level"));
        Assert.Equal("$40,774", Play.Text(Rows + "Row0/Price"));
        Assert.Equal("Buy to increase Profits", Play.Text(Rows + "Row0/Parrafo"));
        // After 15 frames the scrollbar reaches 1 and the vehicle list is gone; after closing,
        // another 15 frames bring it back to 0.
        Play.Wait(15);
        var scroll = Play.Find("Canvas/UpgradeView/Scrollbar").GetComponent<Scrollbar>();
        Assert.Equal(1f, scroll.value);
        Assert.Null(Play.Find(List));

        Play.Click("Canvas/UpgradeView/UpgradePanel/Panel/Close");
        Play.Wait(15);
        Assert.Equal(0f, scroll.value);
        Assert.Null(Play.Find("Canvas/UpgradeView/UpgradePanel"));
    }

    [Fact]
    public void BuyingALevelRaisesTheProfitAndIsKept()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        // Row1 reads nivelesUp[6], so it opens at level 9, one level before its price turns to
        // Complete and its Plus button is removed.
        Globals.nivelesUp[6] = 9;
        OpenBusPanel();
        Assert.Equal("Lv. 9", Play.Text(Rows + "Row1/Level"));
        Play.Click(Rows + "Row0/Plus");
        // Buying a level sets the Animator bool T on the vehicle picture.
        Assert.True(Play.Find("Canvas/UpgradeView/UpgradePanel/Panel/Vehicle/Bus").GetComponent<Animator>().GetBool("T"));
        Play.Click(Rows + "Row1/Plus");
        Play.Wait(15);
        Assert.Equal("Lv. 1", Play.Text(Rows + "Row0/Level"));
        Assert.Equal("5% Profit Increase", Play.Text(Rows + "Row0/Parrafo"));
        Assert.Equal("$40,779", Play.Text(Rows + "Row0/Price"));
        // Level 1 shows a 0.1 bar and a 5% increase, stored as nivelesUp[5] = 1 and
        // porcentajeGanancia[5] = 5, and the price rises from $40,774 to $40,779.
        Assert.Equal(0.1f, Play.Find(Rows + "Row0/Bar").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(1, Globals.nivelesUp[5]);
        Assert.Equal(5f, Globals.porcentajeGanancia[5]);
        Assert.Equal("Complete", Play.Text(Rows + "Row1/Price"));
        Assert.Null(Play.Find(Rows + "Row1/Plus"));

        // Buying another bus after the upgrades shows the raised profit of $6.9.
        Play.Click("Canvas/Stands/Bus/Total/Buy");
        Assert.Equal("$6.9", Play.Text("Canvas/Stands/Bus/Total/Ganancia"));

        Play.Click("Canvas/UpgradeView/UpgradePanel/Panel/Close");
        Play.Wait(15);
        // Closing and reopening builds the rows again from Globals, so the levels remain.
        OpenBusPanel();
        Assert.Equal("Lv. 1", Play.Text(Rows + "Row0/Level"));
        Assert.Equal("Complete", Play.Text(Rows + "Row1/Price"));
    }

    [Fact]
    public void FailedPaymentKeepsTheLevel()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        OpenBusPanel();
        // With 1 at tier 0 the payment fails: the level stays 0 and Plus stops responding.
        Globals.Dinero = 1;
        Globals.indice_Dinero = 0;
        Play.Click(Rows + "Row0/Plus");
        Play.Wait(15);
        Assert.Equal("Lv. 0", Play.Text(Rows + "Row0/Level"));
        Assert.False(Host.Click(Rows + "Row0/Plus"));

        // 100 Million is enough, and the 11 frames let the row take the new cash into account so
        // Plus can be clicked again.
        Globals.Dinero = 100;
        Globals.indice_Dinero = 1;
        Play.Wait(11);
        Play.Click(Rows + "Row0/Plus");
        Play.Wait(15);
        Assert.Equal("Lv. 1", Play.Text(Rows + "Row0/Level"));
        Assert.Equal(1, Globals.nivelesUp[5]);
    }

    [Fact]
    public void RowPriceAtLevelZeroAndAfterALevel()
    {
        Play.New();
        Play.Click("Canvas/Stands/Bus/Unlock");
        // Row1 at level 3 and Row3 at level 1, against Row0 and Row4 at level 0, give four prices;
        // those over a million are shown in millions with three decimals.
        Globals.nivelesUp[6] = 3;
        Globals.nivelesUp[8] = 1;
        OpenBusPanel();
        Assert.Equal("$40,774", Play.Text(Rows + "Row0/Price"));
        Assert.Equal("$221,862", Play.Text(Rows + "Row1/Price"));
        Assert.Equal("$4.276", Play.Text(Rows + "Row3/Price"));
        Assert.Equal("Million", Play.Text(Rows + "Row3/Notacion"));
        Assert.Equal("$12.131", Play.Text(Rows + "Row4/Price"));
        Assert.Equal("Million", Play.Text(Rows + "Row4/Notacion"));
    }
}
