/*
 * Drives each puzzle component through a scripted session. Each test builds the puzzle inside a
 * Play or Scenes.Prefab callback, so every field the component reads is set before any input
 * arrives. It then taps, swipes or clicks named objects and checks positions, visibility, saved
 * prefs and steps. At, Swipe, Place and Lit are small readers and actors over the scene graph.
 * Waits between actions let timed movement finish before positions are read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LockTests;

public class PuzzleTests : Game
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this reads the world position of the first
    /// active object with that name.
    /// </summary>
    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// Presses at zero and releases at the (dx, dy) offset, so the offset's direction is what the
    /// block reads. The 0.2 s wait lets the slide end before positions are checked.
    /// </summary>
    static void Swipe(string block, float dx, float dy)
    {
        GameObject go = GameObject.Find(block);
        Engine.PointerDown(go, Vector3.zero);
        Engine.PointerUp(go, new Vector2(dx, dy));
        Engine.Wait(0.2f);
    }

    [Fact]
    public void SlidingBlocksOpenWithTheMainBlockAtTheExit()
    {
        Scenes.Prefab("W1/HRD", go =>
        {
            Transform t = go.transform;
            go.AddComponent<Image>();
            HuaRongDao door = t.gameObject.AddComponent<HuaRongDao>();
            door.dis1 = Scenes.Go("Dis1", t).transform;
            door.dis2 = Scenes.Go("Dis2", t).transform;
            // Dis2 sits one unit right of Dis1, which stays at the origin.
            door.dis2.position = new Vector3(1, 0, 0);
            door.important = Scenes.Img("Main", t).gameObject;
            // Both blocks are created at the origin; Main is also the important block.
            door.blocks = new List<GameObject> { door.important, Scenes.Img("Side", t).gameObject };
            door.opens = Open(t);
            door.closes = Shut(t);
        });
        Play(v => Load(v, "HRD"));
        Tap("ToHRD");
        Engine.Wait(0.5f);
        // The test expects neither swipe to move anything: both blocks stay at the origin.
        Swipe("Side", 50, 0);
        Swipe("Main", 0, 50);
        Assert.True(At("Side") == Vector3.zero && At("Main") == Vector3.zero);
        // The vertical part dominates (10 across against -50 down), so Main moves one unit down,
        // to y = -1.
        Swipe("Main", 10, -50);
        Assert.Equal(-1, At("Main").y, 3);
        // Leaving through BackToMain hides the puzzle; reopening it puts Main back at y = 0.
        Click("Canvas/Panel/BackToMain");
        Engine.Wait(0.5f);
        Assert.False(Find("Panel/Secondary/HRD").activeSelf);
        Tap("ToHRD");
        Engine.Wait(0.5f);
        Assert.Equal(0, At("Main").y, 3);
        // Three downward swipes take Main from 0 to -3, where the door counts as open.
        for (int i = 0; i < 3; i++)
            Swipe("Main", 0, -50);
        Opened("Secondary/HRD/");
        // Once open, a further swipe leaves Main where it is.
        Swipe("Main", -50, 0);
        Assert.Equal(new Vector3(0, -3, 0), At("Main"));
    }

    [Fact]
    public void AbacusBeadsStepThroughTheirPlacesAndOpenWithTheirStep()
    {
        Play(v =>
        {
            AbacusDoor door = v.gameObject.AddComponent<AbacusDoor>();
            door.trs = Enumerable.Range(0, 3).Select(i => Scenes.Go("T" + i, v).transform).ToList();
            // Places T0, T1 and T2 at y = 0, 1 and 2.
            door.trs.ForEach(t => t.position = new Vector3(0, door.trs.IndexOf(t), 0));
            door.moveTars = Imgs(v, "B0", "B1");
            // B0 starts off its places at (1, 5); the first check expects it snapped to the first
            // place, y = 0, with x kept at 1.
            door.moveTars[0].transform.position = new Vector3(1, 5, 0);
            door.correctOrder = "21";
            door.stepNeed = new List<string> { "Power" };
            door.stepAdd = "Counted";
            door.openTars = Open(v);
            door.closeTars = Shut(v);
        });
        Assert.Equal(new Vector3(1, 0, 0), At("B0"));
        // Two taps move B0 from 0 to 1 to 2, and one tap moves B1 to 1. That gives places 2 and 1,
        // matching "21", yet the door stays closed because step "Power" is missing.
        Taps("B0", 2);
        Taps("B1");
        Assert.Equal(new Vector3(1, 2, 0), At("B0"));
        Assert.Equal(1, At("B1").y);
        Closed();
        Steps.AddStep("Power");
        // With "Power" present, two taps take B1 from 1 to 2 and then wrap to 0. One more tap
        // brings it to 1, which opens the door and adds "Counted".
        Taps("B1", 2);
        Assert.Equal(0, At("B1").y);
        Taps("B1");
        Opened();
        Assert.True(Steps.CheckStep("Counted"));
        // After opening, tapping B0 leaves it at place 2.
        Taps("B0");
        Assert.Equal(2, At("B0").y);
    }

    /// <summary>
    /// Moves a component's transform to (x, y) and returns it, so setup can place and store it in
    /// one expression.
    /// </summary>
    static Transform Place(Component c, float x, float y)
    {
        c.transform.position = new Vector3(x, y, 0);
        return c.transform;
    }

    [Fact]
    public void StackedDiscsCarryTheirPiecesAndOpenWithEachPieceOnItsDisc()
    {
        Play(v =>
        {
            StackRotateDoor door = v.gameObject.AddComponent<StackRotateDoor>();
            door.rotateAngle = 90;
            door.disA = Scenes.Go("DisA", v).transform;
            // DisB sits at (1, 0), DisA at the origin; L is at the origin and R at (2, 0).
            door.disB = Place(Scenes.Go("DisB", v).transform, 1, 0);
            door.fathers = new List<Transform> { Scenes.Img("L", v).transform, Place(Scenes.Img("R", v), 2, 0) };
            door.gos = new List<Transform> { Place(Scenes.Img("P", v), 1, 0), Place(Scenes.Img("Q", v), 2, 1) };
            for (int i = 0; i < 2; i++)
                door.gos[i].gameObject.AddComponent<Children_StackRotate>().father = door.fathers[1 - i];
            door.openTars = Open(v);
            door.closeTars = Shut(v);
        });
        Tap("L");
        // Right after the tap, L is expected to take no hit while it turns.
        Assert.False(Hit("L"));
        Engine.Wait(0.2f);
        // A 90° turn about the origin takes P from (1, 0) to (0, 1); Q at (2, 1) is not moved.
        Assert.True(At("P") == new Vector3(0, 1, 0) && At("Q") == new Vector3(2, 1, 0));
        Closed();
        // Three more turns of L bring P round to (1, 0). A turn of R about (2, 0) then takes P to
        // (2, -1) and Q from (2, 1) to (1, 0).
        Taps("L", 3);
        Taps("R");
        Assert.True(At("P") == new Vector3(2, -1, 0) && At("Q") == new Vector3(1, 0, 0));
        Opened();
        Taps("L");
        // Four 90° turns of L make 360°, read as 0; the tap after opening is expected to leave it
        // there.
        Assert.Equal(0, F("L").transform.eulerAngles.z, 2);
    }

    [Fact]
    public void ClickInOrderWithAToolShowsFailedAndKeepsItsProgress()
    {
        Play(v =>
        {
            ClickByOrder door = Scenes.Go("Order", v).AddComponent<ClickByOrder>();
            door.tars = Imgs(v, "T0", "T1", "T2");
            // The order is T2 and then T0; the single tool name and the show/hide entries apply to
            // the first click, with null for the second.
            door.clickOrder = new[] { 2, 0 };
            door.useToolName = new List<string> { "Key" };
            door.showCorrect = new List<GameObject> { Scenes.Img("Right", v, false).gameObject, null };
            door.hideCorrect = new List<GameObject> { Scenes.Img("Dust", v).gameObject, null };
            door.failed = Scenes.Img("Failed", v, false).gameObject;
            door.opens = Open(v);
            door.hides = Shut(v);
        });
        // T2 is tapped first with no tool in hand.
        Tap("T2");
        Tools.InitTool("Key", "Key", ToolType.Normal, 3, "", "");
        Click("Canvas/Panel/ToolBar/Viewport/Content/Key");
        // Tapping T0 while Key is in use shows Failed, leaves Right hidden and keeps Key selected.
        Tap("T0");
        Engine.Wait(0.5f);
        Assert.Equal("Key", Tools.GetUsingName());
        Assert.True(F("Failed").activeSelf);
        Assert.False(F("Right").activeSelf);
        // T2 with Key completes the first step: Right shows, Dust hides and "Order" is saved as 1.
        Tap("T2");
        Engine.Wait(0.5f);
        Assert.True(F("Right").activeSelf);
        Assert.False(F("Dust").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Order"));
        // Key's use count is checked before and after the first restart. After the second restart,
        // Right and Dust come back in their solved state from the saved progress.
        for (int run = 0; run < 2; run++)
        {
            Assert.Equal(1, Find("Panel/ToolBar/Viewport/Content/Key").GetComponent<ClickOnTools>().useTimes);
            Restart();
        }
        Assert.True(F("Right").activeSelf);
        Assert.False(F("Dust").activeSelf);
        // T0 then completes the order and opens the door.
        Tap("T0");
        Opened();
    }

    [Fact]
    public void OrderClickMakesTheNextClickableAndDestroysAllButTheLast()
    {
        Play(v =>
        {
            OrderClick order = v.gameObject.AddComponent<OrderClick>();
            order.imas = Imgs(v, "O0", "O1", "O2").Select(g => g.GetComponent<Image>()).ToList();
            order.destory = order.lastSpecial = true;
        });
        // At the start only the first image takes hits.
        Assert.False(Hit("O1"));
        foreach (string o in new[] { "O0", "O1", "O2" })
            Tap(o);
        // With destory and lastSpecial set, tapping in order removes O0 and O1 but keeps O2.
        Assert.Null(F("O0"));
        Assert.Null(F("O1"));
        Assert.NotNull(F("O2"));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Counts the radio's active direct children, which are its lit lamps.
    /// </summary>
    static int Lit(string radio) => F(radio).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    [Fact]
    public void RadiosLightOneMoreEachClickThenNoneAndOpenOnTheirCounts()
    {
        Play(v =>
        {
            RadioCheck check = v.gameObject.AddComponent<RadioCheck>();
            check.fathers = Imgs(v, "R0", "R1");
            // Each radio gets two lamps, A and B, both starting off.
            check.fathers.ForEach(r => Imgs(r.transform, "A", "B").ForEach(l => l.SetActive(false)));
            check.correctKey = new[] { 1, 2 };
            check.openTars = Open(v);
            check.closeTars = Shut(v);
        });
        string lit = "";
        // With two lamps, each tap lights one more and the tap after all are lit turns them off.
        // Five taps therefore read 1, 2, 0, 1, 2.
        for (int i = 0; i < 5; i++)
        {
            Tap("R1");
            lit += Lit("R1");
        }
        Assert.Equal("12012", lit);
        Closed();
        // R1 was left at 2 lit, so one tap on R0 gives counts 1 and 2, matching correctKey, and
        // the door opens.
        Tap("R0");
        Opened();
        // After opening, a tap on R0 leaves its count at 1.
        Tap("R0");
        Assert.Equal(1, Lit("R0"));
    }

    [Fact]
    public void BridgeOpensOnItsDigitsWithTheLeverAtNinetyAndIsSaved()
    {
        Scenes.Prefab("W3/W3D", go =>
        {
            go.AddComponent<Image>();
            // The loaded Bridge entry under W3D is renamed BridgeClick, the path clicked later to
            // reach the puzzle.
            Load(go.transform, "Bridge", "W3").name = "BridgeClick";
            Scenes.Img("BridgeOpen", go.transform, false);
        });
        Scenes.Prefab("W3/Bridge", go =>
        {
            go.AddComponent<Image>();
            BridgeOpen bridge = go.AddComponent<BridgeOpen>();
            bridge.t1 = Scenes.Txt("T1", go.transform, "0");
            bridge.t2 = Scenes.Txt("T2", go.transform, "0");
            bridge.t3 = Scenes.Txt("T3", go.transform, "0");
            bridge.t4 = Scenes.Txt("T4", go.transform, "0");
            bridge.r = Scenes.Img("Lever", go.transform).transform;
            // The lever starts at 180° about z.
            bridge.r.rotation = Quaternion.Euler(0, 0, 180);
        });
        Play(v => Load(v, "W3D", "W3", true));
        Tap("ToW3D");
        Engine.Wait(0.5f);
        Click("Canvas/Panel/Mains/W3D/BridgeClick");
        Engine.Wait(0.5f);
        const string bridge = "Canvas/Panel/Secondary/Bridge/";
        // Clicks T1 once, T2 twice, T3 four times and T4 four times, each digit starting from "0".
        foreach (char t in "12233334444")
            Click(bridge + "T" + t);
        // Two lever clicks turn it from 180° to 135°.
        Click(bridge + "Lever");
        Click(bridge + "Lever");
        Engine.Wait(0.3f);
        Assert.Equal(135, GameObject.Find("Lever").transform.eulerAngles.z, 2);
        // A third lever click with T4 still one click short leaves BridgeOpen hidden.
        Click(bridge + "Lever");
        Engine.Wait(0.3f);
        Assert.False(Find("Panel/Mains/W3D/BridgeOpen").activeSelf);
        // The last T4 click completes the code. BridgeOpen shows, BridgeClick and the puzzle panel
        // are removed, step BridgeOn is set, and both paths are recorded in "Y1".
        Click(bridge + "T4");
        Engine.Wait(0.5f);
        Assert.True(Find("Panel/Mains/W3D/BridgeOpen").activeSelf);
        Assert.Null(Find("Panel/Mains/W3D/BridgeClick"));
        Assert.Null(Find("Panel/Secondary/Bridge"));
        Assert.True(Steps.CheckStep("BridgeOn"));
        Assert.Contains("Mains/W3D/BridgeOpen", PlayerPrefs.GetString("Y1"));
        Assert.Contains("Mains/W3D/BridgeClick", PlayerPrefs.GetString("Y1"));
        Assert.Empty(Engine.errors);
    }
}
