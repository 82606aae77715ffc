using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace BombarderoLoco
{
    class Sound
    {
        private static AudioEngine engine;
        private static WaveBank wavebank;
        private static SoundBank soundbank;
        private static Cue returnValue;
        private static Dictionary<string, Cue> playing = new Dictionary<string, Cue>();
        /// <summary>
        /// Fetches a fresh cue by name from the sound bank, starts it and returns it so the caller
        /// can stop that same cue later; Stop(name) stops the last cue played under that name.
        /// </summary>
        public static Cue Play(string name) {
            returnValue = soundbank.GetCue(name);
            returnValue.Play();
            playing[name] = returnValue;
            return returnValue;
        }
        public static void Stop(Cue cue) {
            cue.Stop(AudioStopOptions.AsAuthored);
        }
        public static void Stop(string name) {
            if (playing.TryGetValue(name, out Cue cue))
                cue.Stop(AudioStopOptions.AsAuthored);
        }
        /// <summary>
        /// Must run before Play, Stop or Update; both banks are built on the engine created first.
        /// </summary>
        public static void Initialize(){
            engine = new AudioEngine("sound\\bomb-snd.xgs");
            wavebank = new WaveBank(engine, "sound\\Wave Bank.xwb");
            soundbank = new SoundBank(engine, "sound\\Sound Bank.xsb");
        }
        public static void Update(){
            engine.Update();
        }
        /// <summary>
        /// Disposes the banks before the engine they were created from.
        /// </summary>
        public static void Shutdown(){
            soundbank.Dispose();
            wavebank.Dispose();
            engine.Dispose();
        }
    }
}
