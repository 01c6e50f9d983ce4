/*
 * Tests of a level's views built from test prefabs: picked-up tools, targets shown, hidden or
 * destroyed and saved to PlayerPrefs, day and night view choice, per-level progress, close-ups
 * loaded into Secondary with BackToMain, the VagueMain backdrop, and a popup that holds clicks
 * while it scales. Each test builds its view in Play's callback, taps through Game's helpers and
 * waits on Engine time for tweens. Where saving matters, Again restarts the player on the same
 * prefs so the test can check what came back. At, Img, L and Pick build and find view objects by
 * name under W1D.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Game
{
    /// <summary>
    /// Path of the toolbar's content under Canvas, where a picked-up tool appears as a child named
    /// after its view object; Find puts /Canvas in front of it.
    /// </summary>
    internal const string Bar = "Panel/ToolBar/Viewport/Content";

    /// <summary>
    /// Returns null once the object was destroyed, which tests use to see that a target or a
    /// picked-up tool left the view.
    /// </summary>
    internal static GameObject At(string name)
    {
        return Find("Panel/Mains/W1D/" + name);
    }

    /// <summary>
    /// With active false the image starts hidden, as open targets do until a lock or pickup shows
    /// them.
    /// </summary>
    internal static GameObject Img(Transform view, string name, bool active = true)
    {
        return Scenes.Img(name, view, active).gameObject;
    }

    internal static List<T> L<T>(params T[] items)
    {
        return new List<T>(items);
    }

    /// <summary>
    /// The image becomes a pickup because of the PickUpTool component added to it; type defaults to
    /// Normal.
    /// </summary>
    internal static PickUpTool Pick(Transform view, string name, ToolType type = ToolType.Normal)
    {
        PickUpTool p = Img(view, name).AddComponent<PickUpTool>();
        p.type = type;
        return p;
    }

    // A new run of the player, once the last one ran clean.
    static void Again()
    {
        Assert.Empty(Engine.errors);
        Restart();
    }

    [Fact]
    public void ProgressComesBackAfterARestart()
    {
        // The key carries fields that should travel with it to the toolbar, so the tuple check
        // after the restart can see each one come back.
        Play(v =>
        {
            PickUpTool key = Pick(v, "Key", ToolType.CanRead);
            key.step_Add = "GotKey";
            key.useTimes = 2;
            key.combineName = "Map";
            key.readName = "Note";
            key.open = L(Img(v, "Open", false));
            key.close = L(Img(v, "Shut"));
            key.destroy = false;
        });
        // Tapping the key picks it up, and the wait lets its move to the bar finish before the run
        // ends.
        Tap("Key");
        Engine.Wait(1);
        Again();
        Assert.True(Steps.CheckStep("GotKey"));
        // The bar's copy is a ClickOnTools whose fields must match the PickUpTool's: use count 2,
        // CanRead, Map and Note.
        ClickOnTools tool = Find(Bar + "/Key").GetComponent<ClickOnTools>();
        Assert.Equal((2, ToolType.CanRead, "Map", "Note"), (tool.useTimes, tool.GetToolType(), tool.combineName, tool.readName));
        Assert.True(At("Open").activeSelf);
        Assert.False(At("Shut").activeSelf);
        Assert.Null(At("Key"));
        Assert.Empty(Engine.errors);

        // Deleting level 1's save and restarting must put the view back as the prefab built it:
        // key on the view, Shut shown, Open hidden, no step and nothing on the bar.
        GameSave.instance.DeletData(1);
        Again();
        Assert.False(Steps.CheckStep("GotKey"));
        Assert.Null(Find(Bar + "/Key"));
        Assert.False(At("Open").activeSelf);
        Assert.True(At("Shut").activeSelf);
        Assert.NotNull(At("Key"));
    }

    /// <summary>
    /// Like Restart, but it enters level 2 through the Levels list and its L2 button, on the same
    /// prefs file.
    /// </summary>
    static void Level2()
    {
        Assert.Empty(Engine.errors);
        Engine.Reset();
        Steps.ClearSteps();
        Menu();
        Click("Canvas/Panel/SM/Levels");
        Click("Canvas/Panel/LC/L2");
        Engine.Wait(0.5f);
    }

    [Fact]
    public void EachLevelStartsItsOwnViewWithItsOwnProgress()
    {
        // With DayNight set to Night, level 1 starts on the night view W1N.
        PlayerPrefs.SetString("DayNight", "Night");
        Play();
        Assert.True(Find("Panel/Mains/W1N").activeSelf);
        // With W1Clean set to 6 the level starts on the WW1 views, night and then day once
        // DayNight is set back, and the plain W1D view is not made.
        PlayerPrefs.SetInt("W1Clean", 6);
        Again();
        Assert.True(Find("Panel/Mains/WW1N").activeSelf);
        PlayerPrefs.SetString("DayNight", "Day");
        Again();
        Assert.True(Find("Panel/Mains/WW1D").activeSelf);
        Assert.Null(Find("Panel/Mains/W1D"));

        // Level 2's view Y2 gets a coin whose pickup adds GotCoin; the two ints that follow are
        // set before Level2 enters through the list.
        Scenes.Prefab("Y2/Y2", go => Pick(go.AddComponent<Image>().transform, "Coin").step_Add = "GotCoin");
        PlayerPrefs.SetInt("LevelOpen2", 6);
        PlayerPrefs.SetInt("GameStart", 1);
        Level2();
        Click("Canvas/Panel/Mains/Y2/Coin");
        Engine.Wait(1);
        // Level 2's progress goes to the Y2 key and leaves Y1 empty, so the two levels' saves stay
        // apart.
        Assert.Contains("GotCoin", PlayerPrefs.GetString("Y2"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("Y1"));
        // Entering level 2 again restores its step, puts the coin on the bar and leaves it off the
        // view; back in level 1 the GotCoin step is absent.
        Level2();
        Assert.True(Steps.CheckStep("GotCoin"));
        Assert.NotNull(Find(Bar + "/Coin"));
        Assert.Null(Find("Panel/Mains/Y2/Coin"));
        Again();
        Assert.False(Steps.CheckStep("GotCoin"));
        Assert.Empty(Engine.errors);
    }

    static ClickToLoad Loader(Transform view, string name, string asset)
    {
        ClickToLoad c = Img(view, name).AddComponent<ClickToLoad>();
        c.FolderName = "W1";
        c.LoadAssetName = asset;
        return c;
    }

    [Fact]
    public void CloseUpsOpenAndGoBack()
    {
        // In the Desk close-up, Leave calls BackToMain with true, Door loads W1N as the main view,
        // and Box scales the hidden Popup open.
        Scenes.Prefab("W1/Desk", go =>
        {
            go.AddComponent<Image>();
            Scenes.Btn("Leave", go.transform, go.AddComponent<UIDO>(), "BackToMain", true);
            Loader(go.transform, "Door", "W1N").IsMain = true;
            ClickToScale box = Img(go.transform, "Box").AddComponent<ClickToScale>();
            box.target = Img(go.transform, "Popup", false).transform;
            box.doScale = true;
        });
        Play(v =>
        {
            // Four loaders open the same Desk close-up: Safe needs the Found step, Lock needs the
            // Key tool in use, and Blur also shows the Room art as the VagueMain backdrop.
            Loader(v, "Desk", "Desk");
            Loader(v, "Safe", "Desk").Step_Need = L("Found");
            Loader(v, "Lock", "Desk").usingName = "Key";
            ClickToLoad blur = Loader(v, "Blur", "Desk");
            blur.doScale = true;
            blur.vagueMain = Scenes.Art("Room");
        });
        // Neither Safe nor Lock loads anything, since Found was never added and no tool is in use,
        // so Desk is still absent.
        Tap("Safe");
        Tap("Lock");
        Assert.Null(Find("Panel/Secondary/Desk"));
        Tap("Desk");
        Engine.Wait(0.5f);
        Assert.True(Find("Panel/Secondary/Desk").activeInHierarchy);
        Assert.True(Find("Panel/BackToMain").activeSelf);
        // While the popup is open, the first BackToMain closes only the popup and keeps the
        // close-up; the second hides the close-up and the button itself.
        Click("Canvas/Panel/Secondary/Desk/Box");
        Engine.Wait(0.5f);
        Click("Canvas/Panel/BackToMain");
        Engine.Wait(0.5f);
        Assert.False(Find("Panel/Secondary/Desk/Popup").activeSelf);
        Assert.True(Find("Panel/Secondary/Desk").activeSelf);
        Click("Canvas/Panel/BackToMain");
        Engine.Wait(0.5f);
        Assert.False(Find("Panel/Secondary/Desk").activeSelf);
        Assert.False(Find("Panel/BackToMain").activeSelf);

        Tap("Blur");
        Engine.Wait(1);
        // The backdrop must show the Room texture at full alpha once the wait lets its fade-in
        // end.
        Image vague = Find("Panel/Secondary/VagueMain").GetComponent<Image>();
        Assert.True(vague.gameObject.activeSelf);
        Assert.Equal(("Room", 1f), (vague.sprite.texture.name, vague.color.a));
        // Leaving by a route that destroys the close-ups fades the backdrop away but keeps it for the next zoom and Back.
        Click("Canvas/Panel/Secondary/Desk/Leave");
        Engine.Wait(0.5f);
        Assert.Null(Find("Panel/Secondary/Desk"));
        Assert.False(Find("Panel/Secondary/VagueMain").activeSelf);
        Assert.False(Find("Panel/BackToMain").activeSelf);
        Tap("Blur");
        Engine.Wait(1);
        Assert.True(Find("Panel/Secondary/VagueMain").activeSelf);
        Click("Canvas/Panel/BackToMain");
        Engine.Wait(0.5f);
        Assert.False(Find("Panel/Secondary/VagueMain").activeSelf);

        // Door loads W1N as the main view: the old W1D is destroyed, and the close-up and
        // BackToMain are hidden.
        Tap("Desk");
        Engine.Wait(0.5f);
        Click("Canvas/Panel/Secondary/Desk/Door");
        Engine.Wait(0.5f);
        Assert.Null(Find("Panel/Mains/W1D"));
        Assert.True(Find("Panel/Mains/W1N").activeSelf);
        Assert.False(Find("Panel/Secondary/Desk").activeSelf);
        Assert.False(Find("Panel/BackToMain").activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PopupScalesOpenAndShutWhileClicksWait()
    {
        Play(v =>
        {
            // Box scales the hidden Popup open and adds SawBox, Shut inside the popup scales it
            // closed, and About opens the AboutMe panel.
            Transform popup = Img(v, "Popup", false).transform;
            ClickToScale open = Img(v, "Box").AddComponent<ClickToScale>();
            open.target = popup;
            open.doScale = true;
            open.stepsAdd = L("SawBox");
            ClickToScale shut = Img(popup, "Shut").AddComponent<ClickToScale>();
            shut.target = popup;
            shut.doScale = true;
            shut.closeOpen = ClickToScale.CloseOrOpen.Close;
            Scenes.Btn("About", v, v.gameObject.AddComponent<UIDO>(), "ShowAboutMe");
        });
        Tap("Box");
        // While the popup is scaling, a click on About is refused, so Engine.Click returns false.
        Assert.False(Engine.Click(GameObject.Find("/" + View + "About")));
        Engine.Wait(0.5f);
        Assert.True(Steps.CheckStep("SawBox"));
        // After the wait the popup's x scale has reached 1.
        Assert.Equal(1f, At("Popup").transform.localScale.x);
        Tap("Popup/Shut");
        Engine.Wait(0.5f);
        Assert.False(At("Popup").activeSelf);
        // Once the popup is shut, About takes clicks again and makes AboutMe(Clone) under Panel.
        Tap("About");
        Assert.NotNull(Find("Panel/AboutMe(Clone)"));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Builds a lock on the image Lock+digit whose only key is a text named digit, starting at 0
    /// with correct key 1, so one tap opens it; the open target starts hidden and the shut target
    /// starts shown.
    /// </summary>
    static NumKeyDoor Door(Transform view, string digit, string open, string shut)
    {
        NumKeyDoor door = Img(view, "Lock" + digit).AddComponent<NumKeyDoor>();
        door.Keys = L(Scenes.Txt(digit, view, "0").gameObject);
        door.CorrectKey = "1";
        door.OpenTargets = L(Img(view, open, false));
        door.CloseTargets = L(Img(view, shut));
        return door;
    }

    [Fact]
    public void LockOutcomeOpensClosesAndIsSaved()
    {
        Play(v =>
        {
            // D0 also opens Lid and closes Chain by path in W1D and removes the Key tool; D1
            // scales instead of fading and has a null first open target, which must not stop
            // Bright from showing or log an error.
            Pick(v, "Key");
            NumKeyDoor door = Door(v, "D0", "Open", "Shut");
            door.SceneName = "W1D";
            door.Paths_Open = L("Lid");
            door.Paths_Close = L("Chain");
            door.destoryToolNames = L("Key");
            Img(v, "Lid", false);
            Img(v, "Chain");
            door = Door(v, "D1", "Bright", "Dark");
            door.doFade = false;
            door.doscale = true;
            door.OpenTargets.Insert(0, null);
        });
        // The key is picked up first so that D0's opening has a tool on the bar to remove.
        Tap("Key");
        Engine.Wait(1);
        Tap("D0");
        Tap("D1");
        // At 0.1 s the tweens are midway, with D0's Shut below full alpha and D1's Dark below
        // scale 1; 0.2 s later Dark is destroyed and Open is fully opaque.
        Engine.Wait(0.1f);
        Assert.True(At("Shut").GetComponent<Image>().color.a < 1);
        Assert.True(At("Dark").transform.localScale.x < 1);
        Engine.Wait(0.2f);
        Assert.Null(At("Dark"));
        Assert.Equal(1f, At("Open").GetComponent<Image>().color.a);
        Assert.Null(Find(Bar + "/Key"));
        // Run 0 checks the live result and run 1 the restored one; the loop's second Again adds
        // one more restart before the last bar check.
        for (int run = 0; run < 2; run++)
        {
            Assert.True(At("Open").activeSelf);
            Assert.True(At("Bright").activeSelf);
            Assert.True(At("Lid").activeSelf);
            Assert.Null(At("Shut"));
            Assert.Null(At("Chain"));
            Again();
        }
        Assert.Null(Find(Bar + "/Key"));
        Assert.Empty(Engine.errors);
    }
}
