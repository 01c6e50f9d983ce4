/*
 * Toolbar tests built on Game and the static helpers of LevelTests. Each test builds a view of
 * pickable tools and targets, lets the self-picking tools fly into the bar, then selects tools and
 * taps targets. Assertions check bar slot names and child counts, the selected tool, opened or
 * destroyed targets, steps and the Y1 save. Most tests repeat their checks after RestartPicked to
 * show the state persists. Putting and Combine build target setups that several tests share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelTests;

public class ToolTests : Game
{
    /// <summary>
    /// Pick with autoPickupTime 0, so the tool picks itself up and is in the bar once PlayPicked's
    /// wait ends.
    /// </summary>
    static PickUpTool Tool(Transform view, string name, ToolType type = ToolType.Normal)
    {
        PickUpTool p = Pick(view, name, type);
        p.autoPickupTime = 0;
        return p;
    }

    /// <summary>
    /// The i-th child of the bar; an empty slot is a child named Tool.
    /// </summary>
    static Transform Slot(int i)
    {
        return Find(Bar).transform.GetChild(i);
    }

    /// <summary>
    /// Clicks the bar entry named tool; clicking the selected tool again deselects it.
    /// </summary>
    static void Select(string tool)
    {
        Click("Canvas/" + Bar + "/" + tool);
    }

    // Play, then let the tools that pick themselves up fly into the bar.
    static void PlayPicked(System.Action<Transform> build)
    {
        Play(build);
        Engine.Wait(0.5f);
    }

    /// <summary>
    /// Restarts and waits the same 0.5 seconds as PlayPicked, so self-picking tools settle again
    /// before assertions.
    /// </summary>
    static void RestartPicked()
    {
        Restart();
        Engine.Wait(0.5f);
    }

    [Fact]
    public void PickedUpToolFliesIntoTheFirstEmptySlotAndIsSaved()
    {
        PlayPicked(v =>
        {
            PickUpTool key = Pick(v, "Key");
            key.step_Add = "GotKey";
            key.useTimes = 2;
            key.open = L(Img(v, "Open", false));
            key.close = L(Img(v, "Shut"));
            // Letter keeps a 1 second pickup delay, so it is not yet in the bar when the Key
            // assertions run.
            Pick(v, "Letter").autoPickupTime = 1;
        });
        // Letter cannot be clicked.
        Assert.False(Engine.Click(GameObject.Find("/" + View + "Letter")));
        Tap("Key");
        // At 0.2 seconds the Key is still flying and slot 0 keeps its placeholder name; by 0.7
        // seconds it holds Key with one child.
        Engine.Wait(0.2f);
        Assert.Equal("Tool", Slot(0).name);
        Engine.Wait(0.5f);
        Assert.Equal(("Key", 1), (Slot(0).name, Slot(0).childCount));
        Assert.True(Steps.CheckStep("GotKey"));
        Assert.True(At("Open").activeSelf);
        Assert.Null(At("Shut"));
        Engine.Wait(1);
        // Letter fills slot 1, and the bar stays at its base of five slots.
        Assert.Equal(("Letter", 5), (Slot(1).name, Find(Bar).transform.childCount));
        string saved = PlayerPrefs.GetString("Y1");
        // The save lists tools by slot, with Tool for empty slots, and uses per slot: Key's 2,
        // then 1 for every other entry.
        Assert.Contains("\"toolsHaving\":[\"Key\",\"Letter\",\"Tool\",\"Tool\",\"Tool\"]", saved);
        Assert.Contains("\"toolsTimes\":[2,1,1,1,1]", saved);
        Assert.Contains("Mains/W1D/Key", saved);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PickingUpNeedsItsStepsAndToolAndAddsSlotsPastFive()
    {
        PlayPicked(v =>
        {
            // Five self-picking tools fill the five base slots, so any further pick must add a
            // slot.
            Tool(v, "Key");
            Tool(v, "Map", ToolType.CanOpen);
            for (int i = 0; i < 3; i++)
                Tool(v, "T" + i);
            // Gem needs the step Lit, which only the Lamp tap adds, and Ruby needs Key selected;
            // so the first taps on both leave them in place.
            Pick(v, "Gem").step_Need = L("Lit");
            Pick(v, "Ruby").usingName = "Key";
            Img(v, "Lamp").AddComponent<ClickToScale>().stepsAdd = L("Lit");
        });
        Assert.True(Steps.CheckStep("Map"));
        Tap("Gem");
        Tap("Ruby");
        Engine.Wait(1);
        Assert.NotNull(At("Gem"));
        Assert.NotNull(At("Ruby"));
        Tap("Lamp");
        Tap("Gem");
        Engine.Wait(1);
        Select("Key");
        Tap("Ruby");
        Engine.Wait(1);
        // Gem and Ruby land in new slots 5 and 6, so the bar grows from 5 to 7.
        Assert.Equal(7, Find(Bar).transform.childCount);
        Assert.Equal(("Gem", "Ruby"), (Slot(5).name, Slot(6).name));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SelectedToolShowsItsNameAndOpensItsView()
    {
        // Only Map and Letter get a UsingThings prefab; Gem has none and opens Papers instead.
        Scenes.Prefab("UsingThings/Map", go => go.AddComponent<Image>());
        Scenes.Prefab("UsingThings/Letter", go => go.AddComponent<Image>());
        PlayPicked(v =>
        {
            Tool(v, "Key");
            Tool(v, "Gem", ToolType.CanOpen);
            Tool(v, "Map", ToolType.CanOpen);
            Tool(v, "Letter", ToolType.CanRead);
            Tool(v, "Ruby", ToolType.CanOpen).combineName = "Map";
            Img(v, "Clock").AddComponent<ClickToShowText>().textIndex = "Clock";
        });
        Select("Key");
        // Selecting swaps the slot sprite to Active, sets Tools.usingTool, and shows the name
        // text, which is hidden by the 3 second mark.
        Assert.Equal("Active", Slot(0).GetComponent<Image>().sprite.texture.name);
        Assert.Equal(Slot(0), Tools.usingTool);
        Text name = Find("Panel/ToolName").GetComponent<Text>();
        Assert.Equal("Key", name.text);
        Engine.Wait(3);
        Assert.False(name.gameObject.activeSelf);
        Select("Key");
        Assert.Equal("Inactive", Slot(0).GetComponent<Image>().sprite.texture.name);
        Assert.Null(Tools.usingTool);

        Select("Gem");
        Engine.Wait(0.7f);
        Assert.True(Find("Panel/Using/Papers").activeInHierarchy);
        // Selecting Map while Gem's view is open replaces Papers with Map.
        Select("Map");
        Engine.Wait(0.7f);
        Assert.Null(Find("Panel/Using/Papers"));
        Assert.True(Find("Panel/Using/Map").activeInHierarchy);
        // Close hides Using and also clears the selected tool.
        Click("Canvas/Panel/Using/Close");
        Engine.Wait(0.5f);
        Assert.False(Find("Panel/Using").activeSelf);
        Assert.Null(Tools.usingTool);
        // Ruby has combineName Map, so it opens the Map view; selecting Ruby again closes it.
        Select("Ruby");
        Engine.Wait(0.7f);
        Assert.True(Find("Panel/Using/Map").activeInHierarchy);
        Select("Ruby");
        Engine.Wait(0.5f);
        Assert.False(Find("Panel/Using").activeSelf);

        Select("Letter");
        // A CanRead tool opens its view through the ReadingGlass child of its slot.
        Click("Canvas/" + Bar + "/Letter/ReadingGlass");
        Engine.Wait(0.7f);
        Assert.True(Find("Panel/Using/Letter").activeInHierarchy);
        // ClickToShowText writes its textIndex into the same ToolName text that tool selection
        // uses.
        Tap("Clock");
        Assert.Equal("Clock", name.text);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Shared setup. Hole takes Key only after Lit, adds Plugged, and shows or hides objects here,
    /// in the W1D scene and at Mains/W1N/Lamp. Vent takes Key or Gem, can fire more than once, and
    /// refuses once Plugged is done.
    /// </summary>
    static void Putting(Transform v)
    {
        Tool(v, "Key");
        Tool(v, "Gem").useTimes = 2;
        Img(v, "Lamp").AddComponent<ClickToScale>().stepsAdd = L("Lit");
        Put put = Img(v, "Hole").AddComponent<Put>();
        put.usingName = "Key";
        put.step_Need = L("Lit");
        put.step_Add = "Plugged";
        put.showTars = L(Img(v, "Plug", false));
        put.hideTars = L(Img(v, "Dust"));
        put.finalShowTars = L(Img(v, "Shine", false));
        put.finalHideTars = L(Img(v, "Smoke"));
        put.destory = true;
        put.showOtherPath = L("Mains/W1N/Lamp");
        put.sceneName = "W1D";
        put.showPaths = L("Glow");
        Img(v, "Glow", false);
        put = Img(v, "Vent").AddComponent<Put>();
        put.usingNames = L("Key", "Gem");
        put.step_notDo = L("Plugged");
        put.onlyOnce = false;
        put.showTars = L(Img(v, "Air", false));
        put.hideTars = L(Img(v, "Fog"));
        put.destory = true;
    }

    [Fact]
    public void UsingAToolChangesTheSceneAndUsesItUp()
    {
        // Gem has 2 uses, so a Vent put would leave it in its slot; Key has the default count and
        // is used up by Hole.
        PlayPicked(Putting);
        Tap("Lamp");
        Select("Key");
        Tap("Hole");
        Assert.True(Steps.CheckStep("Plugged"));
        // The step is added at once, but the slot only empties over time: renamed Tool at 0.1
        // seconds, childless after another second.
        Engine.Wait(0.1f);
        Assert.Equal("Tool", Slot(0).name);
        Engine.Wait(1);
        Assert.Equal(0, Slot(0).childCount);
        Assert.Null(Find("Panel/ToolPic(Clone)"));
        Assert.Null(Tools.usingTool);
        // The save holds the other-scene path before the final show and hide steps run.
        Assert.Contains("Mains/W1N/Lamp", PlayerPrefs.GetString("Y1"));
        Assert.NotNull(At("Dust"));
        Engine.Wait(1.2f);
        // The loop checks the final state once before a restart and once after, then restarts
        // again; Key is gone and Gem moves up to slot 0.
        for (int run = 0; run < 2; run++)
        {
            Assert.True(At("Plug").activeSelf);
            Assert.True(At("Glow").activeSelf);
            Assert.True(At("Shine").activeSelf);
            Assert.Null(At("Dust"));
            Assert.Null(At("Smoke"));
            RestartPicked();
        }
        Assert.Equal(("Gem", "Tool"), (Slot(0).name, Slot(1).name));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PutRefusesAWrongToolOrStepAndGivesBackAToolWithUsesLeft()
    {
        PlayPicked(Putting);
        // Vent with nothing selected, Key on Hole before Lit, and Gem on Hole all fail, so Plugged
        // is still unset.
        Tap("Vent");
        Select("Key");
        Tap("Hole");
        Tap("Lamp");
        Select("Gem");
        Tap("Hole");
        Assert.False(Steps.CheckStep("Plugged"));
        // Gem is still selected from the refused Hole tap, so Vent takes it and its uses go from 2
        // to 1.
        Tap("Vent");
        Engine.Wait(1.5f);
        Assert.True(At("Air").activeSelf);
        Assert.Null(At("Fog"));
        Assert.Equal(("Gem", 1), (Slot(1).name, Slot(1).GetComponent<ClickOnTools>().useTimes));
        // Once Key plugs Hole, Vent refuses Gem, and Gem's slot keeps its child.
        Select("Key");
        Tap("Hole");
        Select("Gem");
        Tap("Vent");
        Engine.Wait(1.5f);
        Assert.Equal(1, Slot(1).childCount);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Tool i of usingToolNames shows name+"In"+i and destroys name+"Hole"+i; once every tool is
    /// in, the final targets switch and step name+"Open" is added.
    /// </summary>
    static UsingToolCombine Combine(Transform v, string name, params string[] tools)
    {
        UsingToolCombine c = Img(v, name).AddComponent<UsingToolCombine>();
        c.usingToolNames = L(tools);
        c.openTars = L(Img(v, name + "In0", false), Img(v, name + "In1", false));
        c.closeTars = L(Img(v, name + "Hole0"), Img(v, name + "Hole1"));
        c.finalOpenTars = L(Img(v, name + "Open", false));
        c.finalCloseTars = L(Img(v, name + "Shut"));
        c.step_Add = name + "Open";
        return c;
    }

    [Fact]
    public void SeveralToolsOpenOneTargetInTurnAndKeepItAcrossARestart()
    {
        PlayPicked(v =>
        {
            Tool(v, "Key");
            Tool(v, "Gem");
            Combine(v, "Chest", "Key", "Gem");
        });
        // Key is tool 0, so only In0 shows and Hole0 goes, and the chest is not open yet; this
        // partial state survives a restart.
        Select("Key");
        Tap("Chest");
        Engine.Wait(0.2f);
        Assert.Equal(("Tool", 0), (Slot(0).name, Slot(0).childCount));
        for (int run = 0; run < 2; run++)
        {
            Assert.True(At("ChestIn0").activeSelf);
            Assert.Null(At("ChestHole0"));
            Assert.False(At("ChestOpen").activeSelf);
            RestartPicked();
        }
        // Gem completes the chest, which destroys Chest itself as well as Shut.
        Select("Gem");
        Tap("Chest");
        Engine.Wait(0.2f);
        for (int run = 0; run < 2; run++)
        {
            Assert.True(At("ChestIn1").activeSelf);
            Assert.True(At("ChestOpen").activeSelf);
            Assert.Null(At("ChestShut"));
            Assert.Null(At("Chest"));
            Assert.True(Steps.CheckStep("ChestOpen"));
            RestartPicked();
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheSameToolTwiceNeedsSameToolAndItsExtraSlotGoes()
    {
        PlayPicked(v =>
        {
            // Six tools with 2 uses each take six slots, one past the base five.
            foreach (string name in new[] { "Key", "Gem", "Ruby", "Map", "Letter", "Clock" })
                Tool(v, name).useTimes = 2;
            // Chest has SameTool set and needs Clock twice, Box needs Map twice without SameTool,
            // and Bag has only one open target for its two tools.
            Combine(v, "Chest", "Clock", "Clock").SameTool = true;
            Combine(v, "Box", "Map", "Map");
            Combine(v, "Bag", "Ruby", "Letter").openTars.RemoveAt(1);
        });
        // Gem is not among Chest's tools, so In0 stays inactive.
        Select("Gem");
        Tap("Chest");
        Assert.False(At("ChestIn0").activeSelf);
        // Map starts with 2 uses and ends with 1 after two taps on Box, so only one tap uses it
        // up.
        Select("Map");
        Tap("Box");
        Select("Map");
        Tap("Box");
        Assert.Equal(1, Slot(3).GetComponent<ClickOnTools>().useTimes);
        // Bag still opens with one open target for its two tools.
        Select("Ruby");
        Tap("Bag");
        Select("Letter");
        Tap("Bag");
        Engine.Wait(0.2f);
        Assert.True(At("BagOpen").activeSelf);
        // Clock's first use is kept over a restart; its second empties it, and its extra sixth
        // slot goes, leaving five.
        Select("Clock");
        Tap("Chest");
        Engine.Wait(0.2f);
        RestartPicked();
        Select("Clock");
        Tap("Chest");
        Engine.Wait(0.2f);
        Assert.True(At("ChestOpen").activeSelf);
        Assert.Equal(5, Find(Bar).transform.childCount);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PicturesWithToolsKeepTheirCountAcrossARestart()
    {
        PlayPicked(v =>
        {
            Tool(v, "Key");
            Tool(v, "Gem");
            // Only the Key has a hole to close, and NotFade is set.
            PutPicsWithTools c = Img(v, "Frame").AddComponent<PutPicsWithTools>();
            c.usingToolNames = L("Key", "Gem");
            c.openTars = L(Img(v, "KeyIn", false), Img(v, "GemIn", false));
            c.closeTars = L(Img(v, "KeyHole"));
            c.NotFade = true;
            c.finalOpenTars = L(Img(v, "Open", false));
            c.finalCloseTars = L(Img(v, "Shut"));
            c.step_Add = "Framed";
        });
        Select("Key");
        Tap("Frame");
        Engine.Wait(0.2f);
        RestartPicked();
        Assert.True(At("KeyIn").activeSelf);
        Assert.Null(At("KeyHole"));
        Assert.False(At("Open").activeSelf);
        // The Open target is asserted without a wait once Gem completes the frame.
        Select("Gem");
        Tap("Frame");
        Assert.True(At("Open").activeSelf);
        Assert.True(Steps.CheckStep("Framed"));
        RestartPicked();
        Assert.True(At("Open").activeSelf);
        Assert.Null(At("Shut"));
        Assert.Null(At("Frame"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PiecesInSlotsOpenTheLockWhenAllAreRight()
    {
        PlayPicked(v =>
        {
            Tool(v, "Key");
            Tool(v, "Gem");
            Tool(v, "Ruby");
            // Slot S0 takes Gem and S1 takes Ruby. correctNames shares the list with putNames, so
            // the right answer is that same order.
            PutInCorrectPosition p = v.gameObject.AddComponent<PutInCorrectPosition>();
            p.tars = L(Img(v, "S0"), Img(v, "S1"));
            p.putNames = L("Gem", "Ruby");
            p.correctNames = p.putNames;
            p.pics = L(Scenes.Art("GemPic"), Scenes.Art("RubyPic"));
            p.showPath = L("Mains/W1D/Glow0", "Mains/W1D/Glow1");
            p.openTars = L(Img(v, "Open", false));
            p.closeTars = L(Img(v, "Shut"));
            p.finishClear = true;
            Img(v, "Glow0", false);
            Img(v, "Glow1", false);
        });
        // Key is not a put name, so S0 stays free for Ruby. Ruby then shows as S0/Ruby with its
        // own picture, lights Glow0 and leaves the bar.
        Select("Key");
        Tap("S0");
        Select("Ruby");
        Tap("S0");
        Engine.Wait(0.5f);
        Assert.Equal("RubyPic", At("S0/Ruby").GetComponent<Image>().sprite.texture.name);
        Assert.True(At("Glow0").activeSelf);
        Assert.Null(Find(Bar + "/Ruby"));
        // S0 is taken, so Gem goes to S1; with Ruby and Gem swapped the lock stays shut.
        Select("Gem");
        Tap("S0");
        Tap("S1");
        Engine.Wait(0.5f);
        Assert.Null(At("S0/Gem"));
        Assert.False(At("Open").activeSelf);
        // Tapping a placed piece takes it back, which turns its glow off and leaves an empty
        // string under the slot's key in PlayerPrefs.
        RestartPicked();
        Assert.True(At("Glow0").activeSelf);
        Tap("S0/Ruby");
        Tap("S1/Gem");
        Engine.Wait(1);
        Assert.False(At("Glow0").activeSelf);
        Assert.Null(At("S0/Ruby"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("S0"));
        // With Gem in S0 and Ruby in S1 the lock opens, and S1's key holds an empty string
        // afterwards.
        Select("Gem");
        Tap("S0");
        Engine.Wait(0.5f);
        Select("Ruby");
        Tap("S1");
        Engine.Wait(0.5f);
        Assert.True(At("Open").activeSelf);
        Assert.Null(At("Shut"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("S1"));
        Assert.Empty(Engine.errors);
    }
}
