/*
 * Exercises three menus through the scene: the star shop, the city map with its purchase sign
 * CartelMapa, and the stats screen. Tests set Globals.Dinero together with its tier index
 * indice_Dinero to make a purchase affordable or not. They then read prices, titles and button
 * state from UI text and check the Globals fields a purchase changes, mainly ganancia, estrellas
 * and buttonsMapa. Frames are run after opening a panel or buying so the panel has updated before
 * its text or buttons are read.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopMapStatsTests
{
    [Fact]
    public void StarShopSellsStarsUpToFive()
    {
        Play.New();
        // 1000 at tier 4 covers the first star at $136 Quadrillion but not the second at $369
        // Octillion, so after the refresh frames Buy can no longer be clicked.
        Globals.Dinero = 1000; Globals.indice_Dinero = 4;
        Play.Click("Canvas/StarBoton");
        Play.Wait(11);
        Assert.Equal("$136 Quadrillion", Play.Text("Canvas/StarShop/Precio"));
        Play.Click("Canvas/StarShop/Buy");
        Assert.Equal(1, Globals.estrellas);
        // One star makes ganancia 3, shows the first star icon and plays the clip named star.
        Assert.Equal(3f, Globals.ganancia);
        Assert.NotNull(Play.Find("Canvas/Stars/Star0"));
        Assert.Equal("star", Play.Find("Script").GetComponent<AudioSource>().lastPlayed.name);
        Assert.Equal("$369 Octillion", Play.Text("Canvas/StarShop/Precio"));
        Play.Wait(11);
        Assert.False(Host.Click("Canvas/StarShop/Buy"));

        Play.Click("Canvas/StarShop/Close");
        // Jumping to four stars with cash at tier 20 reaches the last purchase; the price label
        // writes that tier as 20thMillion.
        Globals.estrellas = 4; Globals.Dinero = 10000; Globals.indice_Dinero = 20;
        Play.Click("Canvas/StarBoton");
        Play.Wait(11);
        Assert.Equal("$7,420 20thMillion", Play.Text("Canvas/StarShop/Precio"));
        Play.Click("Canvas/StarShop/Buy");
        // After the fifth star the price label reads Congratulations, the Buy button is removed
        // and ganancia is 5.
        Assert.Equal("Congratulations", Play.Text("Canvas/StarShop/Precio"));
        Assert.Null(Play.Find("Canvas/StarShop/Buy"));
        Assert.Equal(5f, Globals.ganancia);
        Assert.NotNull(Play.Find("Canvas/Stars/Star4"));
        Play.Click("Canvas/StarShop/Close");
        Assert.Null(Play.Find("Canvas/StarShop"));
    }

    [Fact]
    public void ShopReopenedAtFiveStarsSaysCongratulations()
    {
        Play.New();
        // Setting five stars before opening checks that the shop shows the same end state on open,
        // without a purchase.
        Globals.estrellas = 5;
        Play.Click("Canvas/StarBoton");
        Play.Wait(1);
        Assert.Equal("Congratulations", Play.Text("Canvas/StarShop/Precio"));
        Assert.Null(Play.Find("Canvas/StarShop/Buy"));
    }

    [Fact]
    public void MapSellsCities()
    {
        Play.New();
        // 1000 at tier 1 reads as 1000 Million: too little for City1 but enough for City0 at 500
        // Million.
        Globals.Dinero = 1000; Globals.indice_Dinero = 1;
        Play.Click("Canvas/MapButton");
        Play.Click("Canvas/Map/City1");
        Assert.Equal("Not Enough Money", Play.Text("Canvas/Map/Cartel/Title"));
        // When a city can't be paid for, the sign is titled Not Enough Money and Accept does not
        // respond.
        Assert.False(Host.Click("Canvas/Map/Cartel/Accept"));
        Play.Click("Canvas/Map/Cartel/Cancel");
        Assert.Null(Play.Find("Canvas/Map/Cartel"));

        Play.Click("Canvas/Map/City0");
        Assert.Equal("$500 Million", Play.Text("Canvas/Map/Cartel/Precio"));
        Assert.Equal("25% Profit Increase", Play.Text("Canvas/Map/Cartel/Ganancia"));
        Assert.Equal("Want To Buy?", Play.Text("Canvas/Map/Cartel/Title"));
        Play.Click("Canvas/Map/Cartel/Accept");
        Play.Wait(1);
        Assert.Null(Play.Find("Canvas/Map/Cartel"));
        Assert.True(Globals.buttonsMapa[0]);
        // The 25% increase shows up as ganancia 1.25.
        Assert.Equal(1.25f, Globals.ganancia);
        Play.Click("Canvas/Map/Close");
        Play.Wait(1);
        Assert.Null(Play.Find("Canvas/Map"));

        Play.Click("Canvas/MapButton");
        Play.Wait(1);
        // A bought city reopens with the unlocked sprite and no longer opens a sign when clicked.
        Assert.Equal("unlocked", Play.Find("Canvas/Map/City0").GetComponent<Image>().sprite.name);
        Assert.False(Host.Click("Canvas/Map/City0"));
    }

    [Fact]
    public void BoughtCityCostsItsPrice()
    {
        Play.New();
        // 12 at tier 3 less City2's price leaves 7, so that city costs 5 at tier 3; the cash label
        // shows $7.
        Globals.Dinero = 12; Globals.indice_Dinero = 3;
        Play.Click("Canvas/MapButton");
        Play.Click("Canvas/Map/City2");
        Play.Click("Canvas/Map/Cartel/Accept");
        Play.Wait(1);
        Assert.Equal(7, Globals.Dinero, 9);
        Assert.Equal("$7", Play.Text("Canvas/Dinero"));
    }

    [Fact]
    public void CartelWritesHighTiersAndBothTitles()
    {
        Play.New();
        Play.Click("Canvas/MapButton");
        // Create is called directly on the sign so tier names and both titles can be checked
        // without buying anything.
        var cartel = Play.Find("Canvas/Map").transform.GetChild(5).GetComponent<CartelMapa>();
        cartel.Create(5, 14, 1, 2, true);
        // Tier 14 is written as an ordinal followed by a space and Million, while tier 13 uses its
        // own name; the last argument picks the title and whether Accept can be clicked.
        Assert.Equal("$5 14th Million", cartel.precioText.text);
        Assert.Equal("100% Profit Increase", cartel.gananciaText.text);
        Assert.Equal("Want To Buy?", cartel.TitleText.text);
        Assert.True(cartel.acceptButton.interactable);
        cartel.Create(50, 13, 4, 4, false);
        Assert.Equal("$50 Tredecillion", cartel.precioText.text);
        Assert.Equal("Not Enough Money", cartel.TitleText.text);
        Assert.False(cartel.acceptButton.interactable);
    }

    [Fact]
    public void StatsScreenShowsTheGame()
    {
        Play.New();
        Globals.estrellas = 1;
        Play.Click("Canvas/StatsButton");
        Play.Wait(1);
        // A fresh game's cash and lifetime cash are equal and both shown in millions.
        Assert.Equal("$9,363.63 Million", Play.Text("Canvas/Stats/Menu/Dinero"));
        Assert.Equal("$9,363.63 Million", Play.Text("Canvas/Stats/Menu/AllDinero"));
        // Star and city counts switch between singular and plural words, and the city icon is
        // absent while no city is owned.
        Assert.Equal("1 Star", Play.Text("Canvas/Stats/Menu/Stars"));
        Assert.NotNull(Play.Find("Canvas/Stats/Menu/Star"));
        Assert.Equal("No cities Yet!", Play.Text("Canvas/Stats/Menu/Cities"));
        Assert.Null(Play.Find("Canvas/Stats/Menu/City"));

        // Console output is captured to check that the Facebook button makes two OpenURL calls,
        // one for the app profile and one for the web page, and the console is restored before the
        // asserts.
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Play.Click("Canvas/Stats/Facebook");
        Console.SetOut(console);
        Assert.Contains("OpenURL fb://profile/", printed.ToString());
        Assert.Contains("OpenURL https://www.facebook.com/", printed.ToString());
        Play.Click("Canvas/Stats/Close");
        Assert.Null(Play.Find("Canvas/Stats"));

        Globals.estrellas = 3;
        Globals.buttonsMapa[0] = Globals.buttonsMapa[3] = true;
        Play.Click("Canvas/StatsButton");
        Assert.Equal("3 Stars", Play.Text("Canvas/Stats/Menu/Stars"));
        Assert.Equal("2 Cities", Play.Text("Canvas/Stats/Menu/Cities"));
        Assert.NotNull(Play.Find("Canvas/Stats/Menu/City"));
    }
}
