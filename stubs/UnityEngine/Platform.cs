// Stand-in for the Unity engine's platform services: Debug, Application, Input, AudioSource, Animator (states with
// a length and animation events the example attaches), Camera, Canvas, and scene loading (SceneManager, built by
// the example through sceneLoaded). Analytics prints its events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger = new Logger();

        public static void Log(object message)
        {
            if (logger.logEnabled) Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-save");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The folder of saved data; it exists once asked for, as on a device.</summary>
        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    public enum KeyCode
    {
        A,
        D
    }

    public static class Input
    {
        /// <summary>There is no keyboard here.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        double startedAt = double.NaN;

        public bool isPlaying
        {
            get { return clip != null && !double.IsNaN(startedAt) && (loop || Time.timeAsDouble - startedAt < clip.length); }
        }

        public void Play()
        {
            startedAt = Time.timeAsDouble;
        }

        public void Stop()
        {
            startedAt = double.NaN;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>A method called on this object, or an object the clip hides, when a state has played for a time (set by the scene).</summary>
        [Serializable]
        public class Event
        {
            public string state;
            public float time;
            public string method;
            public GameObject hides;
        }

        public List<Event> events = new List<Event>();
        public string currentState;
        float stateTime;

        public void Play(string stateName)
        {
            if (stateName != currentState) Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            stateTime = 0;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName);
        }

        internal void Advance(float delta)
        {
            float before = stateTime;
            stateTime += delta;
            string state = currentState;
            foreach (Event e in events.ToArray())
            {
                if (e.state != state || before >= e.time || stateTime < e.time || currentState != state) continue;
                if (e.hides != null) e.hides.SetActive(false);
                else gameObject.SendMessage(e.method);
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }

        /// <summary>100 screen pixels to a world unit, the screen's origin at the world's.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position / 100f;
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> p in eventData) pairs.Add(p.Key + "=" + p.Value);
            Console.WriteLine("analytics: " + customEventName + " " + string.Join(", ", pairs));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name;

        public Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        internal static Scene active;

        /// <summary>Raised while a scene loads, to build its objects; their scripts wake when it returns.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene loads at the end of the frame, after the old one's objects are gone.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static void RaiseLoaded()
        {
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
