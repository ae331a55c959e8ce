/*
 * Drives the lobby as a player would, through a GameRun. Tests built with boot: false call
 * Host.Boot themselves, so they can first change the environment, the update files or the sign-in
 * flag; the rest use the default. Each test clicks and waits through text commands and reads UI
 * text by object name. Many call run.Boot again to check that coins, actions, award times and
 * crystals come back after a restart. Static flags such as PlayGamesPlatform.RefuseSignIn and
 * UnityPurchasing.TestPurchasesPaid are set only inside the tests that need them.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static GameRun;

/// <summary>Jobs 1 to 12: the lobby, each run as a player runs it.</summary>
public class LobbyTests
{
    [Fact]
    public void Start_SignsIn_OpensBonusOnFirstStart_ThenLoadsTheSave()
    {
        using var run = new GameRun(boot: false);
        Host.Boot();
        // The 8 s wait covers sign-in; on a first start the bonus panel opens and coins read 0100.
        run.Do("wait 8");
        Assert.True(run.Printed("[sign-in] signed in"));
        Assert.Equal(Lang.StartGameBonusEN, Text("StartGameBonus"));
        Assert.Equal("0100", Text("Coins"));
        run.Do("click CloseBonus");
        Assert.False(Shown("StartGameBonus"));

        // State written into Info before run.Boot is what the reboot shows. The bonus stays shut,
        // and numbers are zero-padded: level to 3 digits, XP to 5, coins and crystals to 4. Carma
        // -300 keeps its sign and fills the bad-carma bar to 0.3. An owned action reads power 0
        // and an unowned one -1.
        Info.XP = 250; Info.Lvl = 2; Info.Currency[1] = 7; Info.Carma = -300;
        Own("Thief");
        run.Boot();
        Assert.False(Shown("StartGameBonus"));
        Assert.Equal(new[] { "002", "00250", "0100", "0007", "-300" }, new[] { "Lvl", "XP", "Coins", "Crystals", "Carma" }.Select(Text));
        Assert.Equal(0.3f, Get<Image>("BadCarmaBar").fillAmount, 3);
        Assert.Equal(0, Info.AllActions.Find(a => a.NameEN == "Thief").power);
        Assert.Equal(-1, Info.AllActions.Find(a => a.NameEN == "Buddy").power);
    }

    [Fact]
    public void RefusedSignIn_ShowsCriticalError_ClosingItQuits()
    {
        using var run = new GameRun(boot: false);
        Host.Boot();
        // The refusal flag is set after Host.Boot but before the 8 s wait, and the sign-in error
        // then keeps the main panel hidden.
        PlayGamesPlatform.RefuseSignIn = true;
        run.Do("wait 8");
        Assert.Equal(Lang.ErrorAuthEN, Text("ErrorWindow"));
        Assert.False(Shown("MainPanel"));
        run.Do("click CloseError");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RussianSystem_GivesRussianTexts()
    {
        using var run = new GameRun(boot: false);
        // LANG is set before Host.Boot and cleared in finally, so the Russian setting is undone
        // even when an assertion fails.
        Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        try
        {
            Host.Boot();
            run.Do("wait 8");
            Assert.Equal(Lang.StartGameBonusRU, Text("StartGameBonus"));
            Assert.Equal("Играть", Text("Play"));
            Assert.Equal(Lang.TakeRU, Text("GiveDayAward"));
            run.Do("click CloseBonus", "click ShopButton");
            Assert.Equal(Lang.DirtyTriksRU, Text("Caption"));
            Assert.Equal("Вор L0", Text("ShopSlot"));
        }
        finally { Environment.SetEnvironmentVariable("LANG", null); }
    }

    [Fact]
    public void OtherVersion_ShowsVersionPanel_WithTheFetchedStoreUrl()
    {
        using var run = new GameRun(boot: false);
        // The served version is 9.9, and the store link file ends in a newline that the opened
        // link no longer carries.
        run.Updates.Files["http://updates.example/Ver.txt"] = "9.9";
        run.Updates.Files["https://updates.example/url.txt"] = "market://details?id=new.build\n";
        Host.Boot();
        run.Do("wait 1");
        Assert.Equal(Lang.VersionOutdateEN, Text("VersionPanel"));
        run.Do("click UpdateVersion");
        Assert.Contains("[url] open market://details?id=new.build", run.Lines);
    }

    [Fact]
    public void DayAward_IsTakenOnce_ThenCountsDown()
    {
        using var run = new GameRun();
        // Taking the award raises the sum of XP, coins and crystals and starts a 23:59 countdown
        // with the button off; after a reboot the stored prize time and the countdown are
        // unchanged.
        Assert.Equal(Lang.TakeEN, Text("GiveDayAward"));
        int before = Info.XP + Info.Currency[0] + Info.Currency[1];
        run.Do("click GiveDayAward");
        Assert.True(Info.XP + Info.Currency[0] + Info.Currency[1] > before);
        Assert.Equal("23:59", Text("GiveDayAward"));
        Assert.False(Get<Button>("GiveDayAward").interactable);
        double taken = Info.GetLastPrizeTime;
        run.Boot();
        Assert.Equal(taken, Info.GetLastPrizeTime);
        Assert.Equal("23:59", Text("GiveDayAward"));
    }

    [Fact]
    public void FreeCrystal_AfterCountdown_PlaysVideo_AddsOneCrystal()
    {
        using var run = new GameRun();
        // A click during the countdown gives nothing. After 52 s the button offers Take, and that
        // click plus 1.5 s shows video 128, adds one crystal and restarts the countdown, which
        // then reads 00:58; the crystal is still there after a reboot.
        run.Do("click GiveFreeCrystal");
        Assert.Equal(0, Info.Currency[1]);
        run.Do("wait 52");
        Assert.Equal(Lang.TakeEN, Text("GiveFreeCrystal"));
        run.Do("click GiveFreeCrystal", "wait 1.5");
        Assert.True(run.Printed("[ads] showing video 128"));
        Assert.Equal("0001", Text("Crystals"));
        Assert.Equal("00:58", Text("GiveFreeCrystal"));
        Assert.True(Advertiser.Instance.ADSShown);
        run.Boot();
        Assert.Equal(1, Info.Currency[1]);
    }

    [Fact]
    public void SkippableVideo_IsCachedThenShown()
    {
        using var run = new GameRun();
        // The skippable video is cached first, and the coroutine is then started by hand on the
        // Advertiser; it shows video 2.
        Advertiser.Instance.CasheSkipableADS();
        Advertiser.Instance.StartCoroutine(Advertiser.Instance.ShowAdsSkipableAwait());
        Assert.True(run.Printed("[ads] showing video 2"));
        Assert.True(Advertiser.Instance.ADSShown);
    }

    [Fact]
    public void Shop_ListsCategory_BuysFirstLevel_AndSaves()
    {
        using var run = new GameRun();
        run.Do("click ShopButton");
        Assert.Equal(new[] { "Thief L0", "Gangster L0", "Blind L0", "Freeze L0" }, Enumerable.Range(1, 4).Select(i => Text("ShopSlot#" + i)));
        // Thief costs 50 (coins 100 to 50); its slot becomes L1 and the next level is priced 150.
        run.Do("click ShopSlot");
        Assert.Equal("Steals 5 coins from a player", Text("Description"));
        run.Do("click BuyButton");
        Assert.Equal("0050", Text("Coins"));
        Assert.Equal("Thief L1", Text("ShopSlot"));
        Assert.Equal("150", Get<ShopSlot>("ShopSlot").PriceT.text);
        // The Good purchase takes the last 50 coins, and the final assert shows it is Buddy. The
        // second Beautiful slot cannot be paid from 0, so the get-currency panel opens instead.
        run.Do("click Good", "click ShopSlot", "click BuyButton", "click Beautiful", "click ShopSlot#2", "click BuyButton");
        Assert.True(Shown("GetCurrencyPanel"));
        Assert.Equal(0, Info.Currency[0]);
        run.Do("click CloseShopButton");
        Assert.False(Shown("ShopPanel"));
        run.Boot();
        Assert.Equal(new[] { "Thief", "Buddy" }, Info.ByedActions.Select(a => a.NameEN));
    }

    [Fact]
    public void Exchange_TradesCrystalsForCoins_ButtonsOffBelowPrice()
    {
        using var run = new GameRun();
        // Starting from 120 crystals, 5000 coins cost 100 crystals (coins 100 to 5100, crystals
        // 20), which turns that button off. 1000 coins then cost the last 20 (6100 and 0), turning
        // that button off too, so a third click changes nothing.
        Info.Currency[1] = 120;
        Shop.Instance.OpenGetCurrency();
        run.Do("click Buy5000Coins");
        Assert.Equal(new[] { 5100, 20 }, Info.Currency);
        Assert.False(Get<Button>("Buy5000Coins").interactable);
        run.Do("click Buy1000Coins");
        Assert.Equal(new[] { 6100, 0 }, Info.Currency);
        Assert.False(Get<Button>("Buy1000Coins").interactable);
        run.Do("click Buy1000Coins");
        Assert.Equal(6100, Info.Currency[0]);
    }

    [Fact]
    public void CrystalPurchase_AnswersUnpaid_AndAPaidOneFailsTheReceiptCheck()
    {
        using var run = new GameRun();
        Shop.Instance.OpenGetCurrency();
        // Payment is declined by default, so Buy100 ends in OnPurchaseFailed for bg_100_cr, and
        // Restore reports not supported. Once TestPurchasesPaid is set, Buy750 is paid but its
        // receipt is refused, so the error window opens and crystals stay at 0.
        run.Do("click Buy100", "wait 0.1", "click Restore");
        Assert.True(run.Printed("OnPurchaseFailed: FAIL. Product: 'bg_100_cr'"));
        Assert.True(run.Printed("RestorePurchases FAIL. Not supported"));
        UnityPurchasing.TestPurchasesPaid = true;
        run.Do("click Buy750", "wait 0.1");
        Assert.Equal("Invalid verification! Contact US!", Text("ErrorWindow"));
        Assert.Equal(0, Info.Currency[1]);
    }

    [Fact]
    public void MainButtons_Play_Token_Exit()
    {
        using var run = new GameRun();
        // Token gives a DeveloperError auth-code error, and Play loads level 1 with ClientServer
        // shown; after a fresh Host.Boot and 8 s, Exit requests a quit.
        run.Do("click Token", "wait 0.1");
        Assert.StartsWith("Error authCode: DeveloperError", Text("ErrorWindow"));
        run.Do("click Play");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("ClientServer"));
        Host.Boot();
        run.Do("wait 8", "click Exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void XP_ReachingTheNextThreshold_RaisesTheLevel()
    {
        using var run = new GameRun();
        Info.XP = 50;
        // The seed is the first from 0 to 98 for which a System.Random started on it draws 0 from
        // Next(0, 3). With it, the day award brings XP from 50 to 100 and the level text reads
        // 001.
        Random.InitState(Enumerable.Range(0, 99).First(s => new System.Random(s).Next(0, 3) == 0));
        run.Do("click GiveDayAward");
        Assert.Equal("00100", Text("XP"));
        Assert.Equal("001", Text("Lvl"));
    }
}
