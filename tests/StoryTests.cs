/*
 * Story tests that each build a small scene with helpers from EffectViews, then drive it with
 * taps, timed waits, tools and restarts. Scenes.Prefab registers a prefab under a folder path, and
 * Play or PlayRead builds the starting view. Door links the two: it puts a ClickToLoad in the view
 * that loads one of those prefabs. Assertions check object states under path prefixes, tool use
 * counts, the PlayerPrefs save and Engine.errors. Restart checks that the state survives a reload.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : EffectViews
{
  /// <summary>
  /// Adds a ClickToLoad named name to the view that loads asset from folder W1. With main true the
  /// loaded scene is checked under Mains/, as Top is; with the default false it is checked under
  /// Secondary/, as W1Clock is.
  /// </summary>
  static void Door(Transform view, string name, string asset, bool main = false)
  {
    var c = On<ClickToLoad>(name, view);
    c.IsMain = main;
    c.FolderName = "W1";
    c.LoadAssetName = asset;
  }

  [Fact]
  public void NightMakesTheGirlAngry()
  {
    Scenes.Prefab("W1/Top", top =>
    {
      Transform t = top.AddComponent<Image>().transform, day = G("Day", t).transform;
      var c = On<ChangeDayNight>("Paint", day);
      c.un = "画笔";
      c.paintingTool = G("Pen", day, false).transform;
      c.drawOutThings = G("Out", day, false).transform;
      c.tar = G("Night", t, false).transform;
      var g = On<AngryGirl>("Girl", c.tar);
      g.eyeLight1 = G("Eye1", c.tar, false).transform;
      g.eyeLight2 = G("Eye2", c.tar, false).transform;
      g.eyeLight2.GetComponent<Image>().color = new Color(1, 0, 0);
      foreach (string w in "ToW1D ToW3D ToW1N ToW3N".Split(' '))
        G(w, t, w[4] == 'D');
    });
    PlayRead(view => Door(view, "Up", "Top", true));
    Tap("Up");
    // The first Paint tap comes before the tool 画笔 is given, so Day/Out is still asserted negative
    // after it.
    Taps("Mains/Top/Day/", "Paint");
    Engine.Wait(0.5f);
    Is("-Day/Out", "Mains/Top/");
    // 画笔 is given with 2 uses; the restart check at the end expects 1 left after the one paint.
    Use("画笔", 2);
    Taps("Mains/Top/Day/", "Paint");
    Engine.Wait(0.5f);
    Is("+Day/Pen +Day/Out +ToW1N +ToW3N -ToW1D -ToW3D", "Mains/Top/");
    Engine.Wait(1);
    Is("-Day +Night -Day/Pen -Day/Out +Night/Eye1", "Mains/Top/");
    Engine.Wait(1.3f);
    // xUnit compares to 2 decimal places, so the eye's x scale must be 3.00 about 2.8 seconds
    // after the second Paint tap.
    Assert.Equal(3, Find("Panel/Mains/Top/Night/Eye2").transform.localScale.x, 2);
    Color eye = Find("Panel/Mains/Top/Night/Eye2").GetComponent<Image>().color;
    Assert.Equal((1f, 0f, 0f), (eye.r, eye.g, eye.b));
    Is("+AngryGirlLightMask(Clone)", "Mains/");
    Engine.Wait(1);
    Is("~Top +W1N", "Mains/");
    Saved("Top/Night", "Top/ToW1N");
    Assert.Empty(Engine.errors);
    // After the restart only W1N is expected under Mains/, and the toolbar's 画笔 keeps the use
    // count reduced from 2 to 1.
    Restart();
    Is("+W1N", "Mains/");
    Assert.Equal(1, Find("Panel/ToolBar/Viewport/Content/画笔").GetComponent<ClickOnTools>().useTimes);
  }

  [Fact]
  public void SeedAndGemCleanTheRoom()
  {
    Scenes.Prefab("W1/W1Clock", clock =>
    {
      Transform t = clock.AddComponent<Image>().transform;
      On<PickUpTool>("Seed", t).step_Add = "SeedGet";
      var gem = On<PickUpTool>("Gem", t);
      gem.step_Add = "GemGet";
      // Taking the gem opens Clean, which carries a CleanW1N with isDay set.
      gem.open = [G("Clean", t, false)];
      gem.open[0].AddComponent<CleanW1N>().isDay = true;
    });
    Play(view => Door(view, "Clock", "W1Clock"));
    Tap("Clock");
    Taps("Secondary/W1Clock/", "Gem");
    Engine.Wait(1);
    Taps("Secondary/W1Clock/", "Seed");
    Engine.Wait(1);
    Is("+W1Clock/Clean", "Secondary/");
    Is("+W1D", "Mains/");
    Restart();
    Tap("Clock");
    Engine.Wait(1.2f);
    // 1.2 seconds after the restart and the Clock tap, Curtain1 must sit at world x -1 exactly.
    Assert.Equal(-1, Find("Panel/Mains/Curtain1").transform.position.x);
    Is("+Curtain2 -W1D", "Mains/");
    Engine.Wait(1.4f);
    Is("~W1D ~Curtain1 ~Curtain2 +WW1D", "Mains/");
    Is("~W1Clock", "Secondary/");
    Saved("W2D/ToWW1D", "W4N/ToWW1N");
    Assert.Empty(Engine.errors);
    Restart();
    Is("+WW1D", "Mains/");
  }

  [Fact]
  public void EyeAndMeatFollowSteps()
  {
    // Both keys are set before PlayRead so the WW1N scene starts at night with W1Clean at 6.
    PlayerPrefs.SetString("DayNight", "Night");
    PlayerPrefs.SetInt("W1Clean", 6);
    PlayRead(view =>
    {
      On<EyeCheck>("Eye", view);
      G("BlackHand", view, false);
      G("黄色宝石", view, false);
      G("ClckLoad", view);
      On<Put>("Moon", view).step_Add = "PutMoon";
      On<Put>("Sun", view).step_Add = "PutSun";
      On<Put>("Wood", view).step_Add = "Fire";
      On<CookMeat>("Fire", view).step = "Fire";
    }, "W1/WW1N");
    // Eye, Moon, Eye: the Moon put lies between two Eye taps, and afterwards BlackHand is asserted
    // negative.
    Taps("Mains/WW1N/", "Eye", "Moon", "Eye");
    Is("-BlackHand", "Mains/WW1N/");
    Use("冻肉");
    Taps("Mains/WW1N/", "Fire", "Sun", "Eye");
    Engine.Wait(0.1f);
    Is("+BlackHand +黄色宝石 ~ClckLoad", "Mains/WW1N/");
    Taps("ToolBar/Viewport/Content/", "冻肉");
    // Wood adds the step Fire that CookMeat's step names; tapping Fire right after it must not yet
    // put 熟肉 in the save.
    Taps("Mains/WW1N/", "Wood", "Fire");
    Assert.DoesNotContain("熟肉", PlayerPrefs.GetString("Y1"));
    // Only a fresh selection of 冻肉 followed by Fire puts 熟肉 into the save, under the
    // Secondary/W3Drawer path.
    Taps("ToolBar/Viewport/Content/", "冻肉");
    Taps("Mains/WW1N/", "Fire");
    Assert.Contains("Secondary/W3Drawer/熟肉", PlayerPrefs.GetString("Y1"));
    Saved("W3D/Meat2");
  }

  [Fact]
  public void HardShakesDropAppleThenGem()
  {
    Play(view =>
    {
      var t = On<TreeShake>("Tree", view);
      // Builds six sprites named T0 to T5, one per character of "012345".
      t.sps = [.. "012345".Select(i => Scenes.Art("T" + i))];
      t.apple = G("Apple", view, false).transform;
      t.gem = G("Gem", view, false).transform;
      t.pos = G("Ground", view).transform;
      t.pos.position = new Vector3(2, -3, 0);
    });
    // The fixed seed makes the random shake repeatable, so the first tap can expect sprite T5.
    Random.InitState(89);
    Tap("Tree");
    Assert.Equal("T5", V("Tree").GetComponent<Image>().sprite.texture.name);
    Engine.Wait(1.3f);
    Assert.Equal("T0", V("Tree").GetComponent<Image>().sprite.texture.name);
    Tap("Tree");
    Tap("Tree");
    Engine.Wait(0.1f);
    // Three taps so far and Apple is still negative; the fourth drops it onto Ground at (2, -3,
    // 0).
    Is("-Apple");
    Tap("Tree");
    Engine.Wait(1.3f);
    Assert.Equal(new Vector3(2, -3, 0), V("Apple").transform.position);
    Is("-Gem");
    // Taps five and six drop the gem onto the same ground point.
    Tap("Tree");
    Tap("Tree");
    Engine.Wait(1.3f);
    Assert.Equal(new Vector3(2, -3, 0), V("Gem").transform.position);
    // Once 木材 is given, a tap leaves the tree on sprite T0.
    Use("木材");
    Tap("Tree");
    Assert.Equal("T0", V("Tree").GetComponent<Image>().sprite.texture.name);
  }
}
