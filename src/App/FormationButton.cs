/*
 * A tappable tile that shows a formation's icon and name, with its background and icon kept in
 * step with the view model's IsSelected and ReadyState through a property binder wired at
 * construction. A tap calls an animation service according to ReadyState, plays a
 * shrink-and-spring-back press effect, then passes the formation to the launch state for
 * selection. Activate hands StartPulse to the property notifier; StartPulse runs a looping
 * scale-and-rock pulse that continues while IsAnimating stays true. IsAnimating is shared by the
 * tap and pulse paths, and CancelAnimation, Dispose, a tap or the pulse's completion callback
 * clear it.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace App
{
    public class FormationButton : AbsoluteLayout, IDisposable
    {
        private readonly PropertyBinder _bindings;
        private readonly CachedImageView formationImage;
        public ThemedLabel Title;
        private readonly FormationViewModel _formation;

        public FormationButton(FormationViewModel formation)
        {
            _formation = formation;

            _bindings = new PropertyBinder(_formation);

            Margin = new Thickness(2);

            formationImage = new CachedImageView(false)
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, 0),
                ImageKind = FormationIcons2.GetIcon(_formation.FormationFamily, _formation.IconEnum)
            };

            Title = LabelFactory.CreateNamedLabel(_formation.DisplayName, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.End);

            Title.LineBreakMode = LineBreakMode.TailTruncation;
            Title.Margin = new Thickness(0,0,0,2);

            var innerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            innerStack.Children.Add(formationImage);
            innerStack.Children.Add(Title);
            // With proportional X and Y flags, 0.5 centres the auto-sized stack inside the tile.
            Children.Add(innerStack, new Rectangle(0.5d, 0.5d, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
                AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand("PlayerListItemControl_OnTap_Command", OnTap, null, null)
            });

            // Binding runs last so the change handlers find formationImage and Title already
            // built.
            BindState();
        }

        public FormationViewModel Formation => _formation;

        private void OnTap()
        {
            // NotApproachedForDisplay calls FadeIn; every other ready state calls ResetPose.
            switch (_formation.ReadyState)
            {
                case FormationReadyStatusEnum.NotApproachedForDisplay:
                    AppContext.Services.Animations.FadeIn();
                    break;

                default:
                    AppContext.Services.Animations.ResetPose();
                    break;
            }

            DoAnimatedClick();

            AppContext.GameState.NewLaunch.SelectFormationModel(_formation);
        }

        public double Tilt { get; set; }

        protected bool IsAnimating { get; private set; }

        public void Activate()
        {
            // StartPulse is handed to the notifier together with a looked-up string, so the
            // notifier controls whether and when the pulse begins.
            AppContext.Services.PropertyNotifier.Notify(StartPulse, StringTable.GetString(24529));
        }

        public void CancelAnimation()
        {
            // The running pulse does not stop at once: PulseAsync checks the flag between steps
            // and finishes its remaining moves with zero duration.
            IsAnimating = false;
        }

        public void Dispose()
        {
            IsAnimating = false;
            // Removing the recognizer stops taps from reaching OnTap, and clearing the flag ends
            // any pulse at its next check.
            GestureRecognizers.Clear();
        }

        protected virtual void DoAnimatedClick()
        {
            try
            { 
                // A tap during a pulse only stops the pulse and skips the press effect, but OnTap
                // still selects the formation.
                if (IsAnimating)
                {
                    CancelAnimation();
                    return;
                }

                // The tile snaps to 0.9 and eases back to 1 over 200 ms; the fallback waits the
                // same 200 ms and sets 1 directly.
                Scale = 0.9;
                SafeTaskRunner.RunSafelyWithFallback(ScaleBackAsync, ResetScaleAsync);
            }
            catch (Exception ex)
            {
                var logMessage = "Error Animating Button : " + ex.Message;
                TraceWriter.WriteTrace(ProgramTraceType.PopupPageError, logMessage);

                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        #region Data Binding

        public void BindState()
        {
            _bindings.BindProperty(PropertyNames.NameOf<FormationViewModel>(f => f.IsSelected), OnSelectedChanged, true);
            _bindings.BindProperty(PropertyNames.NameOf<FormationViewModel>(f => f.ReadyState), OnReadyStateChanged, true);
            // Runs both handlers once so the initial background and icon match the model.
            _bindings.InvokeAll();
        }

        /// <summary>
        /// Selected and NotApproachedForDisplay gives Secondary3, selected in any other state gives
        /// Primary4, and unselected gives Background2 whatever the ready state.
        /// </summary>
        private void UpdateBackgroundColor()
        {
            if (_formation.IsSelected)
            {
                if (_formation.ReadyState == FormationReadyStatusEnum.NotApproachedForDisplay)
                {
                    BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary3);
                    return;
                }

                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4);
                return;
            }

            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background2);
        }

        private void StartPulse()
        {
            SafeTaskRunner.RunSafelyWithCallback(PulseAsync, ResetPulse);
        }

        private async Task PulseAsync()
        {
            // Stops a second loop from starting when Activate is called again during a pulse.
            if (IsAnimating)
            {
                return;
            }

            IsAnimating = true;

            // Each cycle scales to 1.1 and back, then rotates to Tilt-3, Tilt+3 and back to Tilt,
            // at 250 ms per step. If the flag clears during the scale-up, the scale back to 1 and
            // the rotation to Tilt take 0 ms, and then the loop exits.
            while (IsAnimating)
            {
                var animateLength = 250u;

                await this.ScaleTo(1.1, animateLength);

                if (!IsAnimating)
                {
                    animateLength = 0;
                }

                await this.ScaleTo(1, animateLength);

                if (IsAnimating)
                {
                    await this.RotateTo(-3 + Tilt, animateLength);

                    if (IsAnimating)
                    {
                        await this.RotateTo(3 + Tilt, animateLength);
                    }
                    else
                    {
                        animateLength = 0;
                    }
                }
                else
                {
                    animateLength = 0;
                }

                await this.RotateTo(Tilt, animateLength);
            }
        }

        /// <summary>
        /// Restores the resting pose and clears the flag, so a later Activate can start a new
        /// pulse.
        /// </summary>
        private void ResetPulse()
        {
            Scale = 1;
            Rotation = 0;
            IsAnimating = false;
        }

        private async Task ScaleBackAsync()
        {
            await this.ScaleTo(1, 200, Easing.CubicInOut);
        }

        private async Task ResetScaleAsync()
        {
            await Task.Delay(200);

            Scale = 1;
        }

        private void OnSelectedChanged()
        {
            UpdateBackgroundColor();
        }

        private void OnReadyStateChanged()
        {
            // The icon is looked up again when ReadyState changes, and it is assigned only when it
            // differs from the current kind.
            var formationIcon = FormationIcons2.GetIcon(_formation.FormationFamily, _formation.IconEnum);
            if (formationImage.ImageKind != formationIcon)
            {
                formationImage.ImageKind = formationIcon;
            }

            UpdateBackgroundColor();
        }

        #endregion
    }
}
