using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockTests : Game
{
    static void NumberLock(Transform view)
    {
        NumKeyDoor door = view.gameObject.AddComponent<NumKeyDoor>();
        door.Keys = new List<GameObject> { Scenes.Txt("D0", view, "0").gameObject, Scenes.Txt("D1", view, "0").gameObject };
        door.CorrectKey = "12";
        door.Step_Add = "DrawerOpen";
        door.OpenTargets = new List<GameObject> { Scenes.Img("Open", view, false).gameObject };
        door.CloseTargets = new List<GameObject> { Scenes.Img("Shut", view).gameObject };
    }

    [Fact]
    public void NumberLockOpensOnTheRightDigitsAndIsSaved()
    {
        Play(NumberLock);
        Tap("D0");
        Tap("D1");
        Tap("D1");
        Assert.Equal(new[] { "1", "2" }, new[] { "D0", "D1" }.Select(d => Find("Panel/Mains/W1D/" + d).GetComponent<Text>().text));
        Engine.Wait(0.5f);
        Assert.True(Find("Panel/Mains/W1D/Open").activeSelf);
        Assert.Null(Find("Panel/Mains/W1D/Shut"));
        Assert.True(Steps.CheckStep("DrawerOpen"));
        string saved = PlayerPrefs.GetString("Y1");
        Assert.Contains("DrawerOpen", saved);
        Assert.Contains("Mains/W1D/Open", saved);
        Assert.Contains("Mains/W1D/Shut", saved);
        Assert.Empty(Engine.errors);
    }
}
