/*
 * Tests for scripted scene effects. Each one builds a view prefab with the components under test,
 * starts the game, clicks and waits on the Engine clock, and then checks which objects are shown,
 * hidden or gone. The EffectViews helpers add components on new Image children of the view and
 * read objects back under Mains/W1D. They also check which paths were saved to the "Y1"
 * PlayerPrefs string. Dispose runs after every test and fails it if any callback recorded an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class EffectViews : Game, IDisposable
{
  // No exception inside a callback.
  public void Dispose() => Assert.Empty(Engine.errors);

  /// <summary>
  /// Adds the component under test to a new Image child of the view, so every effect target is also
  /// a clickable Image.
  /// </summary>
  protected static T On<T>(string name, Transform view, bool active = true) where T : Component => G(name, view, active).AddComponent<T>();

  protected static GameObject G(string name, Transform view, bool active = true) => Scenes.Img(name, view, active).gameObject;

  protected static GameObject V(string name) => Find("Panel/Mains/W1D/" + name);

  // "+A -B ~C": A shown, B hidden, C gone.
  protected static void Is(string states, string view = "Mains/W1D/")
  {
    foreach (string s in states.Split(' '))
    {
      GameObject go = Find("Panel/" + view + s.Substring(1));
      Assert.True(s[0] == '~' ? go == null : go.activeSelf == (s[0] == '+'), s);
    }
  }

  protected static void Saved(params string[] paths)
  {
    // The check is by substring. Saved("W1D/Note") passes when "Mains/W1D/Note" appears anywhere
    // in the saved string.
    foreach (string p in paths)
      Assert.Contains("Mains/" + p, PlayerPrefs.GetString("Y1"));
  }

  // Play once Tips.xml is read.
  protected static void PlayRead(Action<Transform> build, string view = "W1/W1D")
  {
    // The view prefab is registered again at the given path with an Image, and the build callback
    // adds the test's objects to it before play starts.
    Scenes.Prefab(view, go => build(go.AddComponent<Image>().transform));
    Play();
  }

  protected static void Taps(string view, params string[] names)
  {
    foreach (string n in names)
      Click("Canvas/Panel/" + view + n);
  }

  protected static void Use(string tool, int times = 1)
  {
    // The tool is registered with the same name for both of its first two arguments and a use
    // count, then selected by clicking its slot in the toolbar Content.
    Tools.InitTool(tool, tool, ToolType.Normal, times, "", "");
    Click("Canvas/Panel/ToolBar/Viewport/Content/" + tool);
  }
}

public class EffectTests : EffectViews
{
  const string Mask = "Canvas/Panel/DialogueMask";

  static string Line => Find("Panel/DialogueMask/Content").GetComponent<Text>().text;

  static Vector3 At(string who) => Find("Panel/DialogueMask/" + who).transform.position;

  /// <summary>
  /// Builds a dialogue with one line key and one speaker index. Index 0 is character A and 1 is B
  /// in the DialogueMask prefab.
  /// </summary>
  static ClickToShowDialogue Talk(string name, Transform view, string line, int who)
  {
    var d = On<ClickToShowDialogue>(name, view);
    d.dialogueIndexes = [line];
    d.order = [who];
    return d;
  }

  [Fact]
  public void DialogueTypesLinesInTurnAndEnds()
  {
    PlayRead(view =>
    {
      var d = Talk("Girl", view, "D1", 0);
      d.dialogueIndexes.Add("D2");
      d.order.Add(1);
      d.open = G("Note", view, false);
      d.close = G("Old", view);
    });
    Tap("Girl");
    Engine.Wait(1.8f);
    Assert.Equal("Who", Line);
    Assert.Equal(-2, At("A").x);
    Click(Mask);
    Assert.Equal("Who is there?", Line);
    Click(Mask);
    Engine.Wait(2);
    Assert.Equal("Only me.", Line);
    Assert.Equal(new[] { -5f, 2 }, new[] { At("A").x, At("B").x });
    Click(Mask);
    Engine.Wait(0.5f);
    Is("+Note ~Old");
    Saved("W1D/Note", "W1D/Old");
    Tap("Girl");
    Engine.Wait(1);
    Assert.Null(Find("Panel/DialogueMask"));
  }

  [Fact]
  public void DialogueStartsByItselfOrAgain()
  {
    // LC_ALL is set to Japanese for this test and restored in finally, so other tests keep their
    // language. The auto-started line must then come out in Japanese.
    string lang = Environment.GetEnvironmentVariable("LC_ALL");
    Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
    try
    {
      PlayRead(view =>
      {
        Talk("Girl", view, "D1", 0).autoStart = true;
        var d = Talk("Boy", view, "D2", 1);
        // Boy may talk again and saves nothing. After it ends Old is gone but absent from "Y1",
        // and a second tap opens the mask again.
        d.repeat = d.doNotSave = true;
        d.close = G("Old", view);
      });
      Engine.Wait(2);
      Assert.Equal("誰かいるの？", Line);
      Click(Mask);
      Engine.Wait(0.5f);
      Tap("Boy");
      Engine.Wait(2.5f);
      Click(Mask);
      Engine.Wait(0.5f);
      Is("~Old");
      Assert.DoesNotContain("Old", PlayerPrefs.GetString("Y1"));
      Tap("Boy");
      Engine.Wait(1);
      Assert.NotNull(Find("Panel/DialogueMask"));
      }
    finally
    {
      Environment.SetEnvironmentVariable("LC_ALL", lang);
    }
  }

  [Fact]
  public void ThingsAppearFlipAndFollowPrefs()
  {
    // Only Y1Door is set. Shelf needs just that pref, so Cup shows and Dust hides. Shelf2 also
    // needs Y1Gate, so Key stays hidden and Web stays shown.
    PlayerPrefs.SetInt("Y1Door", 6);
    PlayRead(view =>
    {
      var s = On<DisappearSeconds>("Stain", view);
      s.UsingName = "抹布";
      s.SecondsToDisappear = 0.4f;
      s.stepAdd = "Wiped";
      s.acPlayOnEnable = false;
      s.ac = new AudioClip { name = "Wipe" };
      s.openPath = "Mains/W1D/Clean";
      s.closePath = "Mains/W1D/Dirt";
      G("Clean", view, false);
      G("Dirt", view);
      s = Scenes.Txt("Smoke", view).gameObject.AddComponent<DisappearSeconds>();
      s.DisappearByMyself = s.IsText = true;
      s.IsDestory = false;
      s.DisappearMyselfTime = 1;
      s.ac = new AudioClip { name = "Puff" };
      On<ShowDialogue>("Bubble", view).show = G("Talk", view, false);
      On<PlantFlowerGrow>("Flower", view).autoShow = G("Fruit", view, false);
      On<ShowOrHide>("Lamp", view).tar = G("Light", view, false);
      var r = On<RollBack>("Card", view);
      r.changeObj = G("Back", view, false);
      r.open = G("Prize", view, false);
      r.close = G("Lock", view);
      var p = On<ShowByPrefs>("Shelf", view);
      p.showPrefs = ["Y1Door"];
      p.showTars = [G("Cup", view, false)];
      p.hideTars = [G("Dust", view)];
      p = On<ShowByPrefs>("Shelf2", view);
      p.showPrefs = ["Y1Door", "Y1Gate"];
      p.showTars = [G("Key", view)];
      p.hideTars = [G("Web", view, false)];
      var l = On<ShowByLanguage>("Sign", view);
      l.chinese = G("Zh", view);
      l.english = G("En", view);
      l.japanese = G("Ja", view);
      On<MoveUp>("Lift", view);
    });
    Is("+Bubble +Cup -Dust -Key +Web -Zh +En -Ja");
    Tap("Lamp");
    Is("+Light");
    Tap("Lamp");
    // The first tap on Stain, before the cloth tool is used, leaves it in place. Stain shows as
    // still there after the waits.
    Tap("Stain");
    Tap("Card");
    Tap("Lift");
    Engine.Wait(0.42f);
    // At 0.42 s the card is mid-flip, with scale x at 0. By then Prize and Back are shown and Lock
    // is destroyed.
    Assert.Equal(0, V("Card").transform.localScale.x, 2);
    Is("-Light +Back +Prize ~Lock");
    Engine.Wait(0.6f);
    // Smoke hides itself after one second without being destroyed, because IsDestory is false.
    // Lift ends 1 unit lower.
    Is("~Card -Bubble +Talk ~Flower +Fruit -Smoke +Stain");
    Assert.Equal(1, V("Back").transform.localScale.x);
    Assert.Equal(-1, V("Lift").transform.position.y, 3);
    Use("抹布");
    Tap("Stain");
    Engine.Wait(0.5f);
    Is("~Stain +Clean ~Dirt");
    Assert.True(Steps.CheckStep("Wiped"));
    Saved("W1D/Flower", "W1D/Fruit", "W1D/Stain", "W1D/Clean", "W1D/Dirt");
    // Each clip is printed exactly once, so the self-hiding Smoke and the wiped Stain play their
    // sound a single time.
    Assert.Equal(new[] { "sound Puff at 1", "sound Wipe at 1" }, Engine.printed.Where(l => l.Contains("Puff") || l.Contains("Wipe")));
  }

  [Fact]
  public void AnimationsReachTheirValues()
  {
    PlayerPrefs.SetInt("W4NTNumFinish", 6);
    Play(view =>
    {
      var s = On<Shake>("Shake", view);
      s.shakeX = true;
      s.randomDuration = false;
      s.XS = 2;
      s.duration = 1;
      var f = On<AutoFade>("Fade", view);
      f.startColor = Color.clear;
      f.time = f.ScaleY = 0.5f;
      var a = On<AutoScale>("Scale", view);
      a.scaleY = true;
      a.scaleValue = 2;
      a.scaleTime = 0.5f;
      On<Move_Up_Down>("Bob", view);
      var w = On<Move_Rotate_Auto>("Wheel", view);
      w.rotateAngle = 90;
      w.rotateTime = 0.5f;
      w.stay = true;
      On<Rotate_OnceEnable>("Wag", view).destory = true;
      var b = On<ButtonRotaeManage>("Dial", view);
      b.btn1 = Scenes.Btn("Left", view);
      b.btn2 = Scenes.Btn("Right", view);
      b.rotationTar = b.transform;
      On<NextMain>("Arrow", view);
      On<NextMain>("Up", view).toTop = true;
      On<RainDown>("Rain", view).tr = G("Ground", view).transform;
      view.Find("Ground").position = new Vector3(0, -3, 0);
      var l = On<LDDRotate>("Dog", view);
      l.ld = new AudioClip { name = "Bark" };
      l.dog = new AudioClip { name = "Dog" };
      l.ldk = G("Head", view).transform;
      l.ldd = G("Tail", view).transform;
      l.d = G("Bone", view).transform;
      l.d.position = new Vector3(1, 0, 0);
      l.gameObject.AddComponent<LDSound>().ld = l.ld;
    });
    var left = V("Left").GetComponent<Button>();
    // Both sides go through R, so the expected values are the two-decimal readings after play
    // starts.
    Assert.Equal(R(1.77f, 1, 1.5f, 2, 1.09f, 86.4f, 22.5f, 0.06f, 0.06f, -1.5f, 353.6f, -0.51f), R(T("Shake").localScale.x, Alpha("Fade"),
      T("Fade").localScale.y, T("Scale").localScale.y, T("Bob").position.y, Z("Wheel"), Z("Wag"), T("Arrow").position.x, T("Up").position.y, T("Rain").position.y, Z("Head"), T("Tail").position.x));
    Assert.Equal(Color.green, V("Up").GetComponent<Image>().color);
    Assert.False(V("Wheel").GetComponent<Image>().raycastTarget);
    // Tapping Left disables it until about 0.24 s later and turns the dial to 90. Tapping Right
    // turns it back to 0.
    Tap("Left");
    Assert.False(left.interactable);
    Engine.Wait(0.24f);
    Assert.True(left.interactable);
    Assert.Equal(R(1.95f, 0.73f, 1.73f, 90, 90, 10.8f, 0, -2.28f), R(T("Shake").localScale.x, Alpha("Fade"), T("Scale").localScale.y, Z("Wheel"), Z("Dial"), Z("Wag"), T("Arrow").position.x, T("Rain").position.y));
    Tap("Right");
    Tap("Dog");
    Engine.Wait(0.4f);
    Assert.Equal(R(0, -0.6f), R(Z("Dial"), T("Rain").position.y));
    Engine.Wait(1.1f);
    // Bob and Wag are gone by the end, and a restart brings Wheel back to a z angle of 0.
    Is("~Bob ~Wag");
    Assert.Equal(new[] { "sound Bark at 1", "sound Bark at 1", "sound Dog at 1" }, Engine.printed.Where(l => l.Contains("sound B") || l.Contains("Dog")));
    Assert.Empty(Engine.errors);
    Restart();
    Engine.Wait(1);
    Assert.Equal(0, Z("Wheel"));
  }

  static Transform T(string name) => V(name).transform;

  static float Z(string name) => T(name).eulerAngles.z;

  static float Alpha(string name) => V(name).GetComponent<Image>().color.a;

  /// <summary>
  /// Rounds to two decimals so float animation values compare exactly. For example, 1.7712 becomes
  /// 1.77.
  /// </summary>
  static float[] R(params float[] values) => values.Select(v => (float)Math.Round(v, 2)).ToArray();
}
