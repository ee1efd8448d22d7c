// The menu scene "mian" as its scene file would build it: shop catalogue, bag, lottery wheel,
// chat, settings and quality.
using UnityEngine;
using UnityEngine.UI;
using static Parts;

static class MenuScene
{
    /// <summary>
    /// Three parallel arrays indexed by item id. For example, id 2 is "AWM" at price 4000 with type
    /// 1.
    /// </summary>
    static readonly string[] shop = { "M4A1", "AK-47", "AWM", "沙漠之鹰", "MP5", "XM1014", "军刀", "手雷" };
    static readonly int[] prices = { 1200, 1500, 4000, 800, 1000, 2000, 500, 300 };
    static readonly int[] types = { 1, 1, 1, 2, 1, 1, 3, 4 };

    public static void Build()
    {
        GameObject eye = Obj("Main Camera", null, new Vector3(0f, 1f, -10f), "MainCamera");
        eye.AddComponent<Camera>();
        eye.AddComponent<FP_CameraLook>();

        // Item data: ids 0..7, sold in the shop and won on the lottery wheel.
        var data = Obj("Itemn").AddComponent<Itemid>();
        // Each array is sized 8 to hold ids 0..7, so a ninth catalogue entry would make Item throw
        // IndexOutOfRangeException.
        data.itname = new string[8]; data.ManPic = new Sprite[8]; data.itgp = new int[8]; data.itsl = new int[8];
        // This loop must run before the wheel loop, which reads ManPic; the slots would otherwise
        // get null sprites.
        for (int i = 0; i < 8; i++) Item(data, i, shop[i], prices[i], types[i]);
        Obj("Ben").AddComponent<ItemSlotPanel>().ite = 1;

        GameObject canvas = Obj("Canvas (1)");
        var menu = canvas.AddComponent<manui>();
        menu.menuAnimator = canvas.AddComponent<Animator>();
        menu.panelA = Obj("Shop", canvas.transform);
        menu.panelB = Obj("Bag", canvas.transform);
        menu.popupA = Hidden("Popup", canvas.transform);
        menu.popupB = Hidden("Popup2", canvas.transform);
        menu.popupLabel = Label("PopupText", menu.popupA.transform);
        // The inventory manager and the lottery wheel share this coin label.
        Text coins = Label("gzs", canvas.transform);
        // Shop entries go under ShopList in the Shop panel, and owned items go under scc in the
        // Bag panel.
        Transform list = Obj("ShopList", menu.panelA.transform).transform, bag = Obj("scc", menu.panelB.transform).transform;
        Obj("liaot", canvas.transform);
        data.ManImage = Add<Image>("ItemIcon", canvas.transform);
        data.Mantext = Label("ItemName", canvas.transform);
        data.jiage = Label("ItemPrice", canvas.transform);
        data.leixing = Label("ItemType", canvas.transform);
        data.butt = Obj("ItemButton", canvas.transform);

        // Entry prefabs: an owned item in the bag, and a shop entry that buys it.
        InventoryItem owned = Entry("BagItem");
        InventoryItem offer = Entry("ShopItem");
        // The buy component sits on the shop entry. When that prefab is cloned, PriceText and
        // items are remapped to the clone's own price label and to the clone itself. originObject
        // keeps pointing at the bag entry prefab.
        var buy = offer.gameObject.AddComponent<goumai>();
        buy.PriceText = offer.jiage;
        buy.originObject = owned.gameObject;
        buy.items = offer.gameObject;
        // Both entries become prefabs only after the wiring, so the buy component is part of the
        // ShopItem prefab.
        Prefab(owned.gameObject);
        Prefab(offer.gameObject);

        var inventory = Obj("InventoryManager").AddComponent<InventoryManager>();
        inventory.originObject = owned.gameObject; inventory.parentTransForm = bag;
        inventory.originObject1 = offer.gameObject; inventory.parentTransForm1 = list;
        // Eight, the size of the catalogue.
        inventory.max = 8;
        inventory.coinLabel = coins;

        // The lottery wheel: twelve slots, one catalogue item each.
        var wheel = Obj("Lottery", canvas.transform).AddComponent<Roulette>();
        wheel.slots = new GameObject[12];
        // Slot i shows item i % 8. Slots 0..7 hold ids 0..7 and slots 8..11 repeat ids 0..3, so
        // those four items have two slots each.
        for (int i = 0; i < 12; i++)
        {
            var slot = Obj("Slot" + i, wheel.transform).AddComponent<WheelSlot>();
            slot.animator = slot.gameObject.AddComponent<Animator>();
            slot.clickSound = slot.gameObject.AddComponent<AudioSource>();
            slot.icon = Add<Image>("Icon", slot.transform);
            slot.icon.sprite = data.ManPic[i % 8];
            slot.ItemId = i % 8;
            wheel.slots[i] = slot.gameObject;
        }
        wheel.spinInterval = 0.5f;
        wheel.resultPanel = Hidden("Result", wheel.transform);
        wheel.ManImage = Add<Image>("Prize", wheel.resultPanel.transform);
        wheel.originObject = owned.gameObject;
        wheel.parentTransForm = bag;
        wheel.spinSound = wheel.gameObject.AddComponent<AudioSource>();
        wheel.coinText = coins;

        // Chat: a line under "liaot" per message.
        GameObject line = Obj("ChatLine");
        var chatLine = line.AddComponent<liaot>();
        // The text sits on the line object itself, not on a child.
        chatLine.textLabel = line.AddComponent<Text>();
        var chat = Obj("Chat", canvas.transform).AddComponent<MessageSender>();
        chat.messageText = Label("ChatInput", chat.transform);
        // Prefab returns the object it is given, so messagePrefab is the ChatLine object, now out
        // of the scene.
        chat.messagePrefab = Prefab(line);

        // Settings and quality.
        var settings = Obj("Settings", canvas.transform).AddComponent<SettingsMenu>();
        settings.slider = Add<Slider>("Sensitivity", settings.transform);
        // The range 0.1..10 includes the mouse-look default sensitivity of 5.
        settings.slider.minValue = 0.1f; settings.slider.maxValue = 10f;
        settings.slider2 = Add<Slider>("Smoothing", settings.transform);
        // The eye object is the one that carries FP_CameraLook.
        settings.cameraLookObject = eye;
        settings.unusedPanel = Hidden("Controls", settings.transform);
        settings.confirmPanel = Hidden("Confirm", settings.transform);
        Obj("Quality", canvas.transform).AddComponent<QualityMenu>();
    }

    /// <summary>
    /// Fills one id's slot in all four arrays; the sprite is only named after the item.
    /// </summary>
    static void Item(Itemid data, int id, string name, int price, int type)
    {
        data.itname[id] = name;
        data.ManPic[id] = new Sprite { name = name };
        data.itgp[id] = price;
        data.itsl[id] = type;
    }

    /// <summary>
    /// Builds one entry with icon, name, price, type and button children. The entry stays in the
    /// scene until the caller passes it to Prefab.
    /// </summary>
    static InventoryItem Entry(string name)
    {
        var item = Obj(name).AddComponent<InventoryItem>();
        item.ManImage = Add<Image>("Icon", item.transform);
        item.Mantext = Label("Name", item.transform);
        item.jiage = Label("Price", item.transform);
        item.leixing = Label("Type", item.transform);
        item.butt = Obj("Button", item.transform);
        return item;
    }
}
