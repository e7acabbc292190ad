// Stand-ins for UnityEngine's audio (AudioClip, AudioSource, AudioListener), Font, Canvas,
// CanvasGroup and Camera. No sound is made: plays are recorded in AudioSource.Played (clip names)
// and isPlaying lasts the clip's length. Camera maps screen points to the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float length;

        internal AudioClip() { }

        // Reads length and format from a RIFF/WAVE header; anything else gives a silent clip.
        internal static AudioClip FromWav(string name, byte[] data)
        {
            var clip = new AudioClip { name = name };
            try
            {
                int pos = 12, bits = 16, channels = 1, frequency = 44100;
                while (pos + 8 <= data.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
                    int size = BitConverter.ToInt32(data, pos + 4);
                    if (id == "fmt ")
                    {
                        channels = Math.Max(1, (int)BitConverter.ToInt16(data, pos + 10));
                        frequency = Math.Max(1, BitConverter.ToInt32(data, pos + 12));
                        bits = Math.Max(8, (int)BitConverter.ToInt16(data, pos + 22));
                    }
                    else if (id == "data")
                    {
                        size = Math.Min(size, data.Length - pos - 8);
                        clip.length = size / (channels * bits / 8) / (float)frequency;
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

        public bool isPlaying { get { return isActiveAndEnabled && Time.s_time < m_until; } }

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
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && isActiveAndEnabled) Begin(clip);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class Font : Object
    {
        internal Font(string name) { this.name = name; }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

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
    }
}
