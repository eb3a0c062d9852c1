// Stand-in for the Unity engine's UI and scene loading: only what the game scripts and the example call.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }

    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.scene;
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        public static void LoadSceneAsync(string sceneName) => Engine.Load(sceneName);
    }
}
