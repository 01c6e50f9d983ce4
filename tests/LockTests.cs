/*
 * Tests of the lock components NumKeyDoor, InputDoor, ColorKeyDoor, RotateKeyDoor, PictureKeyDoor
 * and MoveToOpen, built onto the level 1 day view or a close-up by Play's callback. A test taps
 * keys through Game's Tap, waits for tweens, and checks the lock's text, colours, sprites, angles
 * or positions before and after the right input. Opened then checks that the open and shut targets
 * changed and were saved in Y1. Several tests also check what needed or added steps do, and
 * whether a solved lock ignores taps or keeps taking them, as its finish flag says.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The locks' helpers serve PuzzleTests too: each lock ends in ShowAndHide, checked by Opened.
public class LockTests : Game
{
    /// <summary>
    /// Returns null once the object was destroyed; Text reads the object's Text component, so its
    /// name must be a text key.
    /// </summary>
    internal static GameObject F(string name) => Find("Panel/Mains/W1D/" + name);
    internal static string Text(string name) => F(name).GetComponent<Text>().text;
    /// <summary>
    /// Clicks without asserting and returns whether Engine.Click took the click; tests use it to
    /// show that a key is disabled.
    /// </summary>
    internal static bool Hit(string name) => Engine.Click(GameObject.Find("/" + View + name));
    internal static List<GameObject> Imgs(Transform v, params string[] names) => names.Select(n => Scenes.Img(n, v).gameObject).ToList();
    /// <summary>
    /// The single open target starts hidden, while Shut's single target starts shown.
    /// </summary>
    internal static List<GameObject> Open(Transform v) => new List<GameObject> { Scenes.Img("Open", v, false).gameObject };
    internal static List<GameObject> Shut(Transform v) => Imgs(v, "Shut");
    internal static void Closed() => Assert.False(F("Open").activeSelf);

    // The lock's outcome: Open shown, Shut gone, both saved in "Y1", nothing thrown.
    internal static void Opened(string at = "Mains/W1D/")
    {
        // The wait covers the open and shut tweens before the outcome is read.
        Engine.Wait(0.5f);
        Assert.True(Find("Panel/" + at + "Open").activeSelf);
        Assert.Null(Find("Panel/" + at + "Shut"));
        // The saved string holds the targets' paths below Panel, such as Mains/W1D/Open.
        Assert.Contains(at + "Open", PlayerPrefs.GetString("Y1"));
        Assert.Contains(at + "Shut", PlayerPrefs.GetString("Y1"));
        Assert.Empty(Engine.errors);
    }

    // Taps with time for the lock's tween between them.
    internal static void Taps(string name, int n = 1)
    {
        // Each tap is followed by 0.2 s so that a turning or scaling key finishes before the next;
        // n of 4 gives four taps and 0.8 s.
        for (int i = 0; i < n; i++)
        {
            Tap(name);
            Engine.Wait(0.2f);
        }
    }

    /// <summary>
    /// Builds a loader image named To+name that loads the prefab name from folder, with main
    /// setting IsMain.
    /// </summary>
    internal static ClickToLoad Load(Transform v, string name, string folder = "W1", bool main = false)
    {
        ClickToLoad load = Scenes.Img("To" + name, v).gameObject.AddComponent<ClickToLoad>();
        load.FolderName = folder;
        load.LoadAssetName = name;
        load.IsMain = main;
        return load;
    }

    /// <summary>
    /// Puts a NumKeyDoor on the view itself, with one text key D0, D1 and so on for each start
    /// value, plus the shared open and shut targets.
    /// </summary>
    static NumKeyDoor NumberLock(Transform v, string correct, params string[] start)
    {
        NumKeyDoor door = v.gameObject.AddComponent<NumKeyDoor>();
        door.Keys = start.Select((s, i) => Scenes.Txt("D" + i, v, s).gameObject).ToList();
        door.CorrectKey = correct;
        door.OpenTargets = Open(v);
        door.CloseTargets = Shut(v);
        return door;
    }

    [Fact]
    public void NumberLockOpensOnTheRightDigitsAndIsSaved()
    {
        Play(v => NumberLock(v, "12", "0", "0").Step_Add = "DrawerOpen");
        // From a start of 00 with correct key 12, D0 goes to 1 and D1 to 1, so 11 stays closed;
        // D1's second tap makes 12, which opens, and after that D0 takes no click.
        Tap("D0");
        Tap("D1");
        Closed();
        Tap("D1");
        Assert.Equal("12", Text("D0") + Text("D1"));
        Opened();
        Assert.True(Steps.CheckStep("DrawerOpen"));
        // The added step is saved in Y1 along with the targets.
        Assert.Contains("DrawerOpen", PlayerPrefs.GetString("Y1"));
        Assert.False(Hit("D0"));
    }

    [Fact]
    public void WordLockWaitsForItsStepAndAWrongWordTakesTheStepsAway()
    {
        Play(v =>
        {
            // The key cycles A, B, C. The first tap turns A to B, the correct word, while Power is
            // missing, and only Seen is added. The next tap turns B to C, which removes Seen. With
            // Power added, C goes to A and then to B, which opens and adds Done.
            NumKeyDoor door = NumberLock(v, "B", "A");
            door.NotNums = true;
            door.ChangeText = new List<string> { "A", "B", "C" };
            door.Step_Need = new List<string> { "Power" };
            door.stepBeforeNeed = "Seen";
            door.Step_Add = "Done";
            door.finishContinue = true;
        });
        Tap("D0");
        Assert.True(Steps.CheckStep("Seen"));
        Tap("D0");
        Assert.False(Steps.CheckStep("Seen"));
        Closed();
        Steps.AddStep("Power");
        Tap("D0");
        Tap("D0");
        Opened();
        Assert.True(Steps.CheckStep("Done"));
        // finishContinue keeps the key turning after opening: B goes to C, the wrong word, which
        // removes Done and Seen and leaves Done out of Y1.
        Tap("D0");
        Assert.Equal("C", Text("D0"));
        Assert.False(Steps.CheckStep("Done") || Steps.CheckStep("Seen"));
        Assert.DoesNotContain("Done", PlayerPrefs.GetString("Y1"));
    }

    [Fact]
    public void RollingNumberLockInACloseUpOpensItsPathsAndLoadsTheNextView()
    {
        // The Lock close-up has one key D0 at 0 with correct key 1, a second text N at 1, a panel
        // P and a Y marker at height 1. Its targets are given as paths, not objects, and
        // unloadScene hands over to the disabled ClickToLoad.
        Scenes.Prefab("W1/Lock", go =>
        {
            Transform l = go.transform;
            NumKeyDoor door = NumberLock(l, "1", "0");
            door.keys2 = new List<Text> { Scenes.Txt("N", l, "1") };
            door.keysPanels = new List<Transform> { Scenes.Go("P", l).transform };
            door.rotatePanelY = Scenes.Go("Y", l).transform;
            door.rotatePanelY.position = new Vector3(0, 1, 0);
            door.OpenTargets.Clear();
            door.CloseTargets.Clear();
            door.closePath = new List<string> { "Lock/Shut" };
            door.openPath = new List<string> { "Lock/Open" };
            door.unloadScene = true;
            // The loader unloadScene calls, off so that a tap on the lock does not load.
            ClickToLoad next = go.AddComponent<ClickToLoad>();
            next.FolderName = "W1";
            next.LoadAssetName = "Done";
            next.enabled = false;
        });
        Scenes.Prefab("W1/Done", go => go.AddComponent<Image>());
        Play(v => Load(v, "Lock"));
        Tap("ToLock");
        Engine.Wait(0.5f);
        System.Func<string, GameObject> lk = n => Find("Panel/Secondary/Lock/" + n);
        // Mid-roll, D0 takes no second click, P has moved above height 0, and D0 still reads 0.
        Click("Canvas/Panel/Secondary/Lock/D0");
        Assert.False(Engine.Click(lk("D0")));
        Assert.True(lk("P").transform.position.y > 0);
        Assert.Equal("0", lk("D0").GetComponent<Text>().text);
        Opened("Secondary/Lock/");
        // After the roll D0 reads 1 and N reads 2, P is back at height 0, and the lock's close-up
        // is hidden while Done is shown.
        Assert.Equal("12", lk("D0").GetComponent<Text>().text + lk("N").GetComponent<Text>().text);
        Assert.Equal(0, lk("P").transform.position.y);
        Assert.False(Find("Panel/Secondary/Lock").activeSelf);
        Assert.True(Find("Panel/Secondary/Done").activeSelf);
    }

    /// <summary>
    /// Puts an InputDoor on the view, with one image key for each entry of keys, the same strings
    /// as the text each key types, a Shown text for the typed code, and the step Typed on opening.
    /// </summary>
    static InputDoor Keypad(Transform v, string correct, params string[] keys)
    {
        InputDoor door = v.gameObject.AddComponent<InputDoor>();
        door.correctText = correct;
        door.keys = Imgs(v, keys);
        door.inputText = keys.ToList();
        door.showNowText = Scenes.Txt("Shown", v);
        door.openTars = Open(v);
        door.closeTars = Shut(v);
        door.steps_Add = "Typed";
        return door;
    }

    [Fact]
    public void KeypadOpensOnTheCodeTypedInAnyOrderAndClears()
    {
        Play(v =>
        {
            InputDoor door = Keypad(v, "312", "0", "1", "2", "3");
            door.canRepeat = false;
            door.clearButton = Scenes.Btn("Clear", v);
        });
        // With canRepeat false, a typed key takes no click until cleared, so the second click on 1
        // fails.
        Tap("1");
        Assert.False(Hit("1"));
        Tap("2");
        Assert.Equal("12", Text("Shown"));
        Tap("Clear");
        Assert.Equal("", Text("Shown"));
        // 123 holds the right digits in another order and does not open; a fourth key empties
        // Shown and the lock is still closed.
        foreach (string k in new[] { "1", "2", "3" })
            Tap(k);
        Assert.Equal("123", Text("Shown"));
        Tap("0");
        Assert.Equal("", Text("Shown"));
        Closed();
        Tap("Clear");
        // After Clear, typing 3, 1, 2 opens the lock and adds Typed, and then the keys take no
        // click.
        foreach (string k in new[] { "3", "1", "2" })
            Tap(k);
        Opened();
        Assert.True(Steps.CheckStep("Typed"));
        Assert.False(Hit("0"));
    }

    [Fact]
    public void ColliderKeypadInCorrectOrderStartsAgainOnAWrongKey()
    {
        Play(v =>
        {
            // Keys 1 and 2 take clicks through colliders, so their images stop catching raycasts,
            // and the code 121 must be typed in order.
            InputDoor door = Keypad(v, "121", "1", "2");
            door.useCollider = door.mustCorrectOrder = true;
            door.keys.ForEach(k => k.AddComponent<BoxCollider2D>());
        });
        Assert.False(F("1").GetComponent<Image>().raycastTarget);
        string shown = "";
        // Taps 2, 1, 1, 2, 2, 1, 2 leave Shown as empty, 1, 1, 12, empty, 1, 12. A wrong key
        // clears the code, except that a wrong 1 starts it again as 1, since 1 is the code's first
        // key. The last tap of 1 then completes 121.
        foreach (string k in new[] { "2", "1", "1", "2", "2", "1", "2" })
        {
            Tap(k);
            shown += Text("Shown") + ",";
        }
        Assert.Equal(",1,1,12,,1,12,", shown);
        Closed();
        Tap("1");
        Opened();
    }

    [Fact]
    public void ColourLockOpensOnceOnTheRightColours()
    {
        Play(v =>
        {
            // Colours cycle red, green, black: C0 starts at index 0, red, and C1 at 2, black, and
            // the lock wants C0 on 1 and C1 on 0.
            ColorKeyDoor door = v.gameObject.AddComponent<ColorKeyDoor>();
            door.colors = new[] { Color.red, Color.green, Color.black };
            door.gos = Imgs(v, "C0", "C1").ToArray();
            door.startColor = new[] { 0, 2 };
            door.correctOrder = new[] { 1, 0 };
            door.openTars = Open(v);
            door.closeTars = Shut(v);
        });
        Assert.Equal(Color.black, F("C1").GetComponent<Image>().color);
        // C0 goes to green, and C1 wraps from black to red, which matches and opens.
        Tap("C0");
        Assert.Equal(Color.green, F("C0").GetComponent<Image>().color);
        Closed();
        Tap("C1");
        Assert.Equal(Color.red, F("C1").GetComponent<Image>().color);
        Opened();
        // Three more taps after opening must not play the opening sound again, so only one
        // OpenDoor line is printed.
        for (int i = 0; i < 3; i++)
            Tap("C0");
        Assert.Single(Engine.printed, p => p.StartsWith("sound OpenDoor"));
    }

    /// <summary>
    /// A dial image with a 2D collider, turned to z degrees.
    /// </summary>
    static GameObject Dial(string name, Transform v, float z)
    {
        GameObject dial = Scenes.Img(name, v).gameObject;
        dial.AddComponent<BoxCollider2D>();
        dial.transform.rotation = Quaternion.Euler(0, 0, z);
        return dial;
    }

    /// <summary>
    /// eulerAngles reports z between 0 and 360, so -0.5 reads as 359.5 and 360 reads as 0.
    /// </summary>
    static float Z(string name) => F(name).transform.eulerAngles.z;

    [Fact]
    public void DialsOpenAtTheRightAnglesAndStaySolvedAfterARestart()
    {
        Play(v =>
        {
            RotateKeyDoor door = Scenes.Go("Dials", v).AddComponent<RotateKeyDoor>();
            door.rotateAngle = 90;
            // C sits within a degree of its key, below 360.
            door.gos = new List<GameObject> { Dial("A", v, 0), Dial("B", v, 180), Dial("C", v, -0.5f) };
            door.correctKeys = new float[] { 90, 360, 0 };
            door.OpenTars = Open(v);
            door.CloseTars = Shut(v);
        });
        // A turns from 0 to 90, its key; B turns from 180 to 270 and the lock stays closed; B's
        // second tap reaches 360, its key, and with C already near 0 the lock opens.
        Taps("A");
        Taps("B");
        Assert.Equal(270, Z("B"), 2);
        Closed();
        Taps("B");
        Opened();
        // A solved dial no longer turns, so A stays at 90.
        Taps("A");
        Assert.Equal(90, Z("A"), 2);
        // The dials' save key is the name of the dial object, and the test expects 6 in it.
        Assert.Equal(6, PlayerPrefs.GetInt("Dials"));
        // After a restart the lock comes back open, B is restored to 0, and A reads 90 after a
        // tap.
        Restart();
        Assert.True(F("Open").activeSelf);
        Assert.Null(F("Shut"));
        Assert.Equal(0, Z("B"), 2);
        Taps("A");
        Assert.Equal(90, Z("A"), 2);
    }

    [Fact]
    public void DialsWaitForTheirStepAndLoseTheirStepWhenTurnedOff()
    {
        Play(v =>
        {
            RotateKeyDoor door = Scenes.Go("Dials", v).AddComponent<RotateKeyDoor>();
            door.rotateAngle = 90;
            door.gos = new List<GameObject> { Dial("A", v, 0) };
            door.correctKeys = new float[] { 90 };
            door.Step_Need = new List<string> { "Power" };
            door.Step_Add = "Turned";
            door.finishCanRotate = true;
            door.OpenTars = Open(v);
            door.CloseTars = Shut(v);
        });
        // Without Power the tap still turns A from 0 to 90 but does not open. The four taps after
        // Power go 180, 270, 0 and 90, opening on the last; had the first tap not turned, four
        // taps would end at 0.
        Taps("A");
        Closed();
        Steps.AddStep("Power");
        Taps("A", 4);
        Opened();
        Assert.True(Steps.CheckStep("Turned"));
        // finishCanRotate lets A turn on to 180, off its key, which removes Turned.
        Taps("A");
        Assert.Equal(180, Z("A"), 2);
        Assert.False(Steps.CheckStep("Turned"));
    }

    /// <summary>
    /// Three sprites shared by the picture tests, so Assert.Same can tell which one an image shows.
    /// </summary>
    static readonly List<Sprite> Pictures = new[] { "P0", "P1", "P2" }.Select(Scenes.Art).ToList();

    /// <summary>
    /// A, B and C start on pictures 0, 0 and 2. checkCounts 2 compares only the first two targets
    /// with CorrectKey 21, so C's picture plays no part.
    /// </summary>
    static PictureKeyDoor PictureLock(Transform v)
    {
        PictureKeyDoor door = v.gameObject.AddComponent<PictureKeyDoor>();
        door.pictures = Pictures;
        door.changeTars = Imgs(v, "A", "B", "C");
        door.picStartNums = new List<int> { 0, 0, 2 };
        door.checkCounts = 2;
        door.CorrectKey = "21";
        door.OpenTars = Open(v);
        door.CloseTars = Shut(v);
        return door;
    }

    static Sprite Pic(string name) => F(name).GetComponent<Image>().sprite;

    [Fact]
    public void PictureLockOpensOnItsFirstPicturesAndThenTakesNoClick()
    {
        Play(v => PictureLock(v));
        Assert.Same(Pictures[2], Pic("C"));
        // A goes from 0 to 1 and then 2, and B goes from 0 to 1, which makes 21 and opens; the
        // solved lock then ignores A, which stays on picture 2.
        Tap("A");
        Assert.Same(Pictures[1], Pic("A"));
        Tap("A");
        Closed();
        Tap("B");
        Opened();
        Tap("A");
        Assert.Same(Pictures[2], Pic("A"));
    }

    [Fact]
    public void PictureLockWithASwitchChecksOnTheSwitch()
    {
        Play(v =>
        {
            PictureKeyDoor door = PictureLock(v);
            // With btnSwitch set, the lock checks only when the switch is tapped, found by the
            // name SwitchButton, and finishClick keeps the pictures changing after it opens.
            door.btnSwitch = Scenes.Img("Go", v).gameObject;
            door.finishClick = true;
        });
        Tap("SwitchButton");
        foreach (string p in new[] { "A", "A", "B" })
            Tap(p);
        Closed();
        Tap("SwitchButton");
        Opened();
        // finishClick lets A change after opening: picture 2 wraps to 0.
        Tap("A");
        Assert.Same(Pictures[0], Pic("A"));
    }

    [Fact]
    public void SwapPiecesNearEachOtherIntoOrder()
    {
        Play(v =>
        {
            // Three pieces sit at x 0, 1 and 2; a swap needs the two pieces within 1.5 of each
            // other, and the order to reach is 201.
            MoveToOpen door = v.gameObject.AddComponent<MoveToOpen>();
            door.moveTars = Imgs(v, "M0", "M1", "M2");
            for (int i = 0; i < 3; i++)
                door.moveTars[i].transform.position = new Vector3(i, 0, 0);
            door.maxDistance = 1.5f;
            door.correctOrder = "201";
            door.openTars = Open(v);
            door.closeTars = Shut(v);
        });
        // One tap selects M0 and tints it red, and a second tap deselects it back to white.
        Tap("M0");
        Assert.Equal(Color.red, F("M0").GetComponent<Image>().color);
        Tap("M0");
        Assert.Equal(Color.white, F("M0").GetComponent<Image>().color);
        // M0 and M1 are 1 apart, within 1.5, so they swap places: M0 moves to x 1 and M1 to x 0.
        Tap("M0");
        Tap("M1");
        Engine.Wait(0.3f);
        Assert.Equal(new[] { 1f, 0f }, new[] { F("M0").transform.position.x, F("M1").transform.position.x });
        // M1 at 0 and M2 at 2 are 2 apart, past 1.5, so M2 stays at 2 and the lock stays closed.
        Tap("M1");
        Tap("M2");
        Engine.Wait(0.3f);
        Assert.Equal(2, F("M2").transform.position.x);
        Closed();
        Tap("M1");
        Tap("M0");
        Tap("M2");
        Opened();
        // After the last swaps M0 ends at x 2, and the solved pieces take no click.
        Assert.Equal(2, F("M0").transform.position.x);
        Assert.False(Hit("M1"));
    }
}
