/*
 * Asset describing a playable scene: an enum tag, a scene name, an atmosphere clip and a mixer
 * snapshot. CreateAssetMenu makes it creatable from the Assets menu.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu]
public class GameScene : ScriptableObject
{
    public enum SceneEnum { NO_SCENE, FOREST, JUNGLE, SEA, AFRICA, ARCTIC , FLAMINGOS};
    public SceneEnum sceneEnum;
    public string sceneName;
    public AudioClip atmosphereAudio;
    public AudioMixerSnapshot audioMixerSnapshot;
}
