/*
 * Plays speech and sound files on background threads so that callers return at once. Static flags
 * record whether speech or sound is active, and StopSound acts on the SoundPlayer that PlaySound
 * created most recently.
 */
using System;
using System.Media;
using System.Speech.Synthesis;
using System.Threading;

namespace settlers_ai.functions
{
    public class MultimediaFunctions
    {
        private static bool _talking = false;

        public static void Talk(String text)
        {
            // A call made while speech is running is dropped, not queued; the flag is set inside
            // the new thread.
            if (!_talking)
            {
                new System.Threading.Thread(()  =>
                {
                    _talking = true;
                    Thread.CurrentThread.IsBackground = true;
                    SpeechSynthesizer synth = new SpeechSynthesizer();
                    
                    // Every call logs each installed voice name, then speaks with the default
                    // voice.
                    foreach (var voice in synth.GetInstalledVoices())
                    {
                        GameData.Instance.logger.Log(-1, "MapScriptService", "MapScriptService voice: " + voice.VoiceInfo.Name);
                    }

                    synth.SetOutputToDefaultAudioDevice();
                    // Speak blocks this background thread until the text has been spoken, then the
                    // flag is cleared.
                    synth.Speak(text);
                    _talking = false;
                }).Start();
            }     
        }

        private static SoundPlayer pl;
        private static bool _playingSound = false;

        public static void PlaySound(String fileName, bool loop)
        {
            new System.Threading.Thread(() =>
            {
                try
                {
                    _playingSound = true;
                    Thread.CurrentThread.IsBackground = true;

                    // Each call replaces the shared player, so StopSound can only stop the most
                    // recent sound.
                    pl = new SoundPlayer(fileName);

                    if (loop)
                    {
                        // PlayLooping returns at once while playback goes on, so the flag clears
                        // right away for looping sounds; PlaySync holds the thread until the file
                        // ends.
                        pl.PlayLooping();
                    }
                    else
                    {
                        pl.PlaySync();
                    }
                    _playingSound = false;
                }
                catch (Exception e)
                {
                    // A failure to load or play is only printed to the console.
                    Console.WriteLine(e.Message);

                }

            }).Start();
        }

        public static void StopSound()
        {
            if (pl != null)
            {
                pl.Stop();
                _playingSound = false;
            }
        }

        public static void ShowPicture(String fileName, int duration)
        {

        }

        public static void ShowVideo(String fileName)
        {

        }
    }
}
