// The host's scene files: the lobby (level 0) and the game scene (level 1) built from the game's
// real classes as Unity's scene and prefab files would hold them: objects, components, inspector
// fields, prefabs and button wiring. Sprites are blank placeholders.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using BrilliantBingo.Code.Infrastructure.Core;
using BrilliantBingo.Code.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Level 0 builds the lobby, and every other value, 1 or not, builds the game scene.
    /// </summary>
    public static void Build(int level)
    {
        if (level == 0) Lobby();
        else Game();
    }

    /// <summary>
    /// The new object starts as a scene root, and SetParent with false moves it under the parent
    /// while keeping its local position as given. Deactivation comes last, so any component added
    /// to a panel built with active false gets no Awake until something activates it.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Engine.Asset drops the new object from the scene roots, so it and every child put under it
    /// later are out of the scene. None of their scripts wake or update until a copy is
    /// instantiated.
    /// </summary>
    static GameObject Prefab(string name) => Engine.Asset(new GameObject(name));

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Img(string name, GameObject parent)
    {
        var image = Go(name, parent).AddComponent<Image>();
        // Each Image gets its own blank Sprite, so its sprite is never null.
        image.sprite = new Sprite();
        return image;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick, string caption = "", float x = 0)
    {
        // A button is an Img with a Button component and a child label, so one GameObject carries
        // both the picture and the click handler.
        GameObject go = Img(name, parent).gameObject;
        // This is set after parenting, so x is an offset from the parent. The power buttons below
        // use 0 to 500 in steps of 100 to sit in a row.
        go.transform.localPosition = new Vector3(x, 0, 0);
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // The label is the button's first child, which Caption depends on. Children added later,
        // like a shop icon, come after it.
        Label("Text", go, caption);
        return button;
    }

    /// <summary>
    /// This reads the Text of child 0, so it only fits objects built by Btn, whose first child is
    /// the caption.
    /// </summary>
    static Text Caption(Button button) => button.transform.GetChild(0).GetComponent<Text>();

    /// <summary>A popup: an Image with a child Text.</summary>
    static GameObject Popup(string name)
    {
        // Popups are prefabs, kept out of the scene for copying, and their Text child starts
        // empty.
        GameObject go = Prefab(name);
        go.AddComponent<Image>();
        Label("Text", go);
        return go;
    }

    /// <summary>
    /// When this runs during a level load, AddComponent wakes nothing, so the fields assigned below
    /// are already set when the whole scene is awoken at the end. Lang, Lobby, Shop and MyStore are
    /// created first because the buttons below are bound to their methods.
    /// </summary>
    static void Lobby()
    {
        GameObject canvas = Go("Canvas");
        Lang lang = Go("Lang", canvas).AddComponent<Lang>();
        Lobby lobby = Go("Lobby", canvas).AddComponent<Lobby>();
        Shop shop = Go("Shop", canvas).AddComponent<Shop>();
        MyStore store = Go("MyStore", canvas).AddComponent<MyStore>();
        Go("Advertiser", canvas).AddComponent<Advertiser>();

        // GameInfoObj is a prefab outside the scene, not a live object, so its GameInfo and
        // actions only come alive in a copy.
        lobby.GameInfoObj = GameInfoPrefab();
        lobby.LoadingPanel = Go("LoadingPanel", canvas, false);
        Label("Text", lobby.LoadingPanel, "Loading...");

        // The loading, main and button panels start inactive, so MainPanel gets no Awake or Start
        // until its panel is shown.
        lobby.MainPanelGO = Go("MainPanel", canvas, false);
        MainPanel main = lobby.MainPanelGO.AddComponent<MainPanel>();
        main.Lvl = Label("Lvl", lobby.MainPanelGO);
        main.XP = Label("XP", lobby.MainPanelGO);
        main.Coins = Label("Coins", lobby.MainPanelGO);
        main.Crystals = Label("Crystals", lobby.MainPanelGO);
        main.Carma = Label("Carma", lobby.MainPanelGO);
        main.GoodCarmaIMG = Img("GoodCarmaBar", lobby.MainPanelGO);
        main.BadCarmaIMG = Img("BadCarmaBar", lobby.MainPanelGO);

        lobby.MainButtonsPanel = Go("MainButtons", canvas, false);
        // Lang keeps the caption Text of each button rather than the Button, so it can swap the
        // text. Play and Exit start with Lang's English strings.
        lang.PlayBtn = Caption(Btn("Play", lobby.MainButtonsPanel, lobby.Play, Lang.PlayEN));
        lang.ShopBtn = Caption(Btn("ShopButton", lobby.MainButtonsPanel, shop.OpenShop, "Shop"));
        lang.ExitBtn = Caption(Btn("Exit", lobby.MainButtonsPanel, lobby.Exit, Lang.ExitEN));
        // The token button's caption is not handed to Lang, so it keeps its fixed text.
        Btn("Token", lobby.MainButtonsPanel, lobby.GetAndShowToken, "Token");

        // Unlike the panels above, the error window and the start bonus are built active.
        lobby.ErrorWindow = Go("ErrorWindow", canvas);
        Label("Text", lobby.ErrorWindow);
        Btn("CloseError", lobby.ErrorWindow, lobby.CloseErrorWindow, "OK");
        lobby.StartGameBonus = Go("StartGameBonus", canvas);
        Label("Text", lobby.StartGameBonus);
        Btn("CloseBonus", lobby.StartGameBonus, lobby.CloseStartGameBonus, "OK");

        DayAward award = Go("DayAward", canvas).AddComponent<DayAward>();
        award.SlotsGame = Go("SlotsGame", canvas);
        // The SlotsGame component is added inside the argument, before Btn runs, and the close
        // button is bound to that very component.
        Btn("CloseSlots", award.SlotsGame, award.SlotsGame.AddComponent<SlotsGame>().CloseSlotGame, "Close");
        award.GiveXPImagePrefab = Popup("GiveXP");
        award.GiveCoinsImagePrefab = Popup("GiveCoins");
        award.GiveCrystalsImagePrefab = Popup("GiveCrystals");
        award.GiveDayAward = Btn("GiveDayAward", canvas, award.OpenSlotGame);
        award.GiveDayAwardFinger = Go("DayAwardFinger", canvas);
        // The award and crystal buttons have empty captions. The free crystal button is held by
        // DayAward but calls the Shop's GetFreeCrystal.
        award.GiveFreeCrystal = Btn("GiveFreeCrystal", canvas, shop.GetFreeCrystal);
        award.GiveCrystalFinger = Go("CrystalFinger", canvas);

        shop.DirtyTricksPannel = Go("ShopPanel", canvas);
        lang.Shop = Label("Title", shop.DirtyTricksPannel, "Shop");
        // The handlers, the captions and the TypeAct value that names each button line up by
        // index, so the three must keep the same order. An index with no TypeAct member gives the
        // button a null name.
        UnityAction[] categories = { shop.OpenDirtyTricks, shop.OpenBadTricks, shop.OpenEvil, shop.OpenGood, shop.OpenVeryGood, shop.OpenBeautiful };
        string[] captions = { Lang.DirtyTriksEN, Lang.BeastlinessEN, Lang.AbominationEN, Lang.AmenitiesEN, Lang.UsefulnessEN, Lang.MiraclesEN };
        shop.AllButtons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            shop.AllButtons[i] = Btn(Enum.GetName((TypeAct)i), shop.DirtyTricksPannel, categories[i], captions[i]).gameObject;
            // The icon is added after Btn's label, so it becomes child 1 and the caption stays
            // child 0.
            Img("Icon", shop.AllButtons[i]);
        }
        shop.CaptionText = Label("Caption", shop.DirtyTricksPannel);
        shop.CaptionImage = Img("CaptionImage", shop.DirtyTricksPannel);
        // The grid object is stored in no field and only gets a GridLayoutGroup.
        Go("Grid", shop.DirtyTricksPannel).AddComponent<GridLayoutGroup>();
        shop.Description = Label("Description", shop.DirtyTricksPannel);
        shop.BuyButton = Btn("BuyButton", shop.DirtyTricksPannel, shop.BuySelectedItem, "Buy").gameObject;
        shop.CloseShopButton = Btn("CloseShopButton", shop.DirtyTricksPannel, shop.CloseShop, "Close").gameObject;
        // ShopPhys sits on the Shop's own object, while its text and button live in the shop
        // panel.
        ShopPhys phys = shop.gameObject.AddComponent<ShopPhys>();
        phys.FreeCrystalT = Label("FreeCrystalText", shop.DirtyTricksPannel);
        phys.FreeCrystalBtn = Btn("FreeCrystalBtn", shop.DirtyTricksPannel, shop.GetFreeCrystal, "Video");
        shop.ShopSlotPrefab = ShopSlotPrefab();

        shop.GetCurrencyPanel = Go("GetCurrencyPanel", canvas);
        shop.Buy1000CoinsB = Btn("Buy1000Coins", shop.GetCurrencyPanel, shop.Buy1000Coins, "1000");
        lang.For1 = Label("For1", shop.GetCurrencyPanel, " for 20 ");
        shop.Buy5000CoinsB = Btn("Buy5000Coins", shop.GetCurrencyPanel, shop.Buy5000Coins, "5000");
        lang.For2 = Label("For2", shop.GetCurrencyPanel, " for 100 ");
        // Lang receives the captions of the three crystal packs, which start with these English
        // texts. The Restore purchases caption is not handed to Lang.
        lang.Get100 = Caption(Btn("Buy100", shop.GetCurrencyPanel, store.Buy100, "for 4.99$. More crystals!"));
        lang.Get250 = Caption(Btn("Buy250", shop.GetCurrencyPanel, store.Buy250, "for 9.99$. Sale! 20% free"));
        lang.Get750 = Caption(Btn("Buy750", shop.GetCurrencyPanel, store.Buy750, "for 22.5$. Sale! 40% free"));
        Btn("Restore", shop.GetCurrencyPanel, store.RestorePurchases, "Restore purchases");
        lang.WatchVideo = Label("WatchVideo", shop.GetCurrencyPanel, Lang.FreeCrystalAwalEN);
        Btn("CloseGetCurrency", shop.GetCurrencyPanel, shop.CloseGetCurrency, "Close");

        VersionControl version = Go("VersionControl", canvas).AddComponent<VersionControl>();
        version.VersionPanel = Go("VersionPanel", canvas);
        Label("Text", version.VersionPanel);
        Btn("UpdateVersion", version.VersionPanel, version.UpdateVersion, "Update");
    }

    static GameObject ShopSlotPrefab()
    {
        GameObject go = Prefab("ShopSlot");
        ShopSlot slot = go.AddComponent<ShopSlot>();
        // The Button sits on the slot's root and calls this prefab's own ShopSlot. When the engine
        // copies the prefab, such listeners are pointed at the copy's ShopSlot.
        go.AddComponent<Button>().onClick.AddListener(slot.SelectItem);
        slot.Selected = Img("Selected", go);
        slot.IconIMG = Img("Icon", go);
        slot.NameT = Label("Name", go);
        slot.PriceT = Label("Price", go);
        // The order sets which index means coins (0) and which means crystals (1).
        slot.CurrencyImage = new[] { Img("CoinsIcon", go), Img("CrystalIcon", go) };
        // Four star images, Star1 to Star4, are stored in that order.
        slot.Stars = Enumerable.Range(1, 4).Select(i => Img("Star" + i, go)).ToArray();
        return go;
    }

    /// <summary>GameInfo with LoadSave and one component for each action of the catalog, src/Data/Actions.json.</summary>
    static GameObject GameInfoPrefab()
    {
        GameObject go = Prefab("GameInfo");
        GameInfo info = go.AddComponent<GameInfo>();
        go.AddComponent<LoadSave>();
        // The string enum converter lets enum fields in the catalog be written by member name as
        // well as by number.
        var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
        // The catalog is read from the Data folder beside the program, not from the working
        // directory. A missing or malformed file stops the lobby build with an exception.
        JsonElement catalog = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Actions.json"))).RootElement;
        // NextLevelXP must be a JSON array of integers on the catalog's root object.
        info.NextLevelXP = catalog.GetProperty("NextLevelXP").Deserialize<int[]>();
        // One popup and one effect prefab are built and shared by every action.
        GameObject sfxImage = Popup("ActionPopup");
        GameObject sfxEffect = Prefab("ActionEffect");
        sfxEffect.AddComponent<Image>();
        // AddComponent is called through reflection because each action's type is known only from
        // the catalog. GetMethod finds it by name, which needs GameObject to have just one method
        // of that name.
        MethodInfo addComponent = typeof(GameObject).GetMethod("AddComponent");
        foreach (JsonElement entry in catalog.GetProperty("Actions").EnumerateArray())
        {
            // Class must be a full type name in the assembly that defines Act, and the type must
            // derive from Act. Otherwise the lookup, the generic call or the cast throws.
            Type type = typeof(Act).Assembly.GetType(entry.GetProperty("Class").GetString());
            var act = (Act)addComponent.MakeGenericMethod(type).Invoke(go, null);
            foreach (JsonProperty p in entry.EnumerateObject())
            {
                // Each JSON property is matched by exact name to a public field that Act or its
                // bases declare. Keys with no such field are skipped, and fields declared only by
                // a subclass are never filled.
                FieldInfo field = typeof(Act).GetField(p.Name);
                if (field != null) field.SetValue(act, p.Value.Deserialize(field.FieldType, options));
            }
            // Icon and the two SFX prefabs are set after the JSON, so they replace anything the
            // catalog gave those fields.
            act.Icon = new Sprite();
            act.SFXImage = sfxImage;
            act.SFXPrefab = sfxEffect;
            // AllActions keeps the catalog's order.
            info.AllActions.Add(act);
        }
        return go;
    }

    static void Game()
    {
        GameObject canvas = Go("Canvas");
        Lang lang = Go("Lang", canvas).AddComponent<Lang>();
        // The feedback texts go to Lang, and the Feedback object itself has no component.
        GameObject feedback = Go("Feedback", canvas);
        lang.LikeGame = Label("LikeGame", feedback, "Like the game?");
        lang.BadGame = Label("BadGame", feedback, "Oh no! Tell us how we can make the game better");
        lang.LeaveFeedback = Label("LeaveFeedback", feedback, "Please leave feedback");

        // MultiplayerPanel is the parent of the power, players and chat parts, and DialogManager
        // also holds it as a field.
        GameObject panel = Go("MultiplayerPanel", canvas);
        DialogManager dialogs = Go("DialogManager", canvas).AddComponent<DialogManager>();
        dialogs.MultiplayerPanel = panel;
        dialogs.GiveXPImagePrefab = Popup("XPPopup");
        dialogs.GoodCarmaImagePrefab = Popup("GoodCarmaPopup");
        dialogs.BadCarmaImagePrefab = Popup("BadCarmaPopup");
        dialogs.GiveCoinsImagePrefab = Popup("CoinsPopup");
        dialogs.GivePowerImagePrefab = Popup("PowerPopup");

        PowerPanel power = Go("PowerPanel", panel).AddComponent<PowerPanel>();
        power.PowerIndicatorIMG = Img("PowerIndicator", power.gameObject);
        // The six category buttons share one row, 100 apart on x.
        power.DirtyTriksB = Btn("DirtyTriksB", power.gameObject, power.ChooseDirtyTriks, Lang.DirtyTriksEN, 0).gameObject;
        power.BadTriksB = Btn("BadTriksB", power.gameObject, power.ChooseBadTriks, Lang.BeastlinessEN, 100).gameObject;
        power.EvelB = Btn("EvelB", power.gameObject, power.ChooseEvilTriks, Lang.AbominationEN, 200).gameObject;
        power.GoodTricksB = Btn("GoodTricksB", power.gameObject, power.ChooseGoodTriks, Lang.AmenitiesEN, 300).gameObject;
        power.VeryGoodB = Btn("VeryGoodB", power.gameObject, power.ChooseVeryGoodTriks, Lang.UsefulnessEN, 400).gameObject;
        power.BeautifulB = Btn("BeautifulB", power.gameObject, power.ChooseBeautifulTriks, Lang.MiraclesEN, 500).gameObject;
        // ActionsPanel starts hidden.
        power.ActionsPanel = Go("ActionsPanel", power.gameObject, false);
        power.AbilityInstantiatePoint = Go("AbilityPoint", panel);
        // ActionEntry is a prefab whose Button calls the prefab's own UIAct. Copies made with
        // Instantiate get that listener remapped to their own UIAct.
        power.ActionPrefab = Prefab("ActionEntry");
        UIAct entry = power.ActionPrefab.AddComponent<UIAct>();
        power.ActionPrefab.AddComponent<Button>().onClick.AddListener(entry.UseAction);
        entry.Name = Label("Name", power.ActionPrefab);
        entry.IMG = Img("Icon", power.ActionPrefab);

        PlayersPanel players = Go("PlayersPanel", panel).AddComponent<PlayersPanel>();
        // The selection marker is a live scene object under the panel, not a prefab.
        players.SelectPlayerIMG = Go("SelectPlayerMarker", panel);
        players.PlayerPrefab = Prefab("PlayerEntry");
        UIPlayer player = players.PlayerPrefab.AddComponent<UIPlayer>();
        // The avatar is a RawImage rather than an Image.
        player.Avatar = Go("Avatar", players.PlayerPrefab).AddComponent<RawImage>();
        player.Name = Label("Name", players.PlayerPrefab);
        player.GoodCarma = Img("GoodCarma", players.PlayerPrefab);
        player.BadCarma = Img("BadCarma", players.PlayerPrefab);
        // Both buttons are children of the player prefab and are bound to its UIPlayer, so each
        // copied entry acts for its own player.
        Btn("SelectPlayer", players.PlayerPrefab, player.SelectPlayer, "Pick");
        Btn("PlayerChat", players.PlayerPrefab, player.OpenChat, "Chat");

        Chat chat = Go("Chat", panel).AddComponent<Chat>();
        // The chat's AudioSource sits on the same object as Chat.
        chat.IncomMessage = chat.gameObject.AddComponent<AudioSource>();
        chat.ChatPrefab = Popup("ChatLine");
        chat.SelectChatMSGPanel = Go("ChatTemplates", chat.gameObject);
        // ChatButton is put under the multiplayer panel, not under Chat, though Chat keeps a
        // reference to it.
        chat.ChatButton = Btn("ChatButton", panel, chat.ShowSelectChatMSG, "Chat").gameObject;
        chat.SelectChatMSGPrefab = Prefab("ChatTemplate");
        ChatMSG template = chat.SelectChatMSGPrefab.AddComponent<ChatMSG>();
        chat.SelectChatMSGPrefab.AddComponent<Button>().onClick.AddListener(template.SendTemplateMSG);
        template.TemplNameTxt = Label("Name", chat.SelectChatMSGPrefab);
        template.CustomMSGField = Go("Field", chat.SelectChatMSGPrefab).AddComponent<InputField>();
        // The lambda ignores the typed text and calls SendCustomMessage on the captured template.
        // When the prefab is copied, the engine clones the lambda's target and maps the captured
        // template to the copy's ChatMSG.
        template.CustomMSGField.onEndEdit.AddListener(text => template.SendCustomMessage());
        // The scene-wide chat field passes the finished text straight to
        // Chat.SendCustomChatMessage.
        Go("ChatField", panel).AddComponent<InputField>().onEndEdit.AddListener(chat.SendCustomChatMessage);

        // PhotonView and ClientServer must share one GameObject. ClientServer finds its view with
        // GetComponent, and the view looks for RPC methods only among the components of its own
        // object.
        GameObject network = Go("ClientServer", canvas);
        network.AddComponent<PhotonView>();
        network.AddComponent<ClientServer>();
        Go("BingoBall", canvas).AddComponent<BingoBallDisabler>();
    }
}
