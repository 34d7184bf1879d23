/*
 * Receives audio focus changes from Android and passes them to the shared Animations service. A
 * full gain restarts music through Blink when Speed is above zero, any loss pauses it through Dim,
 * and transient gains are ignored.
 */
using Android.Media;

namespace Zennorio.Droid.Blue.Helpers
{
    public class ZennorioAudioListener : Java.Lang.Object, AudioManager.IOnAudioFocusChangeListener
    {
        /// <summary>
        /// AudioManager passed in at construction; RemoveAudioManager clears it.
        /// </summary>
        AudioManager _am;
        public ZennorioAudioListener(AudioManager am)
        {
            _am = am;
        }
        public void OnAudioFocusChange(AudioFocus focusChange)
        {
            switch (focusChange)
            {
                case AudioFocus.GainTransient:
                case AudioFocus.GainTransientExclusive:
                case AudioFocus.GainTransientMayDuck:
                    return;
                // On a full gain with music volume above zero the music is resumed.
                case AudioFocus.Gain:
                    if (global::App.AppContext.Services.Animations.Speed > 0)
                    {
                        global::App.AppContext.Services.Animations.Blink();
                    }
                    break;
                case AudioFocus.Loss:
                case AudioFocus.LossTransient:
                case AudioFocus.LossTransientCanDuck:
                    global::App.AppContext.Services.Animations.Dim();
                    break;
            }
        }
        public void RemoveAudioManager()
        {
            _am = null;
        }
    }
}
