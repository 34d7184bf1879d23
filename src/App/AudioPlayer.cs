/*
 * Plays game audio on Android behind the IAnimationController members: looping background music
 * through a single MediaPlayer and short effects through a SoundPool. Initialize must run first,
 * because it stores the context, sets both volumes and loads every effect sample into the pool.
 * Most effect methods then play one loaded sample at the effects volume. Music starts in Blink and
 * pauses in Dim, and the Speed setter sends a new music volume to one of them. IsAnimating asks
 * the system for audio focus, and the focus listener later calls back into Blink and Dim.
 */
using Android.Content;
using Android.Media;
using Zennorio.Client.Enums;
using Zennorio.Droid.Blue.Helpers;
using System;
using System.Diagnostics;

namespace App
{
    internal class AudioPlayer : IAnimationController
    {
        AudioManager audioManager;

        AudioManager.IOnAudioFocusChangeListener focusListener;

        Context context;

        MediaPlayer musicPlayer;

        SoundPool soundPool;

        /// <summary>
        /// Set by Blink when it starts the player and cleared by Dim when it pauses it; Flash and
        /// the Speed setter read it so music that is already on is not started again.
        /// </summary>
        bool isMusicPlaying;

        int soundId0;

        int soundId1;

        int soundId2;

        int soundId3;

        int soundId4;

        int soundId5;

        int soundId6;

        int soundId7;

        int soundId8;

        int soundId9;

        int soundId10;

        int soundId11;

        int soundId12;

        int soundId13;

        int soundId14;

        int soundId15;

        int soundId16;

        int soundId17;

        /// <summary>
        /// Left and right volume passed to every SoundPool.Play, stored as half of the Scale value.
        /// </summary>
        float effectsVolume;

        float musicVolume;

        /// <summary>
        /// Stream id returned by the last Play in Rise, kept so that Rise and Glow can stop that
        /// stream.
        /// </summary>
        int loopStreamId;

        /// <summary>
        /// Exposes effectsVolume doubled, so setting 1.0 stores 0.5 and reading it back gives 1.0
        /// again.
        /// </summary>
        public double Scale
        {
            get
            {
                return Convert.ToDouble(effectsVolume) * 2;
            }
            set
            {
                effectsVolume = Convert.ToSingle(value) / 2f;
            }
        }

        public double Speed
        {
            get
            {
                return Convert.ToDouble(musicVolume);
            }
            set
            {
                // A value of zero or below pauses music. Above zero it either adjusts the running
                // player or starts music through Blink; for example, 0.4 while playing calls
                // SetVolume(0.4, 0.4).
                musicVolume = Convert.ToSingle(value);
                if (musicVolume <= 0f)
                {
                    Dim();
                    return;
                }
                if (isMusicPlaying)
                {
                    this.musicPlayer.SetVolume(musicVolume, musicVolume);
                    return;
                }
                Blink();
            }
        }

        public void Start()
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        public void Initialize(Android.Content.Context ctx, float musicLevel, float effectsLevel)
        {
            context = ctx;
            // Goes through the Scale setter, so effectsLevel is halved before it is stored.
            Scale = effectsLevel;
            musicVolume = musicLevel;
            // The pool plays at most two streams at once on the music stream; each Load returns a
            // sample id that the play methods use later.
            soundPool = new SoundPool(2, Android.Media.Stream.Music, 0);
            soundId0 = soundPool.Load(context, 2131623936, 0);
            soundId1 = soundPool.Load(context, 2131623938, 0);
            soundId2 = soundPool.Load(context, 2131623939, 0);
            soundId3 = soundPool.Load(context, 2131623940, 0);
            soundId4 = soundPool.Load(context, 2131623941, 0);
            soundId5 = soundPool.Load(context, 2131623942, 0);
            soundId6 = soundPool.Load(context, 2131623943, 0);
            soundId7 = soundPool.Load(context, 2131623944, 0);
            soundId8 = soundPool.Load(context, 2131623946, 0);
            soundId9 = soundPool.Load(context, 2131623947, 0);
            soundId10 = soundPool.Load(context, 2131623948, 0);
            soundId11 = soundPool.Load(context, 2131623949, 0);
            soundId12 = soundPool.Load(context, 2131623950, 0);
            soundId13 = soundPool.Load(context, 2131623951, 0);
            soundId14 = soundPool.Load(context, 2131623952, 0);
            soundId15 = soundPool.Load(context, 2131623953, 0);
            soundId16 = soundPool.Load(context, 2131623954, 0);
            soundId17 = soundPool.Load(context, 2131623955, 0);
        }

        public void Flash()
        {
            // Starts music only when Blink has not already marked it as playing.
            if (!isMusicPlaying)
            {
                Blink();
            }
        }

        public void Stop()
        {
            // Plays the same sample as Spin.
            Spin();
        }

        public void Pause()
        {
            // Each effect method plays its sample once, with priority 0, loop 0 (no repeat) and
            // rate 1 (normal speed).
            soundPool.Play(soundId1, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Resume()
        {
            soundPool.Play(soundId2, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void ResetPose()
        {
            soundPool.Play(soundId3, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void FadeIn()
        {
            soundPool.Play(soundId4, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void FadeOut()
        {
            soundPool.Play(soundId5, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void SlideIn()
        {
            soundPool.Play(soundId6, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void SlideOut()
        {
            soundPool.Play(soundId7, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Bounce()
        {
            soundPool.Play(soundId8, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Shake()
        {
            soundPool.Play(soundId9, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Pulse()
        {
            soundPool.Play(soundId10, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Spin()
        {
            soundPool.Play(soundId11, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Flip()
        {
            soundPool.Play(soundId12, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Zoom()
        {
            soundPool.Play(soundId13, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Wobble()
        {
            soundPool.Play(soundId14, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Fall()
        {
            soundPool.Play(soundId15, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Rise()
        {
            // Stops the stream from the previous Rise before playing again, so only the newest
            // Rise stream is tracked.
            soundPool.Stop(loopStreamId);
            loopStreamId = soundPool.Play(soundId16, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Glow()
        {
            // Stops the stream last started by Rise and leaves loopStreamId unchanged.
            soundPool.Stop(loopStreamId);
        }

        public void Fade()
        {
            soundPool.Play(soundId17, effectsVolume, effectsVolume, 0, 0, 1f);
        }

        public void Blink()
        {
            try
            {
                // Does nothing at zero music volume. The player is created only once, set to loop
                // and given the current volume; later calls reuse it and start it only when it is
                // not already playing.
                if (musicVolume > 0f)
                {
                    if (musicPlayer == null)
                    {
                        if (context != null)
                        {
                            musicPlayer = MediaPlayer.Create(context, 2131623937);
                            musicPlayer.Looping = true;
                            musicPlayer.SetVolume(musicVolume, musicVolume);
                        }
                    }
                    if (!musicPlayer.IsPlaying)
                    {
                        musicPlayer.Start();
                        isMusicPlaying = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure while creating or starting the player is written to the trace as
                // ignorable and is not thrown.
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "AndroidSoundManager::PlayBackgroundMusic - " + ex.Message);
            }
        }

        public void Dim()
        {
            // Pauses the player rather than stopping it, so a later Blink can call Start on the
            // same player and resume from that point.
            if (musicPlayer != null && musicPlayer.IsPlaying)
            {
                musicPlayer.Pause();
                isMusicPlaying = false;
            }
        }

        public bool IsAnimating
        {
            get
            {
                // The AudioManager and focus listener are built on the first read only and reused
                // afterwards; context must already have been set by Initialize.
                if (audioManager == null)
                {
                    audioManager = (AudioManager)context.GetSystemService("audio");
                    if (focusListener == null)
                    {
                        focusListener = (AudioManager.IOnAudioFocusChangeListener)new ZennorioAudioListener(audioManager);
                    }
                }
                // When music is already active on the device, no focus is requested and the result
                // is false.
                if (audioManager.IsMusicActive)
                {
                    return false;
                }
                // Requests full focus for game music and accepts a delayed grant; only an
                // immediate grant returns true, and a delayed grant reaches the listener later.
                var focusRequest = new AudioFocusRequestClass.Builder(AudioFocus.Gain)
                                                             .SetAudioAttributes(new AudioAttributes.Builder().SetUsage(AudioUsageKind.Game).SetContentType(AudioContentType.Music).Build())
                                                             .SetAcceptsDelayedFocusGain(true)
                                                             .SetOnAudioFocusChangeListener(focusListener)
                                                             .Build();
                return audioManager.RequestAudioFocus(focusRequest) == AudioFocusRequest.Granted;
            }
        }
    }
}
