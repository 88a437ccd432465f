// Stand-in of Unity's audio and video (AudioClip with its real length, AudioSource play state on simulated time, MovieTexture play state): no sound is played.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { MPEG = 13, OGGVORBIS = 14 }
    public enum AudioDataLoadState { Unloaded = 0, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>Length in seconds, read from the file (0 when it could not be read).</summary>
        public float length { get; private set; }
        public AudioDataLoadState loadState { get; private set; }
        public bool isReadyToPlay { get { return loadState == AudioDataLoadState.Loaded; } }

        /// <summary>A clip of the given length in samples (the host's way to make one without a file).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, loadState = AudioDataLoadState.Loaded };
        }

        internal static AudioClip LoadFile(string path) { return FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path)); }

        /// <summary>Reads the length of a WAV ("RIFF") or Ogg Vorbis ("OggS") file; other data gives a failed clip of no length.</summary>
        internal static AudioClip FromBytes(byte[] data, string name)
        {
            if (data == null) return null;
            var clip = new AudioClip { name = name ?? "", loadState = AudioDataLoadState.Failed };
            string magic = data.Length >= 4 ? Encoding.ASCII.GetString(data, 0, 4) : "";
            try
            {
                double seconds = magic == "RIFF" ? WavLength(data) : magic == "OggS" ? OggLength(data) : -1;
                if (seconds >= 0) { clip.length = (float)seconds; clip.loadState = AudioDataLoadState.Loaded; }
            }
            catch (Exception) { }
            return clip;
        }

        static double WavLength(byte[] d)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return -1;
            long byteRate = 0, dataSize = -1;
            for (int pos = 12; pos + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                long size = BitConverter.ToUInt32(d, pos + 4);
                if (id == "fmt " && pos + 16 <= d.Length) byteRate = BitConverter.ToUInt32(d, pos + 16);
                if (id == "data") { dataSize = Math.Min(size, d.Length - pos - 8); break; }
                pos += 8 + (int)size + (int)(size & 1);
            }
            return byteRate > 0 && dataSize >= 0 ? (double)dataSize / byteRate : -1;
        }

        static double OggLength(byte[] d)
        {
            using (var reader = new NVorbis.VorbisReader(new MemoryStream(d), true)) return reader.TotalTime.TotalSeconds;
        }
    }

    /// <summary>Keeps clip, play state and position; the position follows simulated time and playback ends at the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip current;
        bool playing;
        float startAt, offset;   // while playing: the position is offset + (now - startAt); otherwise offset is the position
        public bool loop;

        static float Now { get { return Time.time; } }
        float Length { get { return current == null ? 0f : current.length; } }
        float Elapsed { get { return offset + Math.Max(0f, Now - startAt); } }

        /// <summary>Ends a playback that has run past the clip's end, as Unity does (position back to 0).</summary>
        void Settle()
        {
            if (playing && !loop && Elapsed >= Length) { playing = false; offset = 0f; }
        }

        public AudioClip clip
        {
            get { return current; }
            set { if (!ReferenceEquals(value, current)) { Stop(); current = value; } }
        }

        public bool isPlaying { get { Settle(); return playing && isActiveAndEnabled; } }

        public float time
        {
            get
            {
                Settle();
                if (!playing) return offset;
                return loop && Length > 0f ? Elapsed % Length : Elapsed;
            }
            set
            {
                Settle();
                offset = Mathf.Clamp(value, 0f, Length);
                if (playing) startAt = Math.Max(startAt, Now);
            }
        }

        /// <summary>Plays from the current position (0 after Stop or the end, the paused or set position otherwise); restarts when already playing.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            Settle();
            if (current == null || Length <= 0f) return;
            if (playing) offset = 0f;
            playing = true;
            startAt = Now;
        }
        public void PlayDelayed(float delay)
        {
            Play();
            if (playing) startAt = Now + Math.Max(0f, delay);
        }
        public void Pause()
        {
            Settle();
            if (!playing) return;
            offset = time;
            playing = false;
        }
        public void Stop() { playing = false; offset = 0f; }
    }

    /// <summary>A movie keeps its play state and its sound track's clip; no frames are decoded.</summary>
    public sealed class MovieTexture : Texture
    {
        bool playing;
        internal MovieTexture() { }
        public AudioClip audioClip { get; private set; }
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }

        /// <summary>For the web helper: a movie from downloaded bytes; its clip is the Vorbis track of an Ogg movie, else a failed clip.</summary>
        internal static MovieTexture FromBytes(byte[] data, string name)
        {
            if (data == null) return null;
            return new MovieTexture { name = name ?? "", audioClip = AudioClip.FromBytes(data, name) };
        }
    }
}
