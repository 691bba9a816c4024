// Stand-in for Unity's built-in components and assets: Camera (orthographic projection), renderers, TextMesh,
// Animator (records triggers and states), AudioSource (plays for its clip's length), 2D colliders, CanvasGroup,
// and the art and sound assets, which load as blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class RuntimeAnimatorController : Object { }
    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Returns the first enabled camera whatever its tag, while Unity's Camera.main returns
        /// only a camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x / unitsPerPixel, Screen.height / 2f + d.y / unitsPerPixel, d.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam.WorldToScreenPoint(worldPoint); }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public readonly List<string> played = new List<string>();
        public void SetTrigger(string name) { played.Add(name); }
        public void Play(string stateName) { played.Add(stateName); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, spatialBlend, time;
        public bool loop, playOnAwake;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (isPlaying || clip == null || time >= clip.length) time = 0;
            isPlaying = clip != null;
        }

        public void Stop() { isPlaying = false; time = 0; }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Tests an axis-aligned box at the object's position and ignores its scale and rotation,
        /// which Unity's BoxCollider2D applies.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 d = point - ((Vector2)transform.position + offset);
            return Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2;
        }
    }
}
