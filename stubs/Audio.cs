// Stand-in for Unity's audio, video and web-request parts: an AudioSource keeps its clip, volume,
// loop, time and playing state on simulated time and makes no sound; a VideoPlayer reports its
// end after the clip's length; UnityWebRequest reads local files at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum AudioType { OGGVORBIS = 14, WAV = 20 }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> s_playing = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;
        [NonSerialized] bool m_playing;
        /// <summary>Clips started by PlayOneShot that are still sounding, with their end times.</summary>
        [NonSerialized] public List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

        public bool isPlaying => m_playing && Object.IsAlive(this) && gameObject.activeInHierarchy;

        public void Play()
        {
            if (clip == null) return;
            time = 0;
            m_playing = true;
            if (!s_playing.Contains(this)) s_playing.Add(this);
        }
        /// <summary>Stops the clip and the one-shots still sounding.</summary>
        public void Stop() { m_playing = false; time = 0; oneShots.Clear(); }
        public void Pause() => m_playing = false;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        /// <summary>
        /// The volumeScale argument is ignored here, and the one-shot is only recorded with its end
        /// time, unlike Unity, which plays the clip scaled by that factor.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) return;
            oneShots.Add(new KeyValuePair<AudioClip, float>(c, Time.time + c.length));
            if (!s_playing.Contains(this)) s_playing.Add(this);
        }

        /// <summary>Advances every playing source by one frame; a clip that does not loop stops at its end.</summary>
        internal static void Tick()
        {
            foreach (var s in s_playing.ToArray())
            {
                if (!Object.IsAlive(s)) { s_playing.Remove(s); continue; }
                s.oneShots.RemoveAll(o => o.Value <= Time.time);
                if (s.m_playing && s.gameObject.activeInHierarchy && s.clip != null)
                {
                    s.time += Time.deltaTime;
                    if (s.time >= s.clip.length && !s.loop) s.Stop();
                    else if (s.time >= s.clip.length && s.clip.length > 0) s.time %= s.clip.length;
                }
                if (!s.m_playing && s.oneShots.Count == 0) s_playing.Remove(s);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
        /// <summary>
        /// This stub stores any name and always returns true, unlike Unity, which returns false
        /// when the mixer has no exposed parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; internal set; }
    }

    public class VideoPlayer : Behaviour
    {
        static readonly List<VideoPlayer> s_playing = new List<VideoPlayer>();
        public VideoClip clip;
        public RenderTexture targetTexture;
        [NonSerialized] public double time;
        [NonSerialized] bool m_playing;
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        public bool isPlaying => m_playing;
        public void Play() { m_playing = true; if (!s_playing.Contains(this)) s_playing.Add(this); }
        public void Pause() => m_playing = false;
        public void Stop() { m_playing = false; time = 0; }
        /// <summary>
        /// The empty body changes nothing here, unlike Unity, which sets the volume of the given
        /// direct audio track.
        /// </summary>
        public void SetDirectAudioVolume(ushort track, float volume) { }

        /// <summary>Advances playing videos; at the clip's end loopPointReached fires.</summary>
        internal static void Tick()
        {
            foreach (var v in s_playing.ToArray())
            {
                if (!Object.IsAlive(v) || !v.m_playing || !v.gameObject.activeInHierarchy) continue;
                v.time += Time.deltaTime;
                if (v.clip == null || v.time >= v.clip.length)
                {
                    v.time = 0;
                    v.loopPointReached?.Invoke(v);
                }
            }
            s_playing.RemoveAll(v => !Object.IsAlive(v) || !v.m_playing);
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError }
        internal string m_url;
        internal AudioClip m_clip;
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>Reads a file:// address at once; a missing file is a connection error.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var path = m_url.StartsWith("file://") ? m_url.Substring(7) : m_url;
            // The request completes within this call, unlike Unity, where it runs asynchronously
            // and isDone turns true on a later frame.
            isDone = true;
            if (File.Exists(path))
            {
                result = Result.Success;
                // The clip gets only a name taken from the file, with no samples or length, unlike
                // Unity, which decodes the file's audio.
                m_clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            }
            else
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
            }
            return new UnityWebRequestAsyncOperation();
        }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest { m_url = uri };
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www) => www.m_clip;
    }
}
