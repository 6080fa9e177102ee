// The host's part of the scene: builds in code what the engine's scene file would hold (the
// layout and values of SCENE.md), every script placed and its fields filled as the inspector would.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The same five names, in this order, name the stand objects, the upgrade buttons, the
    /// BotonsScript methods those buttons call (Taxi calls "TaxiUpgrade") and the vehicle prefabs,
    /// so index i means one vehicle throughout.
    /// </summary>
    public static readonly string[] Vehicles = { "Taxi", "Bus", "Avioneta", "Crucero", "Avion" };

    /// <summary>
    /// A null parent makes a root. SetActive runs before Engine.Load, so an object built active is
    /// not awoken here but at load.
    /// </summary>
    static GameObject Node(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The listener is only a target and a method name, looked up by reflection at click time. A
    /// name the target's type lacks makes the click do nothing, with no error.
    /// </summary>
    static Button Tap(string name, GameObject parent, Object target, string method)
    {
        var button = Node(name, parent).AddComponent<Button>();
        button.AddListener(target, method);
        return button;
    }

    /// <summary>
    /// Five sprites named "Taxi 1" to "Taxi 5" for Taxi, and likewise for each vehicle.
    /// </summary>
    static Sprite[] Sprites(string vehicle) => Enumerable.Range(1, 5).Select(i => new Sprite { name = vehicle + " " + i }).ToArray();

    /// <summary>Creates the scene, not yet loaded (Engine.Load awakens it).</summary>
    public static void Build()
    {
        // Every GameObject constructor adds itself to the engine's object list, so Reset must come
        // first; otherwise a second Build would keep the first scene's objects.
        Engine.Reset();
        var script = Node("Script", null);
        // Both scripts sit on the first object made, with GameManager added before BotonsScript,
        // so the engine's creation-order calls reach them before any other script.
        var gm = script.AddComponent<GameManager>();
        var bs = script.AddComponent<BotonsScript>();
        // Only this AudioSource gets a clip; the one on FondoAudio has none.
        script.AddComponent<AudioSource>().clip = new AudioClip { name = "coin" };
        Node("FondoAudio", null).AddComponent<AudioSource>();
        var canvas = Node("Canvas", null);
        bs.canvas = canvas.AddComponent<Canvas>();

        gm.dinero_text = Label("Dinero", canvas);
        gm.notacion_text = Label("Notacion", canvas);
        var stars = Node("Stars", canvas);
        gm.estrellas = Enumerable.Range(0, 5).Select(i => Node("Star" + i, stars, false)).ToArray();

        var standList = Node("Stands", canvas);
        bs.scrollrectStand = standList.AddComponent<ScrollRect>();
        double[] basePrice = { 50, 500, 3000, 100000, 1000000 };
        double[][] unlockPrice = { new double[] { 50, 0 }, new double[] { 500, 0 }, new double[] { 3000, 0 }, new double[] { 100000, 0 }, new double[] { 1, 1 } };
        // Index i of each of these arrays belongs to Vehicles[i]; Bus, for example, gets base
        // price 500 and a 3 s bar cycle.
        float[] cycle = { 1, 3, 6, 12, 24 };
        var stands = new StandScript1[5];
        for (int i = 0; i < 5; i++)
        {
            var go = Node(Vehicles[i], standList);
            var s = stands[i] = go.AddComponent<StandScript1>();
            s.stand_number = i;
            s.GameManager = script;
            s.basePrice = basePrice[i];
            s.precioStand = unlockPrice[i];
            // Unlock sits directly under the stand, outside Total, so it can be clicked as
            // Canvas/Stands/Taxi/Unlock while everything in Total is hidden.
            s.compraStand = Tap("Unlock", go, s, "onBuyStand").gameObject;
            // Total starts inactive, so the LoadBar under it is not awoken at load and gets no
            // Start or Update until a script activates Total, which then awakens it.
            var total = s.standTotal = Node("Total", go, false);
            s.cant_text = Label("Cant", total);
            s.Notacion_cant_text = Label("NotacionCant", total);
            s.price_text = Label("Price", total);
            s.Notacion_price_text = Label("NotacionPrice", total);
            s.ganancia_text = Label("Ganancia", total);
            s.Notacion_ganancia_text = Label("NotacionGanancia", total);
            s.compra_button = Tap("Buy", total, s, "onBuy");
            // The "x1" label is a child of the Batch button, so its path ends in
            // Total/Batch/Multiplier.
            s.multiplier = Label("Multiplier", Tap("Batch", total, s, "cantidad_button").gameObject, "x1");
            s.DR = Node("Bar", total);
            s.DR.AddComponent<Image>();
            var bar = s.DR.AddComponent<LoadBar>();
            bar.timeInitial = cycle[i];
            bar.indiceCambio = 25;
            // The bar's stand field points back to the stand object two levels up.
            bar.stand = go;
        }

        Tap("StarBoton", canvas, bs, "showStarMenu");
        Tap("UpgradesButton", canvas, bs, "Upgrade");
        Tap("MapButton", canvas, bs, "showMap");
        Tap("StatsButton", canvas, bs, "OnStats");
        var ads = Tap("AdsButton", canvas, bs, "OnAdds").gameObject;
        var adTimer = ads.AddComponent<adButton>();
        adTimer.time_Text = Label("Time", ads);
        var sound = Node("Sound", canvas);
        sound.AddComponent<Image>();
        // The Sound button is built by hand rather than with Tap because its Image, Button and
        // AudioMuteScript must share one object.
        var soundButton = sound.AddComponent<Button>();
        var mute = sound.AddComponent<AudioMuteScript>();
        soundButton.AddListener(mute, "onclick");
        mute.on = new Sprite { name = "on" };
        mute.off = new Sprite { name = "off" };

        var view = Node("UpgradeView", canvas);
        bs.scrollrect = view.AddComponent<ScrollRect>();
        // upgradeMenu is the inactive Vehicles list under UpgradeView/Content. Its Close and
        // vehicle buttons can't be clicked until it is shown, because the host skips inactive
        // subtrees.
        var list = bs.upgradeMenu = Node("Vehicles", Node("Content", view), false);
        Tap("Close", list, bs, "CloseUpgrade");
        for (int i = 0; i < 5; i++)
        {
            // Each vehicle button calls the BotonsScript method named after the vehicle plus
            // "Upgrade".
            var vehicle = Tap(Vehicles[i], list, bs, Vehicles[i] + "Upgrade").gameObject;
            Node("Icon", vehicle).AddComponent<Image>();
            var label = Node("Label", vehicle);
            label.AddComponent<Image>();
            Label("Text", label, Vehicles[i]);
        }
        bs.scroll = Node("Scrollbar", view).AddComponent<Scrollbar>();

        bs.Add = Node("Add", canvas, false);
        Tap("See", bs.Add, bs, "onSeeAdd");
        Tap("Close", bs.Add, bs, "OffAdds");
        gm.timeMenu = Node("TimeMenu", canvas, false);
        gm.time_Text = Label("Time", gm.timeMenu);
        gm.Notacion_time_Text = Label("Notacion", gm.timeMenu);
        Tap("Close", gm.timeMenu, gm, "closeTimeMenu");
        var fondo = Node("Fondo", canvas, false);
        var tutorial = Node("Tutorial", canvas, false);
        var closeTutorial = tutorial.AddComponent<CloseButton>();
        closeTutorial.tutorial = tutorial;
        closeTutorial.fondo = fondo;
        Tap("Close", tutorial, closeTutorial, "CloseTutorial");
        // The array holds Tutorial first, then Fondo: the same two objects the CloseTutorial
        // button is given.
        gm.tutorial = new[] { tutorial, fondo };

        // Prefabs: the holder is inactive, so they never play; their clones go to the root.
        var prefabs = Node("Prefabs", null, false);
        // closeStart.parent points at Start itself. When Start is cloned, Instantiate remaps such
        // fields to the clone, so Close acts on the copy and not on the prefab.
        gm.startS = Node("Start", prefabs);
        var closeStart = gm.startS.AddComponent<CloseButton>();
        closeStart.parent = gm.startS;
        Tap("Close", gm.startS, closeStart, "Close");
        var dummie = Node("Dummie", gm.startS);
        dummie.AddComponent<Renderer>();
        dummie.AddComponent<DummieRotatio>();
        var moneyIn = Node("MoneyIn", prefabs);
        moneyIn.AddComponent<Destroy>();
        var buyMoney = Node("BuyMoney", prefabs);
        buyMoney.AddComponent<Destroy>();
        var tutoAdds = Node("TutoAdds", prefabs);
        tutoAdds.AddComponent<TutoShowAdd>().ac = new AudioClip { name = "tutoAdds" };
        adTimer.teleEncendida = Node("Tele", prefabs);
        // All five stands share the same three prefabs.
        foreach (var s in stands)
        {
            s.moneyIn = moneyIn;
            s.buyMoney = buyMoney;
            s.tutoAdds = tutoAdds;
        }

        bs.Stats = Node("Stats", prefabs);
        var menu = Node("Menu", bs.Stats);
        var stats = menu.AddComponent<StatsMenu>();
        stats.estrella = Node("Star", menu);
        stats.city = Node("City", menu);
        stats.dinero_Text = Label("Dinero", menu);
        stats.stars_Text = Label("Stars", menu);
        stats.cities_Text = Label("Cities", menu);
        stats.allDinero_Text = Label("AllDinero", menu);
        // BotonsScript has no onFacebook: the one that the scripts hold is StatsMenu's, on Menu.
        Tap("Facebook", bs.Stats, stats, "onFacebook");
        // This Close targets bs, which lies outside the prefab, so a clone's Close still calls the
        // scene's BotonsScript.
        Tap("Close", bs.Stats, bs, "OffStats");

        // VideoShow and CloseButton share this object, and parent points at Video, so a clone
        // closes itself.
        bs.conectionVideo = Node("Video", prefabs);
        var video = bs.conectionVideo.AddComponent<VideoShow>();
        var closeVideo = bs.conectionVideo.AddComponent<CloseButton>();
        closeVideo.parent = bs.conectionVideo;
        video.correct = Label("Correct", bs.conectionVideo).gameObject;
        video.lost = Label("Lost", bs.conectionVideo).gameObject;
        Tap("Close", bs.conectionVideo, closeVideo, "Close");

        bs.StarMenu = Node("StarShop", prefabs);
        var shop = bs.StarMenu.AddComponent<StarMenu>();
        shop.starClip = new AudioClip { name = "star" };
        shop.precioText = Label("Precio", bs.StarMenu);
        shop.GananciaText = Label("Ganancia", bs.StarMenu);
        shop.compraButton = Tap("Buy", bs.StarMenu, shop, "onCompra").gameObject;
        Tap("Close", bs.StarMenu, bs, "closeStarMenu");

        bs.map = Node("Map", prefabs);
        Sprite[] lockSprites = { new Sprite { name = "locked" }, new Sprite { name = "unlocked" } };
        double[][] cityPrice = { new[] { 500, 1, 0.25 }, new double[] { 50, 2, 0.5 }, new double[] { 5, 3, 1 }, new double[] { 500, 4, 2 }, new double[] { 50, 6, 4 } };
        var cities = new ButtonMapaScript[5];
        for (int i = 0; i < 5; i++)
        {
            var city = Node("City" + i, bs.map);
            // Every city starts with the first, locked sprite, and all five share the one
            // two-sprite array.
            city.AddComponent<Image>().sprite = lockSprites[0];
            var cityButton = city.AddComponent<Button>();
            cities[i] = city.AddComponent<ButtonMapaScript>();
            cityButton.AddListener(cities[i], "onClick");
            cities[i].Button = i;
            cities[i].imagenLock = lockSprites;
            cities[i].price = cityPrice[i];
        }
        // Cartel starts inactive inside Map. Every city is given this one Cartel, and a clone of
        // Map gets its cities pointed at the clone's own Cartel.
        var cartel = Node("Cartel", bs.map, false);
        var sign = cartel.AddComponent<CartelMapa>();
        sign.precioText = Label("Precio", cartel);
        sign.gananciaText = Label("Ganancia", cartel);
        sign.TitleText = Label("Title", cartel);
        sign.acceptButton = Tap("Accept", cartel, sign, "buyMapa");
        Tap("Cancel", cartel, sign, "cancelCompra");
        foreach (var city in cities) { city.Cartel = cartel; }
        Tap("Close", bs.map, bs, "closeMap");

        bs.upgradeMenuUp_Prefab = Node("UpgradePanel", prefabs);
        var panel = Node("Panel", bs.upgradeMenuUp_Prefab);
        var picture = Node("Vehicle", panel);
        var closePanel = Node("Close", panel);
        // The close object's Button and CloseButton share it; this CloseButton gets no parent,
        // tutorial or fondo.
        closePanel.AddComponent<Button>().AddListener(closePanel.AddComponent<CloseButton>(), "CloseUpgrade");
        var rows = Node("Content", Node("Scroll", panel));
        for (int i = 0; i < 5; i++)
        {
            var row = Node("Row" + i, rows);
            var up = row.AddComponent<Up_StandScript>();
            // All rows share maximum level 10 and MaxPorcentaje 0.5; only StandNumber differs.
            up.StandNumber = i;
            up.maxLevel = 10;
            up.MaxPorcentaje = 0.5f;
            // Trasnporte of all five rows is the one Panel/Vehicle object.
            up.Trasnporte = picture;
            up.level_Text = Label("Level", row);
            up.levelBar = Node("Bar", row).AddComponent<Image>();
            up.imagenUP = Node("Image", Node("Icon", row)).AddComponent<Image>();
            up.Texto_StandUP = new[] { Label("Name", row) };
            up.price = Label("Price", row);
            up.Notacion_text = Label("Notacion", row);
            up.Parrafo_Text = Label("Parrafo", row);
            up.plusButton = Tap("Plus", row, up, "onBuy_up").gameObject;
        }

        // One prefab per vehicle, in Vehicles order, each with an Animator.
        bs.GOUpgrade_imagen = Vehicles.Select(v => Node(v, prefabs)).ToArray();
        foreach (var v in bs.GOUpgrade_imagen) { v.AddComponent<Animator>(); }
        bs.taxi_up_images = Sprites("Taxi");
        bs.bus_up_images = Sprites("Bus");
        bs.avioneta_up_images = Sprites("Avioneta");
        bs.crucero_up_images = Sprites("Crucero");
        bs.avion_up_images = Sprites("Avion");
    }
}
