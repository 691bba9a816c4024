// Stand-in for UnityEngine.Audio (a mixer's groups from its asset, snapshots that record the one in force),
// UnityEngine.Analytics (events written to the log) and UnityEngine.SceneManagement (loads deferred to the end
// of the frame, see Engine.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        public static AudioMixerSnapshot inForce;
        public void TransitionTo(float timeToReach) { inForce = this; }
    }

    public class AudioMixer : Object
    {
        [SerializeField] List<string> groups = new List<string>();
        List<AudioMixerGroup> mixerGroups;

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            mixerGroups = mixerGroups ?? groups.Select(g => new AudioMixerGroup { name = g }).ToList();
            return mixerGroups.Where(g => g.name.Contains(subPath)).ToArray();
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Debug.Log("Analytics: " + customEventName + string.Concat((eventData ?? new Dictionary<string, object>()).Select(e => " " + e.Key + "=" + e.Value)));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        internal static void Loaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }
    }
}
