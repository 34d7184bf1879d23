/*
 * A tappable button drawn as four stacked image layers in an absolute layout: an outer and an
 * inner image that fill the bounds, and an overlay and a press image centered at half size. On
 * construction the inner image starts a slow idle spin. A tap flashes the press image and fades it
 * out; when IsRotating is set, it then starts a faster turn on the inner image. The flags
 * spinActive and rotationActive are shared by the animation callbacks: each animation repeats
 * while its own flag is set, and rotationActive decides which animation may write the inner
 * image's rotation. Dispose clears both flags and removes the tap recognizer.
 */
namespace App
{
	using System;
	using Xamarin.Forms;
	using Zennorio.Client.Enums;
	using System.Threading.Tasks;

	internal class AnimatedImageButton : AbsoluteLayout, IDisposable
    {
        private CachedImageView outerImage = null;
        private CachedImageView overlayImage;
        private CachedImageView pressImage;
        private CachedImageView innerImage;
        private bool rotationActive, spinActive = false;
        public static readonly BindableProperty TappedProperty = BindableProperty.Create(StringTable.GetString(23341), typeof(Action), typeof(AnimatedImageButton), default(Action), BindingMode.OneWay, null, null, null, null, null);
        public static readonly BindableProperty IsRotatingProperty = BindableProperty.Create(StringTable.GetString(23353), typeof(bool), typeof(AnimatedImageButton), default(bool), BindingMode.OneWay, null, null, null, null, null);
        /// <summary>
        /// Last size seen by OnSizeChanged, so that size requests are only rewritten when the size
        /// actually changes.
        /// </summary>
        private double lastWidth = default(double);
        private double lastHeight = default(double);
        private ImageEnum outerImageKind = ImageEnum.BTN_OUTTER1;
        private ImageEnum innerImageKind = ImageEnum.BTN_INNER1;

        /// <summary>
        /// A kind of None keeps the field default. The kinds must be stored before Initialize,
        /// because Initialize reads these fields to build the views. Only the outer and inner
        /// images get the explicit size; the overlay and press images stay proportional at half the
        /// layout.
        /// </summary>
        internal AnimatedImageButton(double width, double height, ImageEnum outerKind = ImageEnum.None, ImageEnum innerKind = ImageEnum.None)
        {
            if (outerKind != ImageEnum.None)
                outerImageKind = outerKind;
            if (innerKind != ImageEnum.None)
                innerImageKind = innerKind;

            Initialize();

            outerImage.WidthRequest = width;
            innerImage.WidthRequest = width;
            outerImage.HeightRequest = height;
            innerImage.HeightRequest = height;
        }

        internal AnimatedImageButton()
        {
            Initialize();
        }

        /// <summary>
        /// Child order sets stacking, with later children drawn on top, so the press image lies
        /// over the overlay, inner and outer images. The press image starts fully transparent.
        /// IsRotating is set to true here, so taps start the fast turn by default.
        /// </summary>
        private void Initialize()
        {
            outerImage = new CachedImageView(false)
            {
                ImageKind = outerImageKind,
                VerticalOptions = LayoutOptions.Center,
            };
            base.Children.Add((View) outerImage, new Rectangle(0.5, 0.5, 1.0, 1.0), AbsoluteLayoutFlags.All);
            innerImage = new CachedImageView(false)
            {
                ImageKind = innerImageKind,
                VerticalOptions = LayoutOptions.Center,
            };
            base.Children.Add((View) innerImage, new Rectangle(0.5, 0.5, 1.0, 1.0), AbsoluteLayoutFlags.All);
            overlayImage = new CachedImageView(false)
            {
                VerticalOptions = LayoutOptions.Center,
            };
            base.Children.Add((View) overlayImage, new Rectangle(0.5, 0.5, 0.5, 0.5), AbsoluteLayoutFlags.All);
            pressImage = new CachedImageView(false);
            ((VisualElement) pressImage).Opacity = 0.0;
            base.Children.Add((View) pressImage, new Rectangle(0.5, 0.5, 0.5, 0.5), AbsoluteLayoutFlags.All);
            base.GestureRecognizers.Add((IGestureRecognizer) new TapGestureRecognizer()
            {
                Command = (System.Windows.Input.ICommand) new RelayCommand(StringTable.GetString(23316), new Action(this.OnTapped), (Func<object, bool>) null, (Action<Exception>) null),
            });
            this.IsRotating = true;
            StartSpin();
    
            AppContext.Services.Logger.Track(this);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // A size of zero or less, as before the first layout, is recorded but never applied as
            // a request.
            if (lastHeight != base.Height || lastWidth != base.Width)
            {
                lastHeight = base.Height;
                lastWidth = base.Width;
                if ((outerImage != null) && (base.Height > 0.0) && (base.Width > 0.0))
                {
                    ((VisualElement) outerImage).HeightRequest = base.Height;
                    ((VisualElement) outerImage).WidthRequest = base.Width;
                }
                if ((innerImage != null) && (base.Height > 0.0) && (base.Width > 0.0))
                {
                    ((VisualElement) innerImage).HeightRequest = base.Height;
                    ((VisualElement) innerImage).WidthRequest = base.Width;
                }
            }
        }

        /// <summary>
        /// Pairs with the Track call made in Initialize.
        /// </summary>
        ~AnimatedImageButton()
        {
            AppContext.Services.Logger.Release(this);
        }

        internal void StartSpin()
        {
            SafeTaskRunner.RunSafely(new Func<Task>(this.RunSpinAsync));
        }

        /// <summary>
        /// Clears spinActive, so IsSpinActive returns false and the idle spin stops repeating after
        /// its current pass.
        /// </summary>
        internal void EndRotation()
        {
            spinActive = false;
        }

        /// <summary>
        /// Disabled taps still get the press feedback and an Animations call, but the Tapped action
        /// runs only when the button is enabled.
        /// </summary>
        private void OnTapped()
        {
            if (IsButtonEnabled)
                AppContext.Services.Animations.ResetPose();
            else
                AppContext.Services.Animations.FadeIn();
            ((VisualElement) pressImage).Opacity = 1.0;
            // The press image is faded over 200 ms. HidePressImageAsync is given as the fallback
            // and also hides the press image after 200 ms.
            SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(this.FadeAndRotateAsync), new Func<Task>(this.HidePressImageAsync));
            Action action = Tapped;
            if (action != null && IsButtonEnabled)
                action();
        }

        public Action Tapped
        {
            get
            {
                return (Action) GetValue(TappedProperty);
            }
            set
            {
                // OnTapped reads the bindable property, so a value set through a binding is invoked
                // as well.
                SetValue(TappedProperty, value);
            }
        }

        /// <summary>
        /// Clears rotationActive, which stops the fast turn from repeating and lets SetSpinRotation
        /// write the rotation again.
        /// </summary>
        internal void DisableRotation()
        {
            rotationActive = false;
        }

        public bool IsRotating
        {
            get
            {
                return (bool) GetValue(IsRotatingProperty);
            }
            set
            {
                SetValue(IsRotatingProperty, value);
            }
        }

        public ImageEnum OuterImage
        {
            get
            {
                // Before Initialize has built the view, the stored kind is returned. The setter
                // needs the view to exist.
                return (outerImage == null) ? outerImageKind : outerImage.ImageKind;
            }
            set
            {
                outerImageKind = value;
                outerImage.ImageKind = value;
            }
        }

        /// <summary>
        /// The overlay keeps no stored kind, so it reports None when the view is absent.
        /// </summary>
        public ImageEnum OverlayImage
        {
            get
            {
                return (overlayImage == null) ? ImageEnum.None : overlayImage.ImageKind;
            }
            set
            {
                overlayImage.ImageKind = value;
            }
        }	
        
        public ImageEnum PressImage
        {
            get
            {
                return (pressImage == null) ? ImageEnum.None : pressImage.ImageKind;
            }
            set
            {
                pressImage.ImageKind = value;
            }
        }

        public ImageEnum InnerImage
        {
            get
            {
                return (innerImage == null) ? innerImageKind : innerImage.ImageKind;
            }
            set
            {
                innerImageKind = value;
                innerImage.ImageKind = value;
            }
        }

        /// <summary>
        /// Reads the standard IsEnabled property, so setting IsEnabled directly changes this value
        /// without the dimming below. When disabled, the outer, inner and overlay images drop to
        /// 0.3 opacity. The press image is left alone because taps drive its opacity.
        /// </summary>
        public bool IsButtonEnabled
        {
            get
            {
                return (bool) GetValue(VisualElement.IsEnabledProperty);
            }
            set
            {
                if (outerImage != null)
                    ((VisualElement) outerImage).Opacity = value ? 1.0 : 0.3;
                if (innerImage != null)
                    ((VisualElement) innerImage).Opacity = value ? 1.0 : 0.3;
                if (overlayImage != null)
                    ((VisualElement) overlayImage).Opacity = value ? 1.0 : 0.3;
                SetValue(VisualElement.IsEnabledProperty, value);
            }
        }
    
        /// <summary>
        /// Clearing both flags stops both animations from repeating, and removing the recognizers
        /// stops further taps.
        /// </summary>
        public void Dispose()
        {
            DisableRotation();
            EndRotation();
            base.GestureRecognizers.Clear();
        }

        private async Task RunSpinAsync()
        {
            await Task.Delay(0);
            spinActive = true;
            Animation animation = new Animation((Action<double>) this.SetSpinRotation, 0.0, 360.0, (Easing) null, (Action) null);
            // Runs from 0 to 360 degrees over 20000 ms at a 16 ms rate, which is 18 degrees per
            // second, linear. It repeats while spinActive is set.
            animation.Commit((IAnimatable) innerImage, StringTable.GetString(23384), 16U, 20000U, Easing.Linear, (Action<double, bool>) null, new Func<bool>(this.IsSpinActive));
        }

        private void SetSpinRotation(double rotation)
        {
            // The idle spin yields to the tap turn: it writes the rotation only while
            // rotationActive is false.
            if (!rotationActive)
                ((VisualElement) innerImage).Rotation = rotation;
        }

        private bool IsSpinActive()
        {
            return spinActive;
        }

        private async Task FadeAndRotateAsync()
        {
            await ((VisualElement) pressImage).FadeTo(0.0, 200U, Easing.CubicOut);
            // IsRotating is checked after the fade finishes, so the turn begins about 200 ms after
            // the tap. From 0 to 360 degrees over 3000 ms is 120 degrees per second.
            if (IsRotating)
            {
                rotationActive = true;
                Animation animation = new Animation((Action<double>) this.SetRotation, 0.0, 360.0, null, null);
                // This 3-second turn is committed on innerImage under a different handle than the
                // idle spin; rotationActive decides which of the two writes innerImage.Rotation,
                // and the turn repeats until DisableRotation clears it.
                animation.Commit((IAnimatable) innerImage, StringTable.GetString(23375), 16U, 3000U, Easing.Linear, (Action<double, bool>) null, new Func<bool>(this.IsRotationActive));
            }
        }

        private void SetRotation(double rotation)
        {
            // Writes only while the tap turn owns the rotation, so a finishing pass after
            // DisableRotation leaves the angle to the idle spin.
            if (rotationActive)
                ((VisualElement) innerImage).Rotation = rotation;
        }

        private bool IsRotationActive()
        {
            return rotationActive;
        }
	
        private async Task HidePressImageAsync()
        {
            await Task.Delay(200);
            ((VisualElement) pressImage).Opacity = 0.0;
        }
    }
}
