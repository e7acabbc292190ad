// Stand-ins for UnityEngine's audio (AudioClip, AudioSource, AudioListener), Font, Canvas,
// CanvasGroup and Camera. No sound is made: plays are recorded in AudioSource.Played (clip names)
// and isPlaying lasts the clip's length. Camera maps screen points to the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;

        internal AudioClip() { }

        // Reads length and format from a RIFF/WAVE header; anything else gives a silent clip.
        internal static AudioClip FromWav(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            try
            {
                int pos = 12, bits = 16;
                while (pos + 8 <= data.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                    int size = BitConverter.ToInt32(data, pos + 4);
                    if (id == "fmt ")
                    {
                        clip.channels = Math.Max(1, (int)BitConverter.ToInt16(data, pos + 10));
                        clip.frequency = Math.Max(1, BitConverter.ToInt32(data, pos + 12));
                        bits = Math.Max(8, (int)BitConverter.ToInt16(data, pos + 22));
                    }
                    else if (id == "data")
                    {
                        size = Math.Min(size, data.Length - pos - 8);
                        clip.samples = size / (clip.channels * bits / 8);
                        clip.length = clip.samples / (float)clip.frequency;
                        break;
                    }
                    pos += 8 + size + (size & 1);
                }
            }
            catch (ArgumentException) { }
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        // Stand-in only: the names of the clips played (Play and PlayOneShot), oldest first.
        public static readonly List<string> Played = new List<string>();

        double m_until = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get { return isActiveAndEnabled && (m_until == double.MaxValue || Time.s_time < m_until); } }

        void Begin(AudioClip c)
        {
            Played.Add(c.name);
            double end = Time.s_time + c.length;
            if (end > m_until) m_until = end;
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_until = -1;
            Begin(clip);
            if (loop) m_until = double.MaxValue;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) Begin(clip);
        }

        public void Stop() { m_until = -1; }
        public void Pause() { m_until = -1; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public bool dynamic { get { return true; } }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        float m_scale = 1f;

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool pixelPerfect { get; set; }

        // A root screen-space canvas covers ScreenSize / scaleFactor and is scaled by it (CanvasScaler sets it).
        public float scaleFactor
        {
            get { return m_scale; }
            set
            {
                m_scale = value;
                if (isRootCanvas) transform.localScale = new Vector3(value, value, value);
            }
        }

        public bool isRootCanvas { get { return rootCanvas == this; } }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform == null ? null : transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float aspect { get { return Player.ScreenSize.x / Player.ScreenSize.y; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // Player.MainCamera when set, else the first enabled camera on an object tagged MainCamera.
        public static Camera main
        {
            get
            {
                if (Player.MainCamera) return Player.MainCamera;
                foreach (var go in Player.LiveGameObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // Half the view height in world units at distance z in front of the camera.
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * z;
        }

        // World = position + rotation * (((screen - size/2) / (height/2)) * halfHeight, screen.z).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var size = Player.ScreenSize;
            float k = HalfHeight(position.z) / (size.y / 2f);
            var local = new Vector3((position.x - size.x / 2f) * k, (position.y - size.y / 2f) * k, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var size = Player.ScreenSize;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            float k = half == 0f ? 0f : (size.y / 2f) / half;
            return new Vector3(local.x * k + size.x / 2f, local.y * k + size.y / 2f, local.z);
        }
    }
}
