// Stand-in for XNA 3.1's XACT audio (Microsoft.Xna.Framework.Audio), see README.md. No sound is
// made. The engine and bank files must exist (paths relative to the program); a sound bank's file
// lists its cue names, one a line, and a cue it lacks is refused.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { Immediate }

    public class AudioEngine
    {
        readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
        internal readonly List<Cue> fireAndForget = new List<Cue>();

        public AudioEngine(string settingsFile)
        {
            Existing(settingsFile);
        }

        internal static string Existing(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, file.Replace('\\', '/'));
            if (!File.Exists(path)) throw new FileNotFoundException("No such XACT file.", file);
            return path;
        }

        public AudioCategory GetCategory(string name)
        {
            return new AudioCategory(this, name);
        }

        /// <summary>
        /// Volumes are only recorded and no sound is made, so they change nothing here; in XNA, a
        /// category's volume scales the sounds in that category.
        /// </summary>
        internal void SetVolume(string category, float volume) { volumes[category] = volume; }

        /// <summary>
        /// Cues started with SoundBank.PlayCue end here.
        /// </summary>
        public void Update()
        {
            foreach (Cue cue in fireAndForget) cue.Stop(AudioStopOptions.Immediate);
            fireAndForget.Clear();
        }
    }

    public struct AudioCategory
    {
        readonly AudioEngine engine;
        readonly string name;

        internal AudioCategory(AudioEngine engine, string name) { this.engine = engine; this.name = name; }

        public void SetVolume(float volume) { engine.SetVolume(name, volume); }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioEngine.Existing(nonStreamingWaveBankFilename);
        }
    }

    public class SoundBank
    {
        readonly AudioEngine engine;
        readonly HashSet<string> cueNames = new HashSet<string>();
        internal readonly List<Cue> playing = new List<Cue>();

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            engine = audioEngine;
            foreach (string line in File.ReadAllLines(AudioEngine.Existing(filename)))
                if (line.Trim().Length > 0) cueNames.Add(line.Trim());
        }

        /// <summary>
        /// True while one of this bank's cues plays.
        /// </summary>
        public bool IsInUse
        {
            get
            {
                playing.RemoveAll(cue => !cue.IsPlaying);
                return playing.Count > 0;
            }
        }

        public Cue GetCue(string name)
        {
            if (!cueNames.Contains(name)) throw new ArgumentException("The sound bank has no cue \"" + name + "\".", "name");
            return new Cue(this);
        }

        public void PlayCue(string name)
        {
            Cue cue = GetCue(name);
            cue.Play();
            engine.fireAndForget.Add(cue);
        }
    }

    public class Cue
    {
        readonly SoundBank bank;
        readonly Dictionary<string, float> variables = new Dictionary<string, float>();

        internal Cue(SoundBank bank) { this.bank = bank; }

        public bool IsPlaying { get; private set; }

        public bool IsPaused { get; private set; }

        /// <summary>
        /// There is no sound and no natural end: IsPlaying stays true until Stop, where an XNA cue
        /// stops playing by itself once its sound finishes.
        /// </summary>
        public void Play()
        {
            IsPlaying = true;
            bank.playing.Add(this);
        }

        public void Stop(AudioStopOptions options)
        {
            IsPlaying = false;
            IsPaused = false;
        }

        public void Pause() { IsPaused = IsPlaying; }

        public void Resume() { IsPaused = false; }

        public void SetVariable(string name, float value) { variables[name] = value; }
    }

    public static class SoundEffect
    {
        public static float MasterVolume { get; set; }
    }
}
