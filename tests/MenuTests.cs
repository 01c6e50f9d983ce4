/*
 * Tests of the menu scene and of the UIDO buttons used by the menu and the views: Play into level
 * 1, the level list with its store purchases, the R and A to F keys, clearing data, rating for
 * coins, the more-games list and the view actions. Store results go through UnityPurchasing, and
 * server answers come from the local web server, so tests wait with Until where the game asks the
 * server. Engine.printed records opened URLs, sounds and Quit for the assertions.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void PlayStartsLevelOneInTheGameScene()
    {
        Play();
        // Play leaves the menu, build index 0, for the game scene at index 1 with the W1D view
        // showing.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find("Panel/Mains/W1D").activeInHierarchy);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LockedLevelAsksTheStoreAnOpenOnePlaysAndCloseGoesBack()
    {
        Menu();
        Click("Canvas/Panel/SM/Levels");
        Assert.False(Find("Panel/SM").activeSelf);
        // L3 is locked, so a tap shows UnLockText, which Close hides again.
        Click("Canvas/Panel/LC/L3");
        Click("Canvas/Panel/UnLockText/Close");
        Assert.False(Find("Panel/UnLockText").activeSelf);
        // A Buy without a paid purchase leaves LevelOpen3 at 0; after PayNextPurchase the Buy
        // button hides and the menu stays loaded.
        Click("Canvas/Panel/LC/L3/Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelOpen3"));
        UnityPurchasing.PayNextPurchase();
        Click("Canvas/Panel/LC/L3/Buy");
        Assert.False(Find("Panel/LC/L3/Buy").activeSelf);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Close leaves the level list for the start menu and, after the wait, LC and the black
        // backdrop are hidden.
        Click("Canvas/Panel/Close");
        Engine.Wait(0.5f);
        Assert.True(Find("Panel/SM").activeSelf);
        Assert.False(Find("Panel/LC").activeSelf);
        Assert.False(Find("Panel/BlackBG").activeSelf);

        // A level bought opens at once on the menu that is showing.
        Click("Canvas/Panel/SM/Levels");
        Click("Canvas/Panel/LC/L2");
        Assert.True(Find("Panel/UnLockText").activeSelf);
        UnityPurchasing.PayNextPurchase();
        Click("Canvas/Panel/UnLockText/Buy");
        Assert.False(Find("Panel/UnLockText").activeSelf);
        Assert.False(Find("Panel/LC/L2/Buy").activeSelf);
        // A bitwise AND of 6 needs both keys to carry 6's bits: 6 & 6 is 6 while 0 & 6 is 0, so
        // one assertion covers both bought levels.
        Assert.Equal(6, PlayerPrefs.GetInt("LevelOpen2") & PlayerPrefs.GetInt("LevelOpen3"));
        // The bought L2 now plays: GameStart.level becomes 2 and Y2 is the main view.
        Click("Canvas/Panel/LC/L2");
        Engine.Wait(0.5f);
        Assert.Equal(2, GameStart.level);
        Assert.True(Find("Panel/Mains/Y2").activeInHierarchy);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void KeyRClearsPrefsAndStepsKeysAToFStartTheLevels()
    {
        Play();
        Steps.AddStep("Door");
        Menu();
        // R clears saved progress and steps on the menu after one frame.
        Engine.Key(KeyCode.R);
        Engine.Tick();
        Assert.Equal("", PlayerPrefs.GetString("Y1"));
        Assert.False(Steps.CheckStep("Door"));
        string[] views = { "W1D", "Y2", "Y3", "Y4", "Y5", "Y6" };
        // Past 3 s of play each level's settings slide away at once; let that end before leaving the level.
        Engine.Wait(3);
        for (int i = 0; i < 6; i++)
        {
            Menu();
            // KeyCode.A + i walks from A to F, and each key must start level i + 1 with its view
            // from views.
            Engine.Key(KeyCode.A + i);
            Engine.Wait(0.7f);
            Assert.Equal(i + 1, GameStart.level);
            Assert.True(Find("Panel/Mains/" + views[i]).activeInHierarchy);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ClearDataKeepsCoinsAndPurchasesAndThePanelsOpenAndClose()
    {
        Play();
        Steps.AddStep("Door");
        PlayerPrefs.SetInt("Counts", 7);
        Menu();
        // Rate may change the coin count, so coins is read after it and must then survive
        // ClearData.
        Click("Canvas/Panel/SomeThings/Rate");
        int coins = PlayerPrefs.GetInt("Counts");
        Click("Canvas/Panel/SomeThings/ClearData");
        // The wait lets the ClearDataPanel scale up to one before Yes is clicked.
        Engine.Wait(0.3f);
        Assert.Equal(Vector3.one, Find("Panel/ClearDataPanel(Clone)").transform.localScale);
        Click("Canvas/Panel/ClearDataPanel(Clone)/Yes");
        Assert.Equal(coins, PlayerPrefs.GetInt("Counts"));
        Assert.Equal(6, PlayerPrefs.GetInt("HavePJ"));
        Assert.Equal("", PlayerPrefs.GetString("Y1"));
        Assert.False(Steps.CheckStep("Door"));
        // A second clear on a fresh menu must keep HavePJ too; after No, the panel is gone a frame
        // later.
        Engine.Reset();
        Menu();
        Click("Canvas/Panel/SomeThings/ClearData");
        Click("Canvas/Panel/ClearDataPanel(Clone)/Yes");
        Assert.Equal(6, PlayerPrefs.GetInt("HavePJ"));
        Click("Canvas/Panel/ClearDataPanel(Clone)/No");
        Click("Canvas/Panel/SomeThings/About");
        Click("Canvas/Panel/SomeThings/Share");
        Engine.Tick();
        Assert.Null(Find("Panel/ClearDataPanel(Clone)"));
        Click("Canvas/Panel/AboutMe(Clone)/Close");
        Click("Canvas/Panel/SharePanel(Clone)/Close");
        Engine.Tick();
        Assert.Null(Find("Panel/AboutMe(Clone)"));
        Assert.Null(Find("Panel/SharePanel(Clone)"));
        Click("Canvas/Panel/SomeThings/More");
        // More opens the moreGameAddress link, and Exit must be the last thing printed, as Quit.
        Click("Canvas/Panel/SomeThings/Exit");
        Assert.Contains("OpenURL " + UIDO.moreGameAddress, Engine.printed);
        Assert.Equal("Quit", Engine.printed[^1]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RatingGivesFiveCoinsOnceWhileTheServersSwitchIsOn()
    {
        // The switch is reset first so that Until waits for the server's answer to turn it on.
        PJSwitch.switchOpen = false;
        Menu();
        Until(() => PJSwitch.switchOpen);
        // Two rates open the rating link twice but give coins once: 5 coins, shown as X5, with
        // HavePJ added to SaveBuy.
        Click("Canvas/Panel/SomeThings/Rate");
        Click("Canvas/Panel/SomeThings/Rate");
        Assert.Equal(5, PlayerPrefs.GetInt("Counts"));
        Assert.Equal("X5", Find("Panel/CountText").GetComponent<Text>().text);
        Assert.Equal(2, Engine.printed.FindAll(l => l == "OpenURL " + UIDO.pjAddress).Count);
        Assert.Contains("HavePJ", PlayerPrefs.GetString("SaveBuy"));

        // Another game id, whose switch the server has off: the address opens, no coins.
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        // The menu's scene loader is wrapped so that the PJSwitch gets switchID 102 right after
        // the menu scene is built.
        System.Action menu = Engine.scenes[0];
        Engine.scenes[0] = () => { menu(); GameObject.Find("/PJSwitch").GetComponent<PJSwitch>().switchID = "102"; };
        Menu();
        Until(() => !PJSwitch.switchOpen);
        Click("Canvas/Panel/SomeThings/Rate");
        // With the switch off, rating opens the link but gives no coins, and HavePJ is still 6.
        Assert.Equal(0, PlayerPrefs.GetInt("Counts"));
        Assert.Equal(6, PlayerPrefs.GetInt("HavePJ"));
        Assert.Contains("OpenURL " + UIDO.pjAddress, Engine.printed);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MoreGamesListsTheOtherGamesFromTheServerEachOpeningItsLink()
    {
        // requestFinish is reset so that the list is fetched again from the local server.
        GetMoreGameInfo.requestFinish = false;
        Menu();
        Click("Canvas/Panel/SomeThings/MoreGames");
        Until(() => Find("Panel/MoreGamePanel(Clone)") != null);
        // One more frame after the panel appears removes Loading; the server's two games each get
        // a 64-pixel-wide icon, and a click on each opens that game's link, in order.
        Engine.Tick();
        Assert.Null(Find("Panel/MoreGamePanel(Clone)/Loading"));
        Transform content = Find("Panel/MoreGamePanel(Clone)/Content").transform;
        Assert.Equal(2, content.childCount);
        foreach (Transform game in content)
        {
            Assert.Equal(64, game.GetComponent<Image>().sprite.texture.width);
            Engine.Click(game.gameObject);
        }
        Assert.Equal(new[] { "OpenURL https://store.example/app/1002", "OpenURL https://store.example/app/1003" }, Engine.printed.FindAll(l => l.StartsWith("OpenURL")));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Builds the view for the UIDO test: a chain A/B/C/D holding six buttons whose CloseParent
    /// takes 0 to 5, a hidden Box with Lid, a hidden Key, and buttons for ShowByScale, OpenHttp,
    /// CloseTips and ClearData.
    /// </summary>
    static void Actions(Transform view)
    {
        UIDO ui = view.gameObject.AddComponent<UIDO>();
        Transform d = view;
        foreach (string name in new[] { "A", "B", "C", "D" })
            d = Scenes.Go(name, d).transform;
        for (int n = 0; n < 6; n++)
        {
            Button x = Scenes.Btn("X" + n, d);
            x.onClick.AddPersistentListener(x.gameObject.AddComponent<UIDO>(), "CloseParent", n);
        }
        GameObject box = Scenes.Go("Box", view, false);
        Scenes.Img("Lid", box.transform);
        GameObject key = Scenes.Img("Key", view, false).gameObject;
        Scenes.Btn("ShowBox", view, ui, "ShowByScale", box);
        Scenes.Btn("ShowKey", view, ui, "ShowByScale", key);
        Scenes.Btn("Link", view, ui, "OpenHttp", "https://example.org/help");
        Scenes.Btn("CloseTips", view, ui, "CloseTips");
        Scenes.Btn("Clear", view, ui, "ClearData");
    }

    [Fact]
    public void ViewButtonsCloseParentsShowByScaleOpenLinksCloseHintsAndClearData()
    {
        Play(Actions);
        // For each n, hidden climbs n parents from Xn, so n 0 is the button itself, n 2 is C and n
        // 4 is A, and that object must be hidden after the tap. For n 5, hidden stays X5, which
        // must stay active; each object is shown again for the next n.
        for (int n = 0; n < 6; n++)
        {
            Transform x = Find("Panel/Mains/W1D/A/B/C/D/X" + n).transform, hidden = x;
            for (int i = 0; i < n && n < 5; i++)
                hidden = hidden.parent;
            Tap("A/B/C/D/X" + n);
            Assert.Equal(n < 5, !hidden.gameObject.activeSelf);
            hidden.gameObject.SetActive(true);
        }
        Tap("ShowBox");
        Tap("ShowKey");
        // Right after the taps the box's Lid is still small from the scale tween; after 0.7 s,
        // Box, Lid and Key are at full scale.
        Assert.True(Find("Panel/Mains/W1D/Box/Lid").transform.localScale.x < 0.5f);
        Engine.Wait(0.7f);
        Assert.True(Find("Panel/Mains/W1D/Box").activeSelf);
        Assert.Equal(Vector3.one, Find("Panel/Mains/W1D/Box/Lid").transform.localScale);
        Assert.Equal(Vector3.one, Find("Panel/Mains/W1D/Key").transform.localScale);
        Tap("Link");
        Assert.Contains("OpenURL https://example.org/help", Engine.printed);
        // TipsRoot is shown by hand so that CloseTips has something to hide.
        Find("Panel/TipsRoot").SetActive(true);
        Tap("CloseTips");
        Assert.False(Find("Panel/TipsRoot").activeSelf);
        // ClearData from a view returns to the menu scene, build index 0.
        Tap("Clear");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.errors);
    }
}
