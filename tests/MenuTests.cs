/*
 * Scene-level tests for the menu, inventory, shop, wheel, display and prop scripts, built on
 * SceneTest, which empties the scene, deletes PlayerPrefs and seeds Random with 1 before each
 * test. Static helpers assemble components the way a scene would (catalogue data, item rows, the
 * UI canvas, inventory), and EngineHost.Step or Run then advances frames so Start and per-frame
 * code run before the assertions. Saved state such as the coin total gz and the owned counts under
 * "item" plus an id passes through PlayerPrefs, so a helper that writes it must run before the
 * component under test is stepped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Menu-side tests; several helpers depend on each other, for example Inventory, Buy and Wheel all
/// call Catalogue first so item rows can read their entries.
/// </summary>
public class MenuTests : SceneTest
{
    /// <summary>
    /// Returns activeSelf for each object in argument order, so expected arrays line up with the
    /// order the objects are passed; internal so PropTests can reuse it.
    /// </summary>
    internal static bool[] On(params GameObject[] g) { return g.Select(x => x.activeSelf).ToArray(); }
    /// <summary>
    /// Reads the InventoryItem id of each direct child in sibling order; a child without an
    /// InventoryItem would throw here, so only item rows may sit under the object passed in.
    /// </summary>
    static int[] Ids(GameObject parent) { return parent.transform.Cast<Transform>().Select(t => t.GetComponent<InventoryItem>().ItemId).ToArray(); }
    /// <summary>
    /// Reads the label that Ui creates under the name pop; if Ui was not called, Find returns null
    /// and this throws.
    /// </summary>
    static string Popup() { return GameObject.Find("pop").GetComponent<Text>().text; }

    /// <summary>
    /// Fills 122 catalogue entries where entry i has name "n" + i, itsl i % 3 and itgp 100 * i; for
    /// example id 5 gives n5, 500 and 2, the three label texts the S2 test expects. It also adds
    /// the Ben ItemSlotPanel with ite 2 that the equip check runs against.
    /// </summary>
    static Itemid Catalogue()
    {
        var d = Add<Itemid>("Itemn");
        d.itname = new string[122]; d.ManPic = new Sprite[122]; d.itsl = new int[122]; d.itgp = new int[122];
        for (int i = 0; i < 122; i++) { d.itname[i] = "n" + i; d.ManPic[i] = new Sprite(); d.itsl[i] = i % 3; d.itgp[i] = 100 * i; }
        Add<ItemSlotPanel>("Ben").ite = 2;
        return d;
    }

    /// <summary>
    /// Builds an item row with its image, three labels and a child butt object; nothing is filled
    /// until the next Step, so Catalogue must already exist by then.
    /// </summary>
    static InventoryItem Item(int id)
    {
        var it = Add<InventoryItem>("item");
        var go = it.gameObject;
        it.ItemId = id;
        it.ManImage = go.AddComponent<Image>();
        it.Mantext = go.AddComponent<Text>(); it.jiage = go.AddComponent<Text>(); it.leixing = go.AddComponent<Text>();
        it.butt = Make("butt");
        it.butt.transform.SetParent(go.transform, false);
        return it;
    }

    /// <summary>
    /// Makes a prefab from a fresh id-0 row for the components that clone rows.
    /// </summary>
    static GameObject ItemPrefab() { return EngineHost.MakePrefab(Item(0).gameObject); }

    /// <summary>
    /// Buy and Wheel create this canvas so their popups have objects to show; the expected popup
    /// text is read back through the label named pop.
    /// </summary>
    static manui Ui()
    {
        var m = Add<manui>("Canvas (1)");
        m.panelA = Make("A"); m.panelB = Make("B"); m.popupA = Make("popA"); m.popupB = Make("popB");
        m.popupLabel = Label("pop"); m.menuAnimator = m.gameObject.AddComponent<Animator>();
        return m;
    }

    /// <summary>
    /// Catalogue is built before the manager so its data exists when the single Step runs the
    /// manager's Start; max 3 limits the catalogue list to ids 0, 1 and 2, as S1 expects.
    /// </summary>
    static InventoryManager Inventory()
    {
        Catalogue();
        var m = Add<InventoryManager>("inv");
        m.max = 3; m.originObject = ItemPrefab(); m.originObject1 = ItemPrefab();
        m.parentTransForm = Make("scc").transform; m.parentTransForm1 = Make("shop").transform;
        m.coinLabel = Label("coins");
        EngineHost.Step();
        return m;
    }

    [Fact]
    public void S1_InventoryListsCatalogueOwnedCopiesAndCoins()
    {
        // Three copies of item1, one of item2 and 500 coins, saved before Inventory steps so the
        // manager sees them on its first frame.
        PlayerPrefs.SetInt("item1", 3); PlayerPrefs.SetInt("item2", 1); PlayerPrefs.SetInt("gz", 500);
        var m = Inventory();
        Assert.Equal(new[] { 0, 1, 2 }, Ids(m.parentTransForm1.gameObject));
        // One owned row per copy in id order: three rows for item1, then one for item2.
        Assert.Equal(new[] { 1, 1, 1, 2 }, Ids(m.parentTransForm.gameObject));
        Assert.Equal("500", m.coinLabel.text);
    }

    [Fact]
    public void S1_ButtonsAddItemClearRestoreAndAddCoins()
    {
        var m = Inventory();
        // Local reader for the saved counts of ids 0..2; prefs are deleted before each test, so
        // unset ids read 0.
        int[] Counts() { return Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetInt("item" + i)).ToArray(); }
        // Each AddItem adds one copy of lastItemId 2 and one row to the owned list, giving counts
        // 0, 0, 2 and two rows with id 2.
        m.lastItemId = 2; m.AddItem(); m.AddItem();
        Assert.Equal(new[] { 0, 0, 2 }, Counts());
        Assert.Equal(new[] { 2, 2 }, Ids(m.parentTransForm.gameObject));
        // RestoreItems is expected to set every listed id to one copy, and ClearItems to zero them
        // all.
        m.RestoreItems();
        Assert.Equal(new[] { 1, 1, 1 }, Counts());
        m.ClearItems();
        Assert.Equal(new[] { 0, 0, 0 }, Counts());
        // Coins start at 0 after the prefs reset, so reaching 2000 after two calls means each call
        // adds 1000, and the label follows the saved value.
        m.AddCoins(); m.AddCoins();
        Assert.Equal(2000, PlayerPrefs.GetInt("gz"));
        Assert.Equal("2000", m.coinLabel.text);
    }

    [Fact]
    public void S2_ItemShowsCatalogueEntryAndEquipsToSlot()
    {
        var d = Catalogue();
        var it = Item(5);
        // One Step runs the row's Start, which fills its labels and sprite from catalogue entry 5.
        EngineHost.Step();
        Assert.Equal(new[] { "n5", "500", "2" }, new[] { it.Mantext.text, it.jiage.text, it.leixing.text });
        Assert.Same(d.ManPic[5], it.ManImage.sprite);
        Assert.True(it.butt.activeSelf);
        // In this setup equipping saves the item's id, 5, under the key B22.
        it.zhuang();
        Assert.Equal(5, PlayerPrefs.GetInt("B22"));
    }

    [Fact]
    public void S2_Ids100To120AreNotForSale()
    {
        Catalogue();
        // Ids on both sides of the 100..120 range: 99 and 121 keep their 100 * i price and a
        // visible buy button, while 100 and 120 show the fixed text instead and hide the button,
        // so both ends of the range count. 121 is also the last catalogue index.
        var items = new[] { 99, 100, 120, 121 }.Select(Item).ToArray();
        EngineHost.Step();
        Assert.Equal(new[] { "9900", "非卖品", "非卖品", "12100" }, items.Select(i => i.jiage.text));
        Assert.Equal(new[] { true, false, false, true }, On(items.Select(i => i.butt).ToArray()));
    }

    /// <summary>
    /// Sets up a purchase of item 3 at a price of 300 read from PriceText, then calls Purchase
    /// once. The gzs label and the scc object are not assigned to the component here; the later
    /// checks on CoinsText and on scc's children rely on the component reaching them itself.
    /// </summary>
    static goumai Buy(int coins)
    {
        Catalogue(); Ui(); Label("gzs"); Make("scc");
        PlayerPrefs.SetInt("gz", coins);
        var g = Add<goumai>("buy");
        g.PriceText = Label("price"); g.PriceText.text = "300";
        g.items = Item(3).gameObject; g.originObject = ItemPrefab();
        EngineHost.Step();
        g.Purchase();
        return g;
    }

    [Fact]
    public void S3_PurchaseTakesPriceAndAddsOwnedItem()
    {
        // 1000 - 300 leaves 700 saved and shown, one owned copy of item 3 and one row with id 3
        // under scc.
        var g = Buy(1000);
        Assert.Equal(700, PlayerPrefs.GetInt("gz"));
        Assert.Equal(1, PlayerPrefs.GetInt("item3"));
        Assert.Equal(new[] { 3 }, Ids(GameObject.Find("scc")));
        Assert.Equal("700", g.CoinsText.text);
        Assert.Equal("购买成功", Popup());
    }

    [Fact]
    public void S3_PurchaseWithTooFewCoinsOnlyShowsPopup()
    {
        // 299 is one below the 300 price: coins, owned count and the scc list stay as they were,
        // and only the popup text is set.
        Buy(299);
        Assert.Equal(299, PlayerPrefs.GetInt("gz"));
        Assert.Equal(0, PlayerPrefs.GetInt("item3"));
        Assert.Equal(0, GameObject.Find("scc").transform.childCount);
        Assert.Equal("GZ币不足", Popup());
    }

    /// <summary>
    /// Each slot has its own animator, click sound and icon sprite; the winning slot's sprite is
    /// what the result image is expected to take.
    /// </summary>
    static WheelSlot Slot(int id)
    {
        var s = Add<WheelSlot>("slot" + id);
        s.ItemId = id;
        s.animator = s.gameObject.AddComponent<Animator>();
        s.clickSound = s.gameObject.AddComponent<AudioSource>();
        s.icon = s.gameObject.AddComponent<Image>();
        s.icon.sprite = new Sprite();
        return s;
    }

    /// <summary>
    /// Twelve slots get ids 20..31, so slot index i holds id 20 + i. StartSpin runs before any
    /// Step, so the charge, the chosen winningSlot and the too-few-coins popup can be checked as
    /// soon as this returns.
    /// </summary>
    static Roulette Wheel(int coins)
    {
        Catalogue(); Ui();
        PlayerPrefs.SetInt("gz", coins);
        var r = Add<Roulette>("wheel");
        r.slots = Enumerable.Range(20, 12).Select(i => Slot(i).gameObject).ToArray();
        r.spinInterval = 0.5f;
        r.resultPanel = Make("result"); r.resultPanel.SetActive(false);
        r.ManImage = r.gameObject.AddComponent<Image>();
        r.originObject = ItemPrefab(); r.parentTransForm = Make("bag").transform;
        r.spinSound = r.gameObject.AddComponent<AudioSource>();
        r.coinText = Label("coins");
        r.StartSpin();
        return r;
    }

    [Fact]
    public void S4_SpinCostsThousandSpeedsUpSlowsAndAwardsWinningSlot()
    {
        // 1500 - 1000 is already shown as 500 before any frame runs.
        var r = Wheel(1500);
        Assert.Equal("500", r.coinText.text);
        var intervals = new List<float>();
        // Steps one frame at a time until the spin ends, at most 3600 frames, recording
        // spinInterval after each step to see it fall to 0.1 or below and end at 1.2.
        for (int i = 0; i < 3600 && r.isSpinning; i++) { EngineHost.Step(); intervals.Add(r.spinInterval); }
        var win = r.slots[r.winningSlot].GetComponent<WheelSlot>();
        Assert.True(intervals.Min() <= 0.1f);
        Assert.Equal(1.2f, r.spinInterval);
        // currentSlot ends one past the winner: for winner 11 currentSlot is 0 and (0 + 11) % 12 =
        // 11; for winner 0 it is 1.
        Assert.Equal(r.winningSlot, (r.currentSlot + 11) % 12);
        Assert.Equal(new[] { false, true, true }, new[] { r.isSpinning, r.resultPanel.activeSelf, r.spinSound.isPlaying });
        Assert.Same(win.icon.sprite, r.ManImage.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("item" + win.ItemId));
        Assert.Equal(new[] { win.ItemId }, Ids(r.parentTransForm.gameObject));
        // The prize adds no coins, and isBusy back at 0 lets another spin start.
        Assert.Equal(500, PlayerPrefs.GetInt("gz"));
        Assert.Equal(0, r.isBusy);
    }

    [Fact]
    public void S4_WinningSlotZeroAwardsSlotZeroPrize()
    {
        // Under seed 14 the winner is slot 0, the wrap-around case, and the prize is that slot's
        // id 20.
        UnityEngine.Random.InitState(14);
        var r = Wheel(1000);
        EngineHost.Run(30);
        Assert.Equal(new[] { 0, 0 }, new[] { r.winningSlot, r.isBusy });
        Assert.Same(r.slots[0].GetComponent<WheelSlot>().icon.sprite, r.ManImage.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("item20"));
        Assert.Equal(new[] { 20 }, Ids(r.parentTransForm.gameObject));
    }

    [Fact]
    public void S4_SlotElevenCanWin()
    {
        // Under seed 10 the last slot wins; winningSlot is read without stepping, so the pick
        // happens inside StartSpin.
        UnityEngine.Random.InitState(10);
        Assert.Equal(11, Wheel(1000).winningSlot);
    }

    [Fact]
    public void S4_SpinUnder1000CoinsShowsPopup()
    {
        // 999 is one below the 1000 cost, so no spin starts and the coins stay.
        var r = Wheel(999);
        Assert.False(r.isSpinning);
        Assert.Equal(999, PlayerPrefs.GetInt("gz"));
        Assert.Equal("GZ币不足", Popup());
    }

    [Fact]
    public void S4_NoSecondSpinWhileBusy()
    {
        // One second in, the first spin is still running, so the second StartSpin must not charge
        // again: 2500 - 1000 stays 1500.
        var r = Wheel(2500);
        EngineHost.Run(1);
        r.StartSpin();
        Assert.Equal(1500, PlayerPrefs.GetInt("gz"));
    }

    [Fact]
    public void S4_WheelSlotAnimatesTkClicksAndIgnoresCallsFor09s()
    {
        // Timeline from the first Trigger: tk is set on the next frame and cleared about 0.1 s
        // later with the click sound playing; a Trigger at about 0.8 s is ignored, while one at
        // about 0.9 s is taken again.
        var s = Slot(1);
        s.Trigger(); EngineHost.Step();
        Assert.True(s.animator.GetBool("tk"));
        EngineHost.Run(0.1f);
        Assert.False(s.animator.GetBool("tk"));
        Assert.True(s.clickSound.isPlaying);
        EngineHost.Run(0.7f);
        s.Trigger();
        Assert.False(s.triggerPending);
        EngineHost.Run(0.1f);
        s.Trigger();
        Assert.True(s.triggerPending);
    }

    [Fact]
    public void S5_ManuiSwitchesPanelsAndPopups()
    {
        var m = Ui();
        // Expected states: with B shown, TogglePopups leaves popup A on and B off; with A shown,
        // the reverse.
        m.ShowPanelB(); m.TogglePopups();
        Assert.Equal(new[] { false, true, true, false }, On(m.panelA, m.panelB, m.popupA, m.popupB));
        m.ShowPanelA(); m.TogglePopups();
        Assert.Equal(new[] { true, false, false, true }, On(m.panelA, m.panelB, m.popupA, m.popupB));
        // ShowPopup copies popupText into the label and shows popup A; HidePopup hides it again.
        m.popupText = "hi"; m.ShowPopup();
        Assert.True(m.popupA.activeSelf);
        Assert.Equal("hi", m.popupLabel.text);
        m.HidePopup();
        Assert.False(m.popupA.activeSelf);
    }

    [Fact]
    public void S5_ToggleObjectAndMenuStates()
    {
        var m = Ui();
        m.ToggleObject(m.panelA);
        Assert.False(m.panelA.activeSelf);
        m.ToggleObject(m.panelA);
        Assert.True(m.panelA.activeSelf);
        // Reads both animator bools; states 1 and 2 exclude each other, also when switching from 2
        // back to 1, and 0 clears both.
        bool[] S() { return new[] { m.menuAnimator.GetBool("s1"), m.menuAnimator.GetBool("s2") }; }
        m.SetMenuState(1);
        Assert.Equal(new[] { true, false }, S());
        m.SetMenuState(2);
        Assert.Equal(new[] { false, true }, S());
        m.SetMenuState(1);
        Assert.Equal(new[] { true, false }, S());
        m.SetMenuState(0);
        Assert.Equal(new[] { false, false }, S());
    }

    [Fact]
    public void S6_TogglePageSwapsPanelsWithTriggers()
    {
        var p = Add<PanelSwitcher>("pages");
        // A starts shown and B hidden, so the first toggle has a known direction.
        p.panelA = Make("A"); p.panelB = Make("B"); p.panelB.SetActive(false);
        p.pageAnimator = p.gameObject.AddComponent<Animator>();
        p.TogglePage();
        Assert.Equal(new[] { false, true }, On(p.panelA, p.panelB));
        // The page animator flag is s2 when B becomes visible and s1 when A returns.
        Assert.True(p.pageAnimator.GetBool("s2"));
        p.TogglePage();
        Assert.Equal(new[] { true, false }, On(p.panelA, p.panelB));
        Assert.True(p.pageAnimator.GetBool("s1"));
    }

    /// <summary>
    /// Chat line prefab whose liaot text label receives each message.
    /// </summary>
    static GameObject ChatLine()
    {
        var l = Add<liaot>("line");
        l.textLabel = l.gameObject.AddComponent<Text>();
        return EngineHost.MakePrefab(l.gameObject);
    }

    [Fact]
    public void S7_MessageShowsChatLineForThreeAndAHalfSeconds()
    {
        // Spawned lines are expected under the object named liaot, so it has to exist before
        // SpawnMessage.
        var chat = Make("liaot");
        var s = Add<MessageSender>("send");
        s.messageText = Label(); s.messageText.text = "hi"; s.messagePrefab = ChatLine();
        s.SpawnMessage();
        EngineHost.Step();
        var line = chat.transform.GetChild(0).GetComponent<liaot>();
        // The message text follows a fixed sender prefix.
        Assert.Equal("示例工作室：hi", line.textLabel.text);
        // The line lives about 3.5 s: still there at 3.4 s and gone by 3.6 s. The checks use
        // Unity's overloaded == and !=, which treat a destroyed object as null; Assert.Null would
        // test only the plain reference.
        EngineHost.Run(3.4f);
        Assert.True(line != null);
        EngineHost.Run(0.2f);
        Assert.True(line == null);
    }

    [Theory, InlineData("over", true), InlineData("Untagged", false)]
    public void S8_OverObjectInBugZoneSendsPlayerToPlend(string tag, bool caught)
    {
        // Lttes1 receives notice lines, Player is the object that gets moved and Plend at y 5 is
        // where it goes; only a stray collider tagged over should trigger both, and the checks
        // come after two frames.
        var notices = Make("Lttes1");
        var player = Make("Player", "Player");
        Make("Plend").transform.position = new Vector3(0, 5, 0);
        var zone = Add<BugZoneTrigger>("zone");
        zone.messagePrefab = ChatLine();
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Add<BoxCollider>("stray", tag);
        EngineHost.Step(); EngineHost.Step();
        Assert.Equal(caught ? 5f : 0f, player.transform.position.y);
        Assert.Equal(caught ? 1 : 0, notices.transform.childCount);
        if (caught) Assert.Equal("误入bug区系统已自动拉回出生地", notices.GetComponentsInChildren<liaot>()[0].textLabel.text);
    }

    [Fact]
    public void S9_LoadingShowsOneOfSixVariantsThenHides()
    {
        // Thirty seeds, each in a fresh scene; across them every variant index 1..6 must turn up
        // at least once.
        var seen = new HashSet<int>();
        for (int seed = 0; seed < 30; seed++)
        {
            // Clear runs inside the loop because the base constructor clears only once per test;
            // without it, earlier iterations' objects would stay in the scene.
            EngineHost.Clear(); UnityEngine.Random.InitState(seed);
            var h = Add<huoguang>("fire");
            var v = Enumerable.Range(1, 6).Select(i => Make("v" + i)).ToArray();
            h.Variant1Object = v[0]; h.Variant2Object = v[1]; h.Variant3Object = v[2];
            h.Variant4Object = v[3]; h.Variant5Object = v[4]; h.Variant6Object = v[5];
            h.LoadingPanel = Make("loading");
            EngineHost.Step();
            // Only the variant whose 1-based number equals VariantIndex is active; the loading
            // panel is up after the first frame and hidden by 0.1 s.
            Assert.Equal(Enumerable.Range(1, 6).Select(i => i == h.VariantIndex), On(v));
            Assert.True(h.LoadingPanel.activeSelf);
            EngineHost.Run(0.1f);
            Assert.False(h.LoadingPanel.activeSelf);
            seen.Add(h.VariantIndex);
        }
        Assert.Equal(6, seen.Count);
    }
}

/// <summary>
/// Display tests: settings sliders, quality levels, camera aspect, canvas scaling, webcam feed,
/// mesh combining, the material cache and the example wheel.
/// </summary>
public class DisplayTests : SceneTest
{
    /// <summary>
    /// The camera look starts at sensitivity 3 and smooth 0.2. slider's maxValue is raised to 10
    /// because a UI Slider defaults to 0..1 and would clamp 3, 5 and 7; slider2 keeps that range,
    /// which fits 0.1 to 0.4. The Step lets the menu copy the camera values into the sliders.
    /// </summary>
    static SettingsMenu Settings()
    {
        var look = Add<FP_CameraLook>("look");
        look.LookSensitivity = 3; look.Smooth = 0.2f;
        var s = Add<SettingsMenu>("settings");
        s.cameraLookObject = look.gameObject;
        s.slider = s.gameObject.AddComponent<Slider>(); s.slider.maxValue = 10;
        s.slider2 = s.gameObject.AddComponent<Slider>();
        s.confirmPanel = Make("confirm");
        EngineHost.Step();
        return s;
    }

    [Fact]
    public void D1_SettingsStartFromCameraLookAndApplyToIt()
    {
        var s = Settings();
        Assert.Equal(new[] { 3f, 0.2f }, new[] { s.slider.value, s.slider2.value });
        s.slider.value = 7; s.slider2.value = 0.4f;
        // ApplySensitivity is expected to write both slider values back to the camera look and
        // hide the confirm panel.
        s.ApplySensitivity();
        var look = s.cameraLookObject.GetComponent<FP_CameraLook>();
        Assert.Equal(new[] { 7f, 0.4f }, new[] { look.LookSensitivity, look.Smooth });
        Assert.False(s.confirmPanel.activeSelf);
    }

    [Fact]
    public void D1_ResetDefaultsPutsSlidersAtFiveAndPointOne()
    {
        var s = Settings();
        s.ResetDefaults();
        Assert.Equal(new[] { 5f, 0.1f }, new[] { s.slider.value, s.slider2.value });
    }

    [Fact]
    public void D1_LoadMainMenuLoadsMian()
    {
        var s = Settings();
        // Registers the mian scene; the load takes effect on the next Step, after which the loaded
        // level name is checked.
        EngineHost.AddScene("mian", () => Make("menu"));
        s.LoadMainMenu();
        EngineHost.Step();
        Assert.Equal("mian", Application.loadedLevelName);
    }

    [Fact]
    public void D2_QualityButtonsSetLevelsOneToFour()
    {
        var q = Add<QualityMenu>("quality");
        var buttons = new Action[] { q.SetLowQuality, q.SetMediumQuality, q.SetHighQuality, q.SetUltraQuality };
        // Each button runs in order and the level is read right after it, giving 1, 2, 3, 4.
        Assert.Equal(new[] { 1, 2, 3, 4 }, buttons.Select(b => { b(); return QualitySettings.GetQualityLevel(); }).ToArray());
    }

    [Fact]
    public void D3_ResolutionAndSreenSetMainCameraAspect()
    {
        // 1024 x 768 has ratio about 1.33, so the 1.78 aspect asserted later is set by the
        // components and not taken from the screen. Resetting the aspect to 1 afterwards shows
        // sreen's effect on its own.
        Screen.SetResolution(1024, 768, true);
        var cam = Add<Camera>("cam", "MainCamera");
        Add<Resolution>("res");
        EngineHost.Step();
        Assert.Equal(1.78f, cam.aspect);
        cam.aspect = 1;
        Add<sreen>("sreen");
        EngineHost.Step();
        Assert.Equal(1.78f, cam.aspect);
    }

    /// <summary>
    /// The screen size is set before the component exists so its Start sees it; match starts at 0.5
    /// so any change shows.
    /// </summary>
    static ResolutionScaler Scaler(int w, int h)
    {
        Screen.SetResolution(w, h, true);
        var r = Add<ResolutionScaler>("canvas");
        r.gameObject.AddComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        r.panelTwo = Make("two"); r.panelTwo.SetActive(false);
        EngineHost.Step();
        return r;
    }

    [Fact]
    public void D4_WideScreenMatchesHeightAndShowPanelTwo()
    {
        // 1920 / 1080 is about 1.78, above 1.5, so the scaler matches height (1).
        var r = Scaler(1920, 1080);
        Assert.Equal(1f, r.GetComponent<CanvasScaler>().matchWidthOrHeight);
        r.ShowPanelTwo();
        Assert.True(r.panelTwo.activeSelf);
    }

    /// <summary>
    /// 1024 / 768 is about 1.33, under 1.5, and matches width (0); 960 / 640 is exactly 1.5 and
    /// matches height (1), so the boundary belongs to the wide side.
    /// </summary>
    [Theory, InlineData(1024, 768, 0f), InlineData(960, 640, 1f)]
    public void D4_NarrowerThanOnePointFiveMatchesWidth(int w, int h, float match)
    {
        Assert.Equal(match, Scaler(w, h).GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    [Fact]
    public void D5_CameraFeedPlaysFirstWebcamAndDrawsIt()
    {
        // With permission and two devices, the feed takes the first device, front, requests 400 x
        // 300 at 15 fps and is the only thing drawn.
        EngineHost.Grant(UserAuthorization.WebCam);
        EngineHost.AddWebCam("front"); EngineHost.AddWebCam("back");
        var f = Add<CameraFeed>("feed");
        EngineHost.Run(0.05f);
        var t = f.cameraTexture;
        Assert.Equal(("front", 400, 300, 15f, true), (t.deviceName, t.requestedWidth, t.requestedHeight, t.requestedFPS, t.isPlaying));
        Assert.Same(t, Assert.Single(EngineHost.Drawn));
    }

    /// <summary>
    /// Each case lacks one requirement: no permission but a webcam, or permission but no webcam.
    /// </summary>
    [Theory, InlineData(false, true), InlineData(true, false)]
    public void D5_WithoutPermissionOrWebcamNothingIsDrawn(bool grant, bool cam)
    {
        if (grant) EngineHost.Grant(UserAuthorization.WebCam);
        if (cam) EngineHost.AddWebCam("front");
        var f = Add<CameraFeed>("feed");
        EngineHost.Run(0.05f);
        Assert.Null(f.cameraTexture);
        Assert.Empty(EngineHost.Drawn);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void D6_ChildSkinnedMeshesCombineIntoOneRenderer(bool rootMesh)
    {
        var root = Add<CombineOpMesh>("body").gameObject;
        if (rootMesh) root.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { vertices = new Vector3[3], subMeshCount = 1 };
        // The cast picks the Material(Shader) constructor over Material(Material).
        var mats = new[] { new Material((Shader)null), new Material((Shader)null) };
        var bones = new[] { Make("b0").transform, Make("b1").transform };
        for (int i = 0; i < 2; i++)
        {
            var part = Add<SkinnedMeshRenderer>("part" + i);
            part.transform.SetParent(root.transform, false);
            part.sharedMesh = new Mesh { vertices = new Vector3[3], subMeshCount = i + 1 };
            part.bones = new[] { bones[i] };
            part.materials = new[] { mats[i] };
        }
        EngineHost.Step();
        Assert.True(root != null);
        var r = root.GetComponent<SkinnedMeshRenderer>();
        // The counts match three vertices per sub-mesh: 3 x 1 + 3 x 2 = 9 from the parts, plus 3
        // when the root carries its own one-sub-mesh mesh.
        Assert.Equal(rootMesh ? 12 : 9, r.sharedMesh.vertices.Length);
        Assert.Equal(bones, r.bones);
        // Bones come from the parts in child order, only the first part's material is kept, the
        // root is the root bone, and the part children are removed.
        Assert.Equal(new[] { mats[0] }, r.materials);
        Assert.Same(root.transform, r.rootBone);
        Assert.Equal(0, root.transform.childCount);
    }

    [Fact]
    public void D7_MaterialFactoryMakesPostFxMaterialsAndDisposeDestroysThem()
    {
        EngineHost.AddShader("Hidden/Post FX/Bloom");
        // Get builds the material with a name derived from the shader, DontSave hide flags and the
        // shader found under that name.
        var f = new MaterialFactory();
        var m = f.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", m.name);
        Assert.Equal(HideFlags.DontSave, m.hideFlags);
        Assert.Same(Shader.Find("Hidden/Post FX/Bloom"), m.shader);
        // Destruction is deferred: the material is still alive right after Dispose and null after
        // the next Step, and a later Get builds a new one.
        f.Dispose();
        Assert.True(m != null);
        EngineHost.Step();
        Assert.True(m == null);
        Assert.NotSame(m, f.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void D7_OneMaterialPerShaderName()
    {
        EngineHost.AddShader("A"); EngineHost.AddShader("B");
        var f = new MaterialFactory();
        // Materials are cached per shader name: the same name returns the same instance, and a
        // different name a different one.
        Assert.Same(f.Get("A"), f.Get("A"));
        Assert.NotSame(f.Get("A"), f.Get("B"));
    }

    [Fact]
    public void D7_UnknownShaderThrows()
    {
        // A shader name that was never registered makes Get throw ArgumentException.
        Assert.Throws<ArgumentException>(() => new MaterialFactory().Get("Missing"));
    }

    [Fact]
    public void D8_ArrowKeysTurnWheelAndMotionAmountIsClamped()
    {
        // Gravity is off so only the controller's force moves the body; the renderer holds the
        // _MotionAmount value being checked.
        var w = Add<ExampleWheelController>("wheel");
        var body = w.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        w.acceleration = 50;
        w.motionVectorRenderer = w.gameObject.AddComponent<Renderer>();
        float Amount() { return w.motionVectorRenderer.material.GetFloat("_MotionAmount"); }
        EngineHost.SetKey(KeyCode.UpArrow, true);
        // After 1 s of the up arrow the spin about x is below -25 and the motion amount is capped
        // at 0.25; 3 s of the down arrow reaches the lower cap, -0.25.
        EngineHost.Run(1);
        Assert.True(body.angularVelocity.x < -25);
        Assert.Equal(0.25f, Amount());
        EngineHost.SetKey(KeyCode.UpArrow, false); EngineHost.SetKey(KeyCode.DownArrow, true);
        EngineHost.Run(3);
        Assert.Equal(-0.25f, Amount());
    }
}

/// <summary>
/// Tests for small scene props, each driving one component and checking the objects or values it
/// changes.
/// </summary>
public class PropTests : SceneTest
{
    [Fact]
    public void P1_CarSwitchHidesCarsAndAltShowsThem()
    {
        // Both components share the same four objects; the signs start hidden and the cars
        // visible.
        var a = Add<CarSwitch>("switch"); var b = Add<CarSwitchAlt>("alt");
        var g = new[] { Make("sign1"), Make("sign2"), Make("car1"), Make("car2") };
        a.Sign1 = b.Sign1 = g[0]; a.Sign2 = b.Sign2 = g[1]; a.Car1 = b.Car1 = g[2]; a.Car2 = b.Car2 = g[3];
        g[0].SetActive(false); g[1].SetActive(false);
        // carr1 shows the signs and hides the cars; ShowCars on the other component reverses that.
        a.carr1();
        Assert.Equal(new[] { true, true, false, false }, MenuTests.On(g));
        b.ShowCars();
        Assert.Equal(new[] { false, false, true, true }, MenuTests.On(g));
    }

    [Fact]
    public void P2_DistanceTrackerFollowsTarget()
    {
        // The tracker sits at the origin, so the distance to (3, 4, 0) is sqrt(9 + 16) = 5 and to
        // (0, 0, -2) is 2, updated each frame.
        var d = Add<DistanceTracker>("me");
        d.Target = Make("target");
        d.Target.transform.position = new Vector3(3, 4, 0);
        EngineHost.Step();
        Assert.Equal(5f, d.Distance, 4);
        d.Target.transform.position = new Vector3(0, 0, -2);
        EngineHost.Step();
        Assert.Equal(2f, d.Distance, 4);
    }

    [Fact]
    public void P3_LaunchReplacesVelocityWithStraightUp()
    {
        var l = Add<Launcher>("pad");
        l.launchSpeed = 12;
        l.launchTarget = Make("rider");
        var rb = l.launchTarget.AddComponent<Rigidbody>();
        // Launch replaces the velocity instead of adding to it: (5, -2, 1) becomes (0, 12, 0).
        rb.velocity = new Vector3(5, -2, 1);
        l.Launch();
        Assert.Equal(new Vector3(0, 12, 0), rb.velocity);
    }

    [Fact]
    public void P4_ProbeNamesWhatItsScaledRayHits()
    {
        // The decoy sits directly ahead of the probe along +z while the wall is at x 2; with
        // distanceScale 2 the test expects the ray to report wall, not decoy.
        var p = Add<RaycastProbe>("probe");
        p.distanceScale = 2;
        p.transform.position = new Vector3(4, 0, 0);
        Add<BoxCollider>("wall").transform.position = new Vector3(2, 0, 10);
        Add<BoxCollider>("decoy").transform.position = new Vector3(4, 0, 10);
        EngineHost.Step();
        Assert.Equal("wall", p.hitName);
    }

    [Fact]
    public void P5_PlentSetsSpeedDirectionAndJumpsOnlyWhileRunning()
    {
        var anim = Add<Animator>("hero");
        anim.gameObject.AddComponent<plent>();
        // Jump is set only while the run state plays; Speed is the length of (0.6, 0.8), sqrt(0.36
        // + 0.64) = 1.
        anim.Play("run");
        EngineHost.SetButton("Fire1", true);
        EngineHost.SetAxis("Horizontal", 0.6f); EngineHost.SetAxis("Vertical", 0.8f);
        EngineHost.Step();
        Assert.True(anim.GetBool("jump"));
        Assert.Equal(1f, anim.GetFloat("Speed"), 4);
        // After switching to idle and 2 s, jump is cleared although Fire1 is still held; Direction
        // follows the Horizontal axis, 0.6.
        anim.Play("idle");
        EngineHost.Run(2);
        Assert.False(anim.GetBool("jump"));
        Assert.Equal(0.6f, anim.GetFloat("Direction"), 2);
    }

    [Fact]
    public void P6_BlockedRotationIsHeldAtZero()
    {
        var l = Add<RotationLock>("lock");
        var t = (l.TargetObject = Make("target")).transform;
        // While blocked, each frame puts the y rotation back to 0; after AllowRotation the 45
        // degrees stay.
        l.BlockRotation();
        t.rotation = Quaternion.Euler(0, 45, 0);
        EngineHost.Step();
        Assert.Equal(0f, t.eulerAngles.y, 3);
        l.AllowRotation();
        t.rotation = Quaternion.Euler(0, 45, 0);
        EngineHost.Step();
        Assert.Equal(45f, t.eulerAngles.y, 3);
    }

    [Fact]
    public void P7_WalkToggleFlipsWOncePerRequest()
    {
        var w = Add<WalkToggle>("walker");
        w.animator = w.gameObject.AddComponent<Animator>();
        // A flag of 1 asks for one flip: afterwards w is true, walking false and the flag reset to
        // 0, so nothing flips again until the next request, which sets w false and walking true.
        w.triggerFlag = 1;
        EngineHost.Run(0.05f);
        Assert.Equal((true, false, 0), (w.animator.GetBool("w"), w.walking, w.triggerFlag));
        w.triggerFlag = 1;
        EngineHost.Step();
        Assert.Equal((false, true), (w.animator.GetBool("w"), w.walking));
    }
}
