// Engine stand-in (written for this project): SceneManager over the scenes that the game's start registers in
// build order. Loading destroys what is not DontDestroyOnLoad and builds the new scene at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Index;
        public string name { get { return m_Index >= 0 && m_Index < PlayerLoop.s_Scenes.Count ? PlayerLoop.s_Scenes[m_Index].name : ""; } }
    }

    public static class SceneManager
    {
        internal static int s_Active = -1;
        public static Scene GetActiveScene() { return new Scene { m_Index = s_Active }; }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= PlayerLoop.s_Scenes.Count) { Debug.LogError("Scene " + sceneBuildIndex + " couldn't be loaded"); return; }
            PlayerLoop.RequestScene(sceneBuildIndex);
        }
        public static void LoadScene(string sceneName)
        {
            for (int i = 0; i < PlayerLoop.s_Scenes.Count; i++)
                if (PlayerLoop.s_Scenes[i].name == sceneName) { PlayerLoop.RequestScene(i); return; }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
