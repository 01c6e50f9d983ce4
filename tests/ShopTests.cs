/*
 * Exercises hints, coins, ads and in-app purchases through the UI. Tests click through the hint
 * panel, coin shop and settings. They then check coin counts and purchase flags in PlayerPrefs,
 * on-screen texts, and ad lines in Engine.printed. Text, On and Ads only read state. Purchases
 * here are granted after UnityPurchasing.PayNextPurchase. The store and country tests change
 * shared state, PurchaseManager.initFinish and the countries table, and set it back before they
 * end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Game
{
    const string Hint = "Canvas/Panel/TipsRoot/TipsPanel/", Shop = "Canvas/Panel/ShopRoot/CreateGoldPanel/";

    static string Text(string path)
    {
        // Drops the leading "Canvas/" (7 characters) before calling Find and returns the Text
        // component's string.
        return Find(path.Substring(7)).GetComponent<Text>().text;
    }

    static bool On(string path)
    {
        // The leading slash makes Unity search from the scene root; inactive or missing objects
        // give false.
        return GameObject.Find("/" + path) != null;
    }

    static int Ads(string line)
    {
        // Counts printed lines equal to the given line exactly.
        return Engine.printed.Count(p => p == line);
    }

    [Fact]
    public void AHintCostsFiveCoinsOnceAndPagesThroughTheLevel()
    {
        Play();
        // Starting with 12 coins, one hint costs 5, leaving 7.
        PlayerPrefs.SetInt("Counts", 12);
        Click("Canvas/Panel/TipsButton");
        Assert.Equal(7, PlayerPrefs.GetInt("Counts"));
        // A value of 6 marks the first hint as bought and lists it in SaveBuy.
        Assert.Equal(6, PlayerPrefs.GetInt("TipsG1T0"));
        Assert.Contains("TipsG1T0", SaveBuy.instance.GetBuys());
        Assert.Equal("Look around the room: something is hidden under the bed.", Text(Hint + "TipsText"));
        Assert.Equal("1/3", Text(Hint + "PageText"));
        Assert.Equal("X7", Text(Hint + "CountText"));
        // The first page has no Last button.
        Assert.False(On(Hint + "Last"));
        Assert.Equal(1, Ads("banner banner shows"));
        Click(Hint + "Next");
        Assert.Equal("2/3", Text(Hint + "PageText"));
        Assert.Equal("The clock shows the code of the drawer.", Text(Hint + "TipsText"));
        // Going back and forward to page 2 costs nothing, so the count stays at 7 − 5 = 2.
        Click(Hint + "Last");
        Click(Hint + "Next");
        Assert.Equal("2/3", Text(Hint + "PageText"));
        Assert.Equal(2, PlayerPrefs.GetInt("Counts"));
        // Too few coins for the third hint: the panel closes and the coin shop opens.
        Click(Hint + "Next");
        Engine.Wait(1);
        Assert.Equal("2/3", Text(Hint + "PageText"));
        // With 2 coins the third hint is not bought and the page stays at 2/3.
        Assert.Equal(0, PlayerPrefs.GetInt("TipsG1T2"));
        Assert.False(On("Canvas/Panel/TipsRoot"));
        Assert.True(On(Shop + "Video"));
        Assert.Equal(1, Ads("banner hides"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ABoughtLevelsHintsAreFreeAndEveryFourthCloseShowsAnInterstitial()
    {
        // Level 1's hints are bought before play starts.
        PlayerPrefs.SetInt("TipsG1", 6);
        Play();
        // Starting play already printed one interstitial.
        Assert.Equal(1, Ads("ad video Finished"));
        for (int i = 1; i <= 4; i++)
        {
            Click("Canvas/Panel/TipsButton");
            Assert.Equal(i, Ads("banner banner shows"));
            if (i == 1)
            {
                Click(Hint + "Next");
                Click(Hint + "Next");
                Assert.Equal("3/3", Text(Hint + "PageText"));
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                // LC_ALL is switched only around the Last click, and page 2 comes back in
                // Japanese.
                Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
                Click(Hint + "Last");
                Environment.SetEnvironmentVariable("LC_ALL", lang);
                Assert.Equal("時計が引き出しの暗証番号を示しています。", Text(Hint + "TipsText"));
                Click(Hint + "Next");
                Assert.False(On(Hint + "Next"));
            }
            Click(Hint + "Close");
            Engine.Wait(0.5f);
            Assert.False(On("Canvas/Panel/TipsRoot"));
            Assert.Equal(i, Ads("banner hides"));
            // Closes 1 to 3 keep one interstitial; the fourth close adds a second.
            Assert.Equal(i < 4 ? 1 : 2, Ads("ad video Finished"));
        }
        // Coins stay at 0 because the bought hints are free.
        Assert.Equal(0, PlayerPrefs.GetInt("Counts"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void VideosEarnThreeCoinsInTheShopTheSettingsAndTheTimedButton()
    {
        Play();
        Click("Canvas/Panel/TipsButton");
        Assert.Equal(Language.GetEachTipsText(), Text(Shop + "Explain/Text"));
        // The shop shows 3 as the reward per video.
        Assert.Equal("3", Text(Shop + "Getting/Count"));
        Click(Shop + "Video");
        // One shop video gives 3 coins, shown in both count labels.
        Assert.Equal(3, PlayerPrefs.GetInt("Counts"));
        Assert.Equal("X3", Text(Shop + "CountText"));
        Assert.Equal("X3", Text("Canvas/Panel/CountText"));
        Click(Shop + "Panel/Close");
        Engine.Wait(0.6f);
        Assert.False(Find("Panel/ShopRoot").activeSelf);
        // The settings button is live and its video adds 3 more, giving 6.
        Assert.True(Find("Panel/Options/Mask/Things/WatchAD").GetComponent<Button>().interactable);
        Click("Canvas/Panel/Options/Mask/Things/WatchAD");
        Assert.Equal("X6", Text("Canvas/Panel/CountText"));
        GameObject video = Find("Panel/VideoButton/WatchVideo");
        // The timed button appears between 57 and 59 s, hides again within 60 s and is back 60 s
        // later.
        Engine.Wait(57);
        Assert.False(video.activeSelf);
        Engine.Wait(2);
        Assert.True(video.activeSelf);
        Engine.Wait(60);
        Assert.False(video.activeSelf);
        Engine.Wait(60);
        // Its video brings the count to 9, and three rewarded videos have finished: shop, settings
        // and timed button.
        Click("Canvas/Panel/VideoButton/WatchVideo");
        Engine.Wait(0.5f);
        Assert.False(video.activeSelf);
        Assert.Equal(9, PlayerPrefs.GetInt("Counts"));
        Assert.Equal(3, Ads("ad rewardedVideo Finished"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void InChinaNoNetworkOfTheOrderIsReadySoNoAdIsShown()
    {
        // Adds a line mapping the local address to China; the original table is written back in
        // finally.
        string file = Path.Combine(AppContext.BaseDirectory, "data", "countries.txt"), table = File.ReadAllText(file);
        File.AppendAllText(file, "127.0.0.1 China CN\n");
        try
        {
            Play();
            // Waits until the reward video is reported not ready.
            Until(() => !ADManager.Instance.IsRewardVideoReady);
        }
        finally
        {
            File.WriteAllText(file, table);
        }
        Assert.False(ADManager.Instance.IsInterstitialReady || ADManager.Instance.IsBannerReady);
        Click("Canvas/Panel/TipsButton");
        // The shop explains that no ad is ready, and its Video button opens the no-video panel
        // instead.
        Assert.Equal(Language.ADNotReady(), Text(Shop + "Explain/Text"));
        Click(Shop + "Video");
        Assert.True(On("Canvas/Panel/noVideoRoot/noVideoPanel"));
        Click("Canvas/Panel/noVideoRoot/noVideoPanel/Panel/close");
        // Four seconds after closing, the no-video root is inactive.
        Engine.Wait(4);
        Assert.False(Find("Panel/noVideoRoot").activeSelf);
        // The settings, hidden after 3 idle seconds, show again with the watch-ad button off.
        Click("Canvas/Panel/Options");
        Assert.False(Find("Panel/Options/Mask/Things/WatchAD").GetComponent<Button>().interactable);
        // A minute on, the timed video button is still hidden and no coins or banners were given.
        Engine.Wait(60);
        Assert.False(Find("Panel/VideoButton/WatchVideo").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Counts"));
        Assert.Equal(0, Ads("banner banner shows"));
        Assert.Empty(Engine.errors);
        // Elsewhere (127.0.0.1 is in no country now) the default order stays, with Unity Ads ready.
        Restart();
        // Sleeps real time between ticks, 50 × 10 ms, so background work can finish before the
        // readiness check.
        for (int i = 0; i < 50; i++)
        {
            System.Threading.Thread.Sleep(10);
            Engine.Tick();
        }
        Assert.True(ADManager.Instance.IsRewardVideoReady);
    }

    [Fact]
    public void BoughtAdRemovalEndsInterstitialsAndBannersAndHidesTheAdButtons()
    {
        Menu();
        Assert.True(On("Canvas/Panel/SomeThings/ADS") && On("Canvas/Panel/SomeThings/ReBuy"));
        // Clicking ADS without a payment leaves "ADS" at 0.
        Click("Canvas/Panel/SM/ADS");
        Assert.Equal(0, PlayerPrefs.GetInt("ADS"));
        // Bought hints let TipsButton open the hint panel without coins.
        PlayerPrefs.SetInt("TipsG1", 6);
        Click("Canvas/Panel/SM/Play");
        Engine.Wait(0.5f);
        Assert.Equal(1, Ads("ad video Finished"));
        // The paid removal sets "ADS" to 6 and removes the drawer's ADS button.
        UnityPurchasing.PayNextPurchase();
        Click("Canvas/Panel/Options/Mask/Things/ADS");
        Assert.Equal(6, PlayerPrefs.GetInt("ADS"));
        Assert.False(On("Canvas/Panel/Options/Mask/Things/ADS"));
        Click("Canvas/Panel/TipsButton");
        Assert.True(On(Hint + "PageText"));
        // The menu is built anew: its ADS button stays hidden, ReBuy shows while the store is up.
        Click("Canvas/Panel/Options/Mask/Things/Menu");
        Engine.Wait(0.2f);
        Assert.False(On("Canvas/Panel/SomeThings/ADS"));
        Assert.True(On("Canvas/Panel/SomeThings/ReBuy"));
        Click("Canvas/Panel/SM/Play");
        Engine.Wait(0.5f);
        // Only the interstitial from the first play matches, so no banner or interstitial followed
        // the removal.
        Assert.Equal(1, Engine.printed.Count(p => p.StartsWith("ad ") || p.EndsWith("shows")));
        Assert.Empty(Engine.errors);
        // After Engine.Reset the saved flag still hides the menu's ADS button.
        Engine.Reset();
        Menu();
        Assert.False(On("Canvas/Panel/SomeThings/ADS"));
    }

    [Fact]
    public void OnlyPaidPurchasesOfConfiguredProductsGrantAndClearDataKeepsThem()
    {
        Menu();
        // Unpaid, BuyAllTips grants nothing and stops the spinner.
        DoRotate.ShowRotate();
        PurchaseProcess.BuyAllTips();
        Assert.False(On("Canvas/Panel/Rotating"));
        // One level's hints are no product the store was configured with: refused though paid; the payment goes to the level.
        UnityPurchasing.PayNextPurchase();
        PurchaseProcess.BuyLevelTips(1);
        Click("Canvas/Panel/SM/Levels");
        Click("Canvas/Panel/LC/L2/Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("TipsG1"));
        Assert.Equal(6, PlayerPrefs.GetInt("LevelOpen2"));
        // The first BuyGolds is unpaid and grants nothing. The paid golds give 20 coins, all tips
        // sets "TipsG6", and the ad purchase follows.
        PurchaseProcess.BuyGolds();
        UnityPurchasing.PayNextPurchase();
        PurchaseProcess.BuyGolds();
        UnityPurchasing.PayNextPurchase();
        PurchaseProcess.BuyAllTips();
        UnityPurchasing.PayNextPurchase();
        PurchaseProcess.BuyAD();
        Assert.Equal(20, PlayerPrefs.GetInt("Counts"));
        Assert.Equal(6, PlayerPrefs.GetInt("TipsG6"));
        // No purchase reaches a store that is not initialized; restoring stops the spinner; no ReBuy.
        PurchaseManager.initFinish = false;
        UnityPurchasing.PayNextPurchase();
        PurchaseProcess.BuyGolds();
        DoRotate.ShowRotate();
        PurchaseProcess.RestoreProducts();
        bool spinning = On("Canvas/Panel/Rotating");
        Menu();
        bool reBuy = On("Canvas/Panel/SomeThings/ReBuy");
        int unpaid = PlayerPrefs.GetInt("Counts");
        // Once initFinish is true, BuyGolds goes through using the earlier payment, taking coins
        // from 20 to 40.
        PurchaseManager.initFinish = true;
        PurchaseProcess.BuyGolds();
        Assert.False(spinning || reBuy);
        Assert.Equal(20, unpaid);
        Assert.Equal(40, PlayerPrefs.GetInt("Counts"));
        // Clearing twice resets "W1Clean" each time but keeps coins, tips, ad removal and the
        // opened level; with both at 6 the & yields 6.
        for (int i = 0; i < 2; i++)
        {
            PlayerPrefs.SetInt("W1Clean", 6);
            Click("Canvas/Panel/SomeThings/ClearData");
            Click("Canvas/Panel/ClearDataPanel(Clone)/Yes");
            Assert.Equal(0, PlayerPrefs.GetInt("W1Clean"));
            Assert.Equal(40, PlayerPrefs.GetInt("Counts"));
            Assert.Equal(6, PlayerPrefs.GetInt("TipsG1"));
            Assert.Equal(6, PlayerPrefs.GetInt("ADS") & PlayerPrefs.GetInt("LevelOpen2"));
            Menu();
        }
        Assert.Empty(Engine.errors);
    }
}
