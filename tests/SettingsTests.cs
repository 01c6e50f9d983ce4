/*
 * Covers the settings drawer, music and sound, the escape screen with level chaining, and the
 * network helpers. Each test starts the game or menu, acts through clicks, taps and waits, then
 * checks positions, active states, prefs, printed log lines and Engine.errors. The network tests
 * change process-wide settings: the default web proxy, the LC_ALL variable and the reported
 * reachability. They restore these in finally blocks, so later tests see the originals.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Game
{
    /// <summary>
    /// Path prefix for the buttons inside the settings drawer.
    /// </summary>
    const string Things = "Canvas/Panel/Options/Mask/Things/";

    [Fact]
    public void GearSlidesTheSettingsIdleHidesThemAndTheirButtonsWork()
    {
        Play();
        Transform things = Find("Panel/Options/Mask/Things").transform;
        // The drawer's x while it is shown, used to check its return.
        float shown = things.position.x;
        // The first gear click slides the drawer to x = 5 and hides Mask.
        Click("Canvas/Panel/Options/Gear");
        Engine.Wait(0.7f);
        Assert.Equal(5, things.position.x);
        Assert.False(Find("Panel/Options/Mask").activeSelf);
        // A second click brings it back. About 4 s later it is at x = 5 again with no further
        // input.
        Click("Canvas/Panel/Options/Gear");
        Engine.Wait(2.5f);
        Assert.Equal(shown, things.position.x);
        Engine.Wait(1.5f);
        Assert.Equal(5, things.position.x);
        Click("Canvas/Panel/Options/Gear");
        Engine.Wait(0.7f);
        Click(Things + "ShopButton/ShopButton");
        Assert.True(Find("Panel/ShopRoot/CreateGoldPanel").activeInHierarchy);
        Click(Things + "Menu");
        // Menu loads build index 0.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void VolumeSliderSetsTheMusicAndOneSoundsManagerPlaysAcrossScenes()
    {
        Menu();
        SoundsManager sounds = SoundsManager.instance;
        Click("Canvas/Panel/SM/Play");
        Engine.Wait(2.5f);
        // Setting the slider's value runs its change handler at once, so the volume can be read on
        // the next line.
        Find("Panel/Options/Mask/Things/Volume").GetComponent<Slider>().value = 0.3f;
        Assert.Equal(0.3f, sounds.audiosource.volume);
        Click(Things + "Menu");
        Engine.Wait(2.5f);
        // Loading the menu again keeps the same SoundsManager instance.
        Assert.Same(sounds, SoundsManager.instance);
        sounds.PauseMusic();
        Assert.False(sounds.audiosource.isPlaying);
        sounds.PlayMusic();
        Assert.True(sounds.audiosource.isPlaying);
        // "sound Bubble at 0.3" shows that effects follow the slider too, and the music resumes at
        // the new 0.3 volume.
        Assert.Equal(new[] { "sound Pick at 1", "music BGM plays at 1", "sound Bubble at 0.3", "music pauses", "music BGM plays at 0.3" },
            Engine.printed.FindAll(l => l.StartsWith("sound") || l.StartsWith("music")));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Builds a hidden Escape screen whose Texts start raised to y = 10, a hidden DoorOpen, and a
    /// Door button that activates Escape.
    /// </summary>
    static void EscapeView(Transform view)
    {
        GameObject escape = Scenes.Go("Escape", view, false);
        escape.AddComponent<EscapeEnable>().sceneName = "W1D";
        escape.AddComponent<UIDO>();
        Transform texts = Scenes.Go("Texts", escape.transform).transform;
        texts.position = new Vector3(0, 10, 0);
        Scenes.Btn("Back", texts);
        Scenes.Btn("Next", texts);
        Scenes.Img("DoorOpen", view, false);
        Scenes.Btn("Door", view, escape, "SetActive", true);
    }

    [Fact]
    public void EscapeScreenDropsInBackGoesToTheMenuNextPlaysTheOpenedLevel()
    {
        // The Y2 prefab gets a Next button bound to NextLevel on a UIDO added to its root.
        Scenes.Prefab("Y2/Y2", go => Scenes.Btn("Next", go.transform, go.AddComponent<UIDO>(), "NextLevel"));
        Play(EscapeView);
        Tap("Door");
        Engine.Wait(1.1f);
        Assert.Contains("sound Congratulations at 1", Engine.printed);
        Assert.True(Find("Panel/Mains/W1D/DoorOpen").activeSelf);
        Assert.False(Find("Panel/BackToMain").activeSelf);
        // Opening the escape screen drops Texts from y = 10 to 0 and hides BackToMain.
        Assert.Equal(0, Find("Panel/Mains/W1D/Escape/Texts").transform.position.y);
        Tap("Escape/Texts/Back");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Click("Canvas/Panel/SM/Levels");
        Click("Canvas/Panel/LC/L2");
        Engine.Wait(0.5f);
        Assert.True(Find("Panel/Mains/Y2").activeInHierarchy);

        // The second pass goes through Next instead of Back.
        Restart();
        Tap("Door");
        Tap("Escape/Texts/Next");
        Engine.Wait(4);
        // Next moves play to level 2, saves 6 under "Level1" and leaves the drawer hidden at x =
        // 5.
        Assert.Equal(2, GameStart.level);
        Assert.Equal(6, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(5, Find("Panel/Options/Mask/Things").transform.position.x);
        // Y2's own Next saves "Level2", sets "GameStart" to 3 and shows Y3.
        Click("Canvas/Panel/Mains/Y2/Next");
        Engine.Tick();
        Assert.Equal(6, PlayerPrefs.GetInt("Level2"));
        Assert.Equal(3, PlayerPrefs.GetInt("GameStart"));
        Assert.True(Find("Panel/Mains/Y3").activeInHierarchy);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Waits with Until for the task to complete, after which Result returns without blocking.
    /// </summary>
    static T Answer<T>(Task<T> task)
    {
        Until(() => task.IsCompleted);
        return task.Result;
    }

    // A web server of its own, reached as the shared one is (through the proxy), then stopped.
    [Fact]
    public void NetworkTimeAddressAndCountryComeFromTheServerAndNothingWhenItIsDown()
    {
        // Binding to port 0 lets the system pick a free port, which is read and then released so
        // WebServer can take it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        WebServer server = WebServer.Start(port, AppContext.BaseDirectory + "data");
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // Requests that use the default proxy now reach the local server.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        try
        {
            // The returned time must be within 5 s of the clock.
            Assert.InRange(Answer(NetworkManager.GetTimeAsync()).ToUniversalTime(), DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow.AddSeconds(5));
            Assert.Equal("127.0.0.1", Answer(NetworkManager.GetIP()).Trim());
            Assert.Equal("CN", Answer(NetworkManager.GetLocationCode("1.2.4.8")));
            // With the server stopped, the helpers are expected to return DateTime.MinValue or
            // empty strings rather than throw.
            server.Stop();
            Assert.Equal(DateTime.MinValue, Answer(NetworkManager.GetTimeAsync()));
            Assert.Equal("", Answer(NetworkManager.GetIP()));
            Assert.Equal("", Answer(NetworkManager.GetLocationCode("1.2.4.8")));
        }
        finally
        {
            WebRequest.DefaultWebProxy = proxy;
        }
    }

    [Fact]
    public void AChinesePlayerWithoutNetworkGetsTheNetworkPanel()
    {
        string lang = Environment.GetEnvironmentVariable("LC_ALL");
        NetworkReachability reachability = Application.internetReachability;
        try
        {
            // Only a Chinese locale with no network is expected to show the panel.
            foreach ((string language, NetworkReachability net, bool panel) in new[] {
                ("zh_CN.UTF-8", NetworkReachability.NotReachable, true),
                ("en_US.UTF-8", NetworkReachability.NotReachable, false),
                ("zh_CN.UTF-8", NetworkReachability.ReachableViaLocalAreaNetwork, false) })
            {
                Environment.SetEnvironmentVariable("LC_ALL", language);
                Application.internetReachability = net;
                // Restart reruns the start-up check under the new locale and reachability, and the
                // 5 s wait lets it finish.
                Restart();
                Engine.Wait(5f);
                Assert.Equal(panel, Find("Panel/NetWorkRequest") != null);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", lang);
            Application.internetReachability = reachability;
        }
        Assert.Empty(Engine.errors);
    }
}
