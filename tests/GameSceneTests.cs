/*
 * Runs the game scene the way a player would. Each test opens a GameRun and starts play with the
 * named other players. It then drives the scene through text commands such as wait, click, rpc,
 * type, send, leave and drop. Finally it checks the UI singletons, the printed log and the Info
 * state. The statically imported helpers read objects by name, and in every test that uses Own it
 * is called before Play. Each run is disposed at the end of its test through using var.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameRun;

/// <summary>Jobs 13 to 22: the game scene, each run as a player runs it.</summary>
public class GameSceneTests
{
    /// <summary>
    /// Names of every UIAct under the actions panel, inactive ones included through the true
    /// argument, so an entry that has hidden itself is still counted.
    /// </summary>
    static string[] Entries() => PowerPanel.Instance.ActionsPanel.GetComponentsInChildren<UIAct>(true).Select(u => u.Name.text).ToArray();

    /// <summary>Power is set as if it had grown, then the category and its first action are clicked.</summary>
    static void Use(GameRun run, string category, float power = 1f)
    {
        // Power is written straight into PowerNum instead of waiting for the meter to grow, and
        // the 0.1 s wait comes before the two clicks.
        PowerPanel.Instance.PowerNum = power;
        run.Do("wait 0.1", "click " + category, "click ActionEntry");
    }

    [Fact]
    public void Room_ListsPlayersWhoJoin_AndRemovesThoseWhoLeave()
    {
        using var run = new GameRun();
        // The local player is player 1 and Bob is player 2, which is why "leave 2" removes Bob and
        // leaves Ann as the only entry, in both the UI list and the AllPlayers data.
        run.Play("Bob", "Ann");
        Assert.True(run.Printed("Joined room as 1"));
        Assert.Equal(new[] { "Bob", "Ann" }, PlayersPanel.Instance.AllUIPlayers.Select(p => p.Name.text));
        // A new entry's good-carma bar reads 0.1, compared to three decimal places.
        Assert.Equal(0.1f, Get<UIPlayer>("PlayerEntry").GoodCarma.fillAmount, 3);
        run.Do("leave 2");
        Assert.Equal("Ann", Text("PlayerEntry"));
        Assert.Equal(new[] { "Ann" }, PlayersPanel.Instance.AllPlayers.Select(p => p.Name));
    }

    [Fact]
    public void PowerMeter_WithElexir_GrowsAndOpensTheTiers()
    {
        using var run = new GameRun();
        // With only Elexir owned, the tiers open by time alone: waits of 8, 11 and 13 s add up to
        // 8, 19 and 32 s, when the first, second and third pair of buttons turn on, and by 32 s
        // the indicator is full.
        Own("Elexir");
        run.Play();
        Assert.False(Get<Button>("DirtyTriksB").interactable);
        run.Do("wait 8");
        Assert.True(Get<Button>("DirtyTriksB").interactable && Get<Button>("GoodTricksB").interactable);
        Assert.False(Get<Button>("BadTriksB").interactable);
        run.Do("wait 11");
        Assert.True(Get<Button>("BadTriksB").interactable && Get<Button>("VeryGoodB").interactable);
        Assert.False(Get<Button>("EvelB").interactable);
        run.Do("wait 13");
        Assert.True(Get<Button>("EvelB").interactable && Get<Button>("BeautifulB").interactable);
        Assert.Equal(1f, PowerPanel.Instance.PowerIndicatorIMG.fillAmount);
    }

    [Fact]
    public void ActionPanel_ListsTheCategorysActions_OrAnEmptyEntryThatHides()
    {
        using var run = new GameRun();
        Own("Thief", "Blind");
        run.Play();
        // BadTriksB has no owned action, so its panel shows a single Empty entry and is hidden 1.6
        // s later; reopening on DirtyTriksB lists Thief then Blind.
        PowerPanel.Instance.PowerNum = 1;
        run.Do("wait 0.1", "click BadTriksB");
        Assert.Equal(new[] { "Empty" }, Entries());
        run.Do("wait 1.6");
        Assert.False(Shown("ActionsPanel"));
        run.Do("click DirtyTriksB");
        Assert.Equal(new[] { "Thief", "Blind" }, Entries());
    }

    [Fact]
    public void TargetedAction_MarkerStepsUntilAPlayerIsPicked_ThenGoesToThatPlayer()
    {
        using var run = new GameRun();
        Own("Thief");
        run.Play("Bob", "Ann");
        // Ann's entry is moved to y = -40 so the marker's two stops can be told apart by height.
        PlayersPanel.Instance.AllUIPlayers[1].transform.localPosition = new Vector3(0, -40, 0);
        Use(run, "DirtyTriksB", 0.5f);
        Transform marker = PlayersPanel.Instance.SelectPlayerIMG.transform;
        // The marker steps every 0.5 s and wraps: first to Ann at -40, then back to the first
        // entry at 0.
        run.Do("wait 0.5");
        Assert.Equal(-40f, marker.position.y);
        run.Do("wait 0.5");
        Assert.Equal(0f, marker.position.y);
        // The second entry is Ann, player 3. From power 0.5 the action leaves 0.28, so it cost
        // 0.22, and it pays 5 coins (100 to 105), 5 XP given and -5 carma given.
        run.Do("click SelectPlayer#2");
        Assert.True(run.Printed("[photon] RPC ReceiveAction(Thief, 0) to player 3 (Ann)"));
        Assert.False(marker.gameObject.activeSelf);
        Assert.Equal(0.28f, PowerPanel.Instance.PowerNum, 3);
        Assert.Equal(new[] { "+5" }, Popups("CoinsPopup"));
        Assert.Equal((105, 5, -5), (Info.Currency[0], Info.GivedXP, Info.GivedCarma));
    }

    [Fact]
    public void SelfFiredAction_GoesToEveryOtherPlayer_WithPrizesForEachListedOne()
    {
        using var run = new GameRun();
        Own("Sun");
        run.Play("Bob", "Ann");
        // Sun is sent once to Others, yet a popup shows for each of the two listed players and 40
        // XP is given in all; the full power of 1 is spent, leaving 0.
        Use(run, "BeautifulB");
        Assert.True(run.Printed("[photon] RPC ReceiveAction(Sun, 0) to Others"));
        Assert.Equal(new[] { "Sun", "Sun" }, Popups("ActionPopup"));
        Assert.Equal((40, 0f), (Info.GivedXP, PowerPanel.Instance.PowerNum));
    }

    [Fact]
    public void Shield_IsAppliedToTheUser_ShownAtTheSpawnPoint_AndPaid()
    {
        using var run = new GameRun();
        Own("Knight");
        run.Play("Bob");
        // Knight lands in Info.ApplyActions for the user, and from power 1 it leaves 0.43, so it
        // cost 0.57.
        Use(run, "VeryGoodB");
        Assert.Equal(new[] { "Knight" }, Info.ApplyActions.Select(a => a.NameEN));
        Assert.Equal(new[] { "Knight" }, Popups("ActionPopup"));
        Assert.Equal(0.43f, PowerPanel.Instance.PowerNum, 3);
    }

    [Fact]
    public void ReceivedAction_TakesItsEffect_UnlessAnAppliedShieldOrKnightAtTheTopBlocksIt()
    {
        using var run = new GameRun();
        run.Play("Bob");
        // Player 2 sends Thief with value 1, and the local player loses 10 coins, recorded in
        // GivedCurrency[0].
        run.Do("rpc 2 ReceiveAction Thief 1");
        Assert.Equal(-10, Info.GivedCurrency[0]);
        Assert.Equal(new[] { "Thief" }, Popups("ActionPopup"));
        // Shield and Knight are tried in turn, each given power 3 and applied before an
        // Extortionist arrives; a block shows as PowerNum staying at 0.5 and the blocker's name
        // among the popups.
        foreach (string name in new[] { "Shield", "Knight" })
        {
            Act shield = Info.AllActions.Find(a => a.NameEN == name);
            shield.power = 3;
            Info.ApplyAction(shield);
            PowerPanel.Instance.PowerNum = 0.5f;
            // Random is re-seeded before each received action, so any random draw made while
            // blocking repeats the same way on every run.
            Random.InitState(SeedFor(0.25, 0.75));
            run.Do("rpc 2 ReceiveAction Extortionist 1");
            Assert.Equal(0.5f, PowerPanel.Instance.PowerNum);
            Assert.Contains(name, Popups("ActionPopup"));
        }
    }

    [Fact]
    public void Chat_TemplateOrTypedMessage_GoesToEveryone_OrIsAddressedFromAPlayersEntry()
    {
        using var run = new GameRun();
        run.Play("Bob");
        // The template texts are read after a 0.1 s wait and must match Lang.TemplateChatMSGEN in
        // order.
        run.Do("click ChatButton", "wait 0.1");
        Assert.Equal(Lang.TemplateChatMSGEN, Chat.Instance.SelectChatMSGPanel.GetComponentsInChildren<ChatMSG>().Select(m => m.TemplNameTxt.text));
        run.Do("click ChatTemplate");
        // A template sent to everyone goes out with empty text arguments and 0; the local line is
        // the name, a colon and three spaces, and the incoming-message sound starts.
        Assert.True(run.Printed("[photon] RPC ReceiveMessage(,  , 0) to All"));
        Assert.Equal(new[] { Info.Name + ":   Hello!" }, Popups("ChatLine"));
        Assert.True(Chat.Instance.IncomMessage.isPlaying);
        // A typed message uses the same three-space format; 4.5 s later every chat line is gone
        // and the template panel is hidden.
        run.Do("type ChatField hi there");
        Assert.Equal(Info.Name + ":   hi there", Popups("ChatLine").Last());
        run.Do("wait 4.5");
        Assert.Empty(Popups("ChatLine"));
        Assert.False(Shown("ChatTemplates"));
        // Opened from a player's entry, the fourth template is addressed: the line is the name, a
        // colon and one space, then that player's name and the text.
        run.Do("click PlayerChat", "wait 0.1", "click ChatTemplate#4");
        Assert.Equal(new[] { Info.Name + ": Bob OK" }, Popups("ChatLine"));
    }

    [Fact]
    public void BingoBall_IsHiddenWhenItsAnimationEnds()
    {
        using var run = new GameRun();
        run.Play();
        // Sending DisableBingoBall to the ball object is enough to hide it.
        run.Do("send BingoBall DisableBingoBall");
        Assert.False(Shown("BingoBall"));
    }

    [Fact]
    public void LostConnection_ReturnsToTheLobby_WhichShowsTheError()
    {
        using var run = new GameRun();
        run.Play("Bob");
        // Half a second after the drop, level 0 is loaded, the lobby shows the lost-connection
        // text over the main panel, and Info.ErrorString is empty again.
        run.Do("drop", "wait 0.5");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal("Connection to the server lost!", Text("ErrorWindow"));
        Assert.True(Shown("MainPanel"));
        Assert.Equal(string.Empty, Info.ErrorString);
    }
}
