/*
 * Contract for driving animations: start and stop, pause and resume, a pose reset, and a set of
 * named effects that take no arguments, with Scale and Speed held as doubles. IsAnimating has only
 * a getter, so callers can read the running state but cannot set it.
 */
namespace App
{
    public interface IAnimationController
    {
        void Start();
        double Scale { get; set; }
        double Speed { get; set; }
        void Stop();
        void Pause();
        void Resume();
        void ResetPose();
        void FadeIn();
        void FadeOut();
        void SlideIn();
        void SlideOut();
        void Bounce();
        void Shake();
        void Pulse();
        void Spin();
        void Flip();
        void Zoom();
        void Wobble();
        void Fall();
        void Rise();
        void Glow();
        void Fade();
        void Blink();
        void Dim();
        void Flash();
        bool IsAnimating { get; }
    }
}
