/*
 * Tests the game's rules by case group. Each test opens a GameRun in a using block so it is
 * disposed at the end, drives shop, level, daily-award, version, error, shield, power, player and
 * chat code directly or through run.Do commands, and asserts on fields, UI text and printed lines.
 * Random rolls are pinned by reseeding Unity's Random with SeedFor values before each check. The
 * Action helper returns the shared Act objects, so power set on one stays set for the rest of that
 * test.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameRun;

/// <summary>The rules, branches and error paths the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>
    /// Finds the Act in Info.AllActions by its English name; Find returns null on no match, so a
    /// renamed action fails the caller with a null reference instead of an assertion.
    /// </summary>
    static Act Action(string name) => Info.AllActions.Find(a => a.NameEN == name);

    [Fact]
    public void BuyItemItself_StartsAtLevelZeroAndSaves_ThenRaisesUpToThree()
    {
        using var run = new GameRun();
        Act thief = Action("Thief");
        // The first purchase adds the action at power 0 and writes it into the "BGG" PlayerPrefs
        // string. Five more purchases raise it only to 3, and it stays a single entry in
        // ByedActions.
        Info.BuyItemItself(thief);
        Assert.Equal(0, thief.power);
        Assert.Contains("\"Thief\"", PlayerPrefs.GetString("BGG"));
        for (int i = 0; i < 5; i++) Info.BuyItemItself(thief);
        Assert.Equal(3, thief.power);
        Assert.Single(Info.ByedActions);
    }

    [Fact]
    public void CheckNextLevel_CountsPendingXP()
    {
        using var run = new GameRun();
        // At level 2 with 550 XP the check is false, and adding 50 pending GivedXP makes it true,
        // so CheckNextLevel counts XP plus GivedXP.
        Info.Lvl = 2; Info.XP = 550;
        Assert.False(Info.CheckNextLevel());
        Info.GivedXP = 50;
        Assert.True(Info.CheckNextLevel());
    }

    [Fact]
    public void SelectItem_Buyable_TooLowALevel_OrAtTheTop()
    {
        using var run = new GameRun();
        Shop.Instance.OpenShop();
        // Thief is buyable and shows its description, while Gangster gets the need-more-level text
        // with 1 appended.
        Shop.Instance.SelectItem(Action("Thief"));
        Assert.True(Shop.Instance.BuyButton.activeSelf);
        Assert.Equal("Steals 5 coins from a player", Shop.Instance.Description.text);
        Shop.Instance.SelectItem(Action("Gangster"));
        Assert.False(Shop.Instance.BuyButton.activeSelf);
        Assert.Equal(Lang.NeedMoreLvlEN + 1, Shop.Instance.Description.text);
        // A Thief already at power 3 hides the buy button and shows the maximal-upgrade text.
        Action("Thief").power = 3;
        Shop.Instance.SelectItem(Action("Thief"));
        Assert.False(Shop.Instance.BuyButton.activeSelf);
        Assert.Equal(Lang.MaximalUpgradeEN, Shop.Instance.Description.text);
    }

    [Fact]
    public void CheckDayAward_OpensAfter24Hours_ElseCountsDownWithin23ToTheMinute()
    {
        using var run = new GameRun();
        // Sets the last prize time the given hours before LocalTime, which is in seconds (hence ×
        // 3600), reruns the check and returns the button text.
        string After(double hours)
        {
            Info.GetLastPrizeTime = DayAward.LocalTime() - hours * 3600;
            DayAward.Instance.CheckDayAward();
            return Text("GiveDayAward");
        }
        Assert.Equal(Lang.TakeEN, After(25));
        Assert.Equal(Lang.TakeEN, After(72));
        // The countdown reads one minute under the time left. With 1 hour left it starts with 00:,
        // with 1 minute left it shows 00:00, and just after a claim it shows 23:59. While it
        // counts, the button is not interactable.
        Assert.StartsWith("00:", After(23));
        Assert.Equal("00:00", After(24 - 1 / 60.0));
        Assert.False(Get<Button>("GiveDayAward").interactable);
        Assert.Equal("23:59", After(0));
    }

    [Fact]
    public void VersionCheck_SameVersionShowsNothing_OtherSchemeIsIgnored_UnreachableIsAnError()
    {
        using (var run = new GameRun(boot: false))
        {
            // A version file equal to Application.version, trailing newline included, shows
            // neither the version panel nor the error window.
            run.Updates.Files["http://updates.example/Ver.txt"] = Application.version + "\n";
            Host.Boot();
            run.Do("wait 1");
            Assert.False(Shown("VersionPanel") || Shown("ErrorWindow"));
            run.Updates.Files["http://updates.example/Ver.txt"] = "0.1";
            run.Updates.Files["https://updates.example/url.txt"] = "https://example.org/elsewhere";
            Host.Boot();
            run.Do("wait 1", "click UpdateVersion");
            Assert.True(run.Printed("Store URL ignored"));
            Assert.True(run.Printed("[url] open market://"));
        }
        using (var run = new GameRun(boot: false))
        {
            // Disposing run.Updates makes the version request fail, which shows the version error
            // text.
            run.Updates.Dispose();
            Host.Boot();
            run.Do("wait 1");
            Assert.Equal("Error get version info!", Text("ErrorWindow"));
        }
    }

    [Fact]
    public void ErrorWindow_NonCriticalClosesWithoutQuitting_ALaterOneResetsTheFlag()
    {
        using var run = new GameRun();
        // The later non-critical call resets the critical flag set by the first, so closing hides
        // the window without requesting a quit.
        Lobby.Instance.ShowErrorWindow("critical", true);
        Lobby.Instance.ShowErrorWindow("plain");
        run.Do("click CloseError");
        Assert.False(Engine.QuitRequested);
        Assert.False(Shown("ErrorWindow"));
    }

    [Fact]
    public void CheckShield_KnightFirst_ShieldOnlyWithoutAKnight()
    {
        using var run = new GameRun();
        run.Play("Bob");
        Act knight = Action("Knight"), shield = Action("Shield"), extortionist = Action("Extortionist");
        shield.power = 3;
        // With only the level-3 shield applied, the top-range roll blocks the extortionist and
        // returns the shield as defender. Once a level-0 knight is also applied, the same roll is
        // not blocked and the defender is null, so the knight's result is taken first.
        Info.ApplyAction(shield);
        Random.InitState(SeedFor(0.75, 1));
        Assert.True(extortionist.CheckShield(0, out Act defender));
        Assert.Same(shield, defender);
        knight.power = 0;
        Info.ApplyAction(knight);
        Random.InitState(SeedFor(0.75, 1));
        Assert.False(extortionist.CheckShield(0, out defender));
        Assert.Null(defender);
    }

    [Fact]
    public void ShieldResistance_ByTypeAndLevel()
    {
        using var run = new GameRun();
        Act knight = Action("Knight"), shield = Action("Shield");
        Act good = Action("Buddy"), bad = Action("Baron"), evil = Action("Curse"), dirty = Action("Thief");
        // Each helper sets the defender's level before checking; the shield helper also reseeds,
        // because its check depends on the roll.
        bool Knight(Act a, int level) { knight.power = level; return knight.CheckShieldResistance(a, 0); }
        bool Shield(Act a, int level, int seed) { shield.power = level; Random.InitState(seed); return shield.CheckShieldResistance(a, 0); }
        // A knight resists Buddy at level 0, and Baron and Curse only at level 3. Thief gets
        // through even at level 3.
        Assert.True(Knight(good, 0));
        Assert.Equal(new[] { false, true, false, true }, new[] { Knight(bad, 2), Knight(bad, 3), Knight(evil, 2), Knight(evil, 3) });
        Assert.False(Knight(dirty, 3));
        int low = SeedFor(0, 0.25), middle = SeedFor(0.25, 0.5), top = SeedFor(0.75, 1);
        // On a middle roll, level 1 fails against Baron but level 2 holds against Buddy. Level 3
        // holds against Baron on a low roll, level 0 holds against Buddy even on a top roll, and
        // Curse and Thief pass level 3 on a top roll.
        Assert.Equal(new[] { false, true, true }, new[] { Shield(bad, 1, middle), Shield(good, 2, middle), Shield(bad, 3, low) });
        Assert.True(Shield(good, 0, top));
        Assert.False(Shield(evil, 3, top) || Shield(dirty, 3, top));
    }

    [Fact]
    public void Affect_ALevelOutsideTheTablesDoesNothing_BaseActionsShowTheirEffect()
    {
        using var run = new GameRun();
        run.Play("Bob");
        PowerPanel.Instance.PowerNum = 0.5f;
        foreach (string name in new[] { "Baron", "Buddy", "Extortionist", "Gangster", "Mercy", "Sun", "Teacher", "Thief", "VampireXP" })
        {
            // Levels 4 and -1 fall outside every effect table, so no popup or effect appears and
            // power, XP and the first currency stay unchanged.
            Action(name).Affect(4, "2");
            Action(name).Affect(-1, "2");
        }
        run.Do("wait 0.1");
        Assert.DoesNotContain(Host.Scene(), x => x.go.name.EndsWith("Popup") || x.go.name == "ActionEffect");
        Assert.Equal((0.5f, 0, 0), (PowerPanel.Instance.PowerNum, Info.GivedXP, Info.GivedCurrency[0]));
        string[] plain = { "Curse", "Fast", "Freeze", "GiveMoney", "HackAttack" };
        // At level 1 each of these five actions spawns one ActionEffect and one ActionPopup, in
        // this order.
        foreach (string name in plain) Action(name).Affect(1, "2");
        Assert.Equal(5, Host.Scene().Count(x => x.go.name == "ActionEffect"));
        Assert.Equal(plain, Popups("ActionPopup"));
    }

    [Fact]
    public void ReducePower_TakesEachTiersThreshold_AndLocksHigherTiers()
    {
        using var run = new GameRun();
        run.Play();
        PowerPanel.Instance.PowerNum = 1;
        run.Do("wait 0.1");
        // From full power, Low leaves 0.78 and locks EvelB while BadTriksB stays usable. Medium
        // leaves 0.21 and locks DirtyTriksB. High reaches 0 after a short wait.
        PowerPanel.Instance.ReducePower(Power.Low);
        Assert.Equal(0.78f, PowerPanel.Instance.PowerNum, 3);
        Assert.False(Get<Button>("EvelB").interactable);
        Assert.True(Get<Button>("BadTriksB").interactable);
        PowerPanel.Instance.ReducePower(Power.Medium);
        Assert.Equal(0.21f, PowerPanel.Instance.PowerNum, 3);
        Assert.False(Get<Button>("DirtyTriksB").interactable);
        PowerPanel.Instance.ReducePower(Power.High);
        run.Do("wait 0.1");
        Assert.Equal(0f, PowerPanel.Instance.PowerNum);
    }

    [Fact]
    public void Players_OwnAndRepeatedEntriesAreSkipped_BadKarmaFills_RemovePlayerTakesBothLists()
    {
        using var run = new GameRun();
        run.Play("Bob");
        // Entries with ID 1 and the repeated ID 2 are skipped, so only Bob and Eve show. Eve's
        // karma of -250 fills her bad-karma bar to 0.25.
        PlayersPanel.Instance.AddPlayerToUI(new BingoPlayer { ID = "1", Name = "me" });
        PlayersPanel.Instance.AddPlayerToUI(new BingoPlayer { ID = "2", Name = "Bob again" });
        PlayersPanel.Instance.AddPlayerToUI(new BingoPlayer { ID = "7", Name = "Eve", Karma = -250 });
        Assert.Equal(new[] { "Bob", "Eve" }, PlayersPanel.Instance.AllUIPlayers.Select(p => p.Name.text));
        Assert.Equal(0.25f, PlayersPanel.Instance.AllUIPlayers[1].BadCarma.fillAmount);
        // Removing Bob clears him from both the UI list and AllPlayers, and Eve's entry is the
        // only PlayerEntry left.
        PlayersPanel.Instance.RemovePlayer(ClientServer.Instance.GetPlayerByID("2"));
        run.Do("wait 0.1");
        Assert.Equal(new[] { "Eve" }, PlayersPanel.Instance.AllUIPlayers.Select(p => p.Name.text));
        Assert.Empty(PlayersPanel.Instance.AllPlayers);
        Assert.Equal(new[] { "Eve" }, Popups("PlayerEntry"));
    }

    [Fact]
    public void Chat_EmptyTypedMessageSendsNothing_PrivateGoesToOne_ReceivedShowsTheSender()
    {
        using var run = new GameRun();
        run.Play("Bob");
        // Typing only a space into ChatField sends no ReceiveMessage RPC.
        run.Do("type ChatField ");
        Assert.False(run.Printed("ReceiveMessage"));
        // A private message goes as one RPC to player 2 alone and adds no local chat line. An
        // incoming one shows the sender's name, a colon and the padded text.
        Chat.Instance.SendPrivateCustomChatMessage(ClientServer.Instance.GetPlayerByID("2"), "psst");
        Assert.True(run.Printed("[photon] RPC ReceiveMessage(psst,  , 8) to player 2 (Bob)"));
        Assert.False(Shown("ChatLine"));
        run.Do("rpc 2 ReceiveMessage \"hey you\" \" \" 8");
        Assert.Equal("Bob:   hey you", Text("ChatLine"));
    }
}
