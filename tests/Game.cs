// The one scene helper of the tests: each test is a new player on the example's scenes and prefabs,
// with its own PlayerPrefs file; a level's view is a prefab built by the test and loaded by the game.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
    // The local web server, which the game reaches through http_proxy as it would the real servers.
    static Game()
    {
        // The prefs file is named by process id, so test processes running at the same time keep
        // separate files.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Environment.ProcessId + ".json");
        Engine.log = TextWriter.Null;
        // Port 0 lets the system pick a free port, which is released again so the web server can
        // take it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        WebServer.Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    protected Game()
    {
        // Every test starts from a reset engine, empty prefs and steps, level 1 and no tool in
        // hand.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Steps.ClearSteps();
        GameStart.level = 1;
        Tools.usingTool = null;
        Scenes.Setup();
    }

    // The menu, looked at for 0.2 s and until it has read Tips.xml.
    protected static void Menu()
    {
        float until = Time.time + 0.19f;
        Engine.LoadScene(0);
        Until(() => Time.time > until && ReadXml.tipsAll.Count > 0);
    }

    protected const string View = "Canvas/Panel/Mains/W1D/";

    // From the menu into level 1, whose day view holds what build puts there.
    protected static void Play(Action<Transform> build = null)
    {
        if (build != null)
            Scenes.Prefab("W1/W1D", go =>
            {
                go.AddComponent<UnityEngine.UI.Image>();
                build(go.transform);
            });
        Menu();
        Click("Canvas/Panel/SM/Play");
        Engine.Wait(0.5f);
    }

    protected static GameObject Find(string path)
    {
        Transform t = GameObject.Find("/Canvas").transform.Find(path);
        return t == null ? null : t.gameObject;
    }

    protected static void Click(string path)
    {
        // A click that nothing takes fails here, named by its path; one frame then runs whatever
        // the click set off.
        Assert.True(Engine.Click(GameObject.Find("/" + path)), path);
        Engine.Tick();
    }

    protected static void Tap(string name)
    {
        Click(View + name);
    }

    // A new run of the player on the same prefs file, back into level 1.
    protected static void Restart()
    {
        Assert.Empty(Engine.errors);
        Engine.Reset();
        Steps.ClearSteps();
        Tools.usingTool = null;
        Play();
    }

    // Frames with real time between them until done holds: answers from the local web server take time.
    protected static void Until(Func<bool> done)
    {
        // Runs at most 500 rounds of 10 ms, about 5 s, after which done must hold.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Thread.Sleep(10);
            Engine.Tick();
        }
        Assert.True(done());
    }
}
