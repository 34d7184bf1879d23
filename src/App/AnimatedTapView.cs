/*
 * A label that reacts to taps with a short fade-in animation and then calls a bindable action. The
 * constructor wires a tap recognizer, through a RelayCommand, to HandleTap. HandleTap asks the
 * shared animation service to reset the pose or fade in, then starts the opacity animation. It
 * calls the click action only while the view is enabled. Bindable-property callbacks copy bound
 * values into the fields that HandleTap reads.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class AnimatedTapView : ThemedLabel, IDisposable
    {
        /// <summary>
        /// Bindings bypass the setter below, so this callback copies each new action into
        /// ClickHandler.
        /// </summary>
        public static readonly BindableProperty ClickActionProperty = BindableProperty.Create("ClickAction", typeof(Action), typeof(AnimatedTapView), null, BindingMode.OneWay, null, (b, o, n) => ((AnimatedTapView)b).ClickHandler = (Action)n, null, null, null);
        /// <summary>
        /// The default is true, and the callback mirrors each change into ClickEnabledFlag.
        /// </summary>
        public static readonly BindableProperty IsClickEnabledProperty = BindableProperty.Create("AllowClicks", typeof(bool), typeof(AnimatedTapView), true, BindingMode.OneWay, null, (b, o, n) => ((AnimatedTapView)b).ClickEnabledFlag = (bool)n, null, null, null);
        protected Action ClickHandler;
        /// <summary>
        /// Set while a fade runs, so a tap during a running fade returns early instead of
        /// restarting it.
        /// </summary>
        protected bool IsAnimating;
        protected bool ClickEnabledFlag;

        internal AnimatedTapView()
        {
            this.ClickEnabledFlag = true;
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand("gy-tap", new Action(this.HandleTap), null, null)
            });
        }

        protected virtual async Task DoAnimatedClickAsync()
        {
            if (this.IsAnimating)
            {
                return;
            }
            try
            {
                this.IsAnimating = true;
                // The view drops to half opacity and then fades back to full over 500 ms.
                this.Opacity = 0.5;
                await this.FadeTo(1.0, 500U, Easing.CubicOut);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Everything_DoAnimatedClickAsync: " + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
            // The catch does not rethrow, so the flag is cleared even after a failed animation.
            this.IsAnimating = false;
        }

        protected void HandleTap()
        {
            // This flag gates only the service calls; the fade and the action below run
            // regardless.
            if (this.ClickEnabledFlag)
            {
                if (this.IsEnabled)
                {
                    AppContext.Services.Animations.ResetPose();
                }
                else
                {
                    AppContext.Services.Animations.FadeIn();
                }
            }
            SafeTaskRunner.RunSafely(new Func<Task>(this.DoAnimatedClickAsync));
            // The action depends on IsEnabled and a non-null handler, not on ClickEnabledFlag.
            if (this.ClickHandler != null && this.IsEnabled)
            {
                this.ClickHandler.Invoke();
            }
        }

        public Action ClickAction
        {
            set
            {
                // The handler reads this field, which the property-changed callback also keeps in
                // step with bound values.
                this.ClickHandler = value;
                this.SetValue(ClickActionProperty, value);
            }
            get
            {
                return (Action)this.GetValue(ClickActionProperty);
            }
        }

        public bool IsClickEnabled
        {
            set
            {
                // The handler reads this field, and the constructor sets it to true to match the
                // property default.
                this.ClickEnabledFlag = value;
                this.SetValue(IsClickEnabledProperty, value);
            }
            get
            {
                return (bool)this.GetValue(IsClickEnabledProperty);
            }
        }

        public void Dispose()
        {
            // Clearing recognizers stops taps from reaching HandleTap.
            this.GestureRecognizers.Clear();
        }
    }
}
