// Stand-in for the Unity engine: UnityEngine.SceneManagement (load a scene by build index, the active
// scene), and UnityEngine.Networking and UnityEngine.Playables, which the scripts only name in a using.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Loads at the end of the frame, as Unity does.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}
