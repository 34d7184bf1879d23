// Stand-in for Mono.Android's Android.Media (audio). Nothing is audible here: the players keep their
// state (playing or not, loaded sounds) and play nothing. Only the members the app calls.
namespace Android.Media
{
    /// <summary>What a sound is for; nothing is played, so the settings are not kept.</summary>
    public class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AudioAttributes Build() => new AudioAttributes();

            public Builder SetContentType(AudioContentType contentType) => this;

            public Builder SetUsage(AudioUsageKind usage) => this;
        }
    }

    public enum AudioContentType
    {
        Music = 2,
        Sonification = 4,
    }

    public enum AudioFocus
    {
        LossTransientCanDuck = -3,
        LossTransient = -2,
        Loss = -1,
        Gain = 1,
        GainTransient = 2,
        GainTransientMayDuck = 3,
        GainTransientExclusive = 4,
    }

    public enum AudioFocusRequest
    {
        Failed = 0,
        Granted = 1,
        Delayed = 2,
    }

    /// <summary>A request for audio focus; focus is always granted at once, so the settings are not kept.</summary>
    public class AudioFocusRequestClass : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(AudioFocus focusGain)
            {
            }

            public AudioFocusRequestClass Build() => new AudioFocusRequestClass();

            public Builder SetAcceptsDelayedFocusGain(bool acceptsDelayedFocusGain) => this;

            public Builder SetAudioAttributes(AudioAttributes attributes) => this;

            public Builder SetOnAudioFocusChangeListener(AudioManager.IOnAudioFocusChangeListener listener) => this;
        }
    }

    /// <summary>The audio service: no other app plays here, so focus is always granted.</summary>
    public interface AudioManager
    {
        bool IsMusicActive => false;

        AudioFocusRequest RequestAudioFocus(AudioFocusRequestClass focusRequest) => AudioFocusRequest.Granted;

        public interface IOnAudioFocusChangeListener
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }
    }

    public enum AudioUsageKind
    {
        Notification = 5,
        Game = 14,
    }

    /// <summary>A player of one sound resource: keeps whether it plays, plays nothing.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private MediaPlayer()
        {
        }

        public bool IsPlaying { get; private set; }

        public bool Looping { get; set; }

        public static MediaPlayer Create(Android.Content.Context context, int resid) => new MediaPlayer();

        public void Pause() => IsPlaying = false;

        public void SetVolume(float leftVolume, float rightVolume)
        {
        }

        public void Start() => IsPlaying = true;
    }

    /// <summary>Short sounds: each Load gives a sound id, each Play of a loaded sound a stream id; nothing sounds.</summary>
    public class SoundPool : Java.Lang.Object
    {
        private int sounds;
        private int lastStream;

        public SoundPool(int maxStreams, Stream streamType, int srcQuality)
        {
        }

        public int Load(Android.Content.Context context, int resId, int priority) => ++sounds;

        /// <summary>A new stream id for a loaded sound; 0 for an unknown one, as on Android.</summary>
        public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            if (soundID < 1 || soundID > sounds)
            {
                return 0;
            }
            return ++lastStream;
        }

        public void Stop(int streamID)
        {
        }
    }

    public enum Stream
    {
        Music = 3,
    }
}
