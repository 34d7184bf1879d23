/*
 * Shows a centred, bordered panel with the player's codename, current level and stored password,
 * plus two ways out. The Close button and the tappable change-password label both schedule a
 * launch check through the navigation service. The label then also navigates to the
 * WebChangePassword page. All layout is built once in Initialise, which the constructor calls.
 * Dispose holds no logic.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using System;
using Xamarin.Forms;

namespace App
{
    internal class PasswordResetView : AbsoluteLayout, IDisposable
    {
        internal PasswordResetView()
        {
            Initialise();
        }

        private void Initialise()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);

            // Four columns (1-unit left border, 100-unit icon column, star content column, 1-unit
            // right border) and seven rows: 0.5-star spacers at top and bottom centre the panel
            // vertically, 1-unit rows 1 and 5 carry the borders, and Auto rows 2 to 4 hold the
            // content.
            var titleLayout = new Grid
            {
                Padding = new Thickness(20, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 5,
                ColumnSpacing = 15,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) }
                }
            };

            // The right and bottom arguments are exclusive, so the button covers columns 2–3 and
            // rows 1–2, which places it in the top-right corner of the panel.
            var buttonClose = new CloseButtonView
            {
                ClickCommand = new RelayCommand(nameof(Close), () => Close(), null, null)
            };
            titleLayout.Children.Add(buttonClose, 2, 4, 1, 3);

            // AbsoluteLayoutFlags.All with bounds (.5, .5, 1, 1) makes the grid fill the whole
            // view, and its star rows do the centring.
            Children.Add(titleLayout, new Rectangle(.5, .5, 1, 1), AbsoluteLayoutFlags.All);

#region Borders
            // The top and bottom lines span columns 0–3 in rows 1 and 5, and the side lines span
            // rows 1–5 in columns 0 and 3, forming a closed rectangle.
            titleLayout.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
            }, 0, 4, 1, 2);

            titleLayout.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
            }, 0, 4, 5, 6);

            titleLayout.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
            }, 0, 1, 1, 6);

            titleLayout.Children.Add(new BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
            }, 3, 4, 1, 6);
#endregion

            // The lock icon sits in the 100-unit column on row 3, beside the title.
            var lockImage = ImageFactory.CreateImage(ImageEnum.ICN_LOCK, false);
            lockImage.HeightRequest = 40;
            lockImage.VerticalOptions = LayoutOptions.Center;
            lockImage.HorizontalOptions = LayoutOptions.Center;
            titleLayout.Children.Add(lockImage, 1, 3);

            // The title is two lines: Text113 in upper case, a newline, then the player's codename
            // in upper case.
            var titleLabel = LabelFactory.CreateNamedLabel($"{SettingsStore.Instance.Text113.ToUpper()}{Environment.NewLine}{AppContext.GameState.Hud.Codename.ToUpper()}",
                NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            titleLabel.HorizontalOptions = LayoutOptions.Center;
            titleLayout.Children.Add(titleLabel, 2, 3);

            var formLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
            };
            // SettingText78 is used as the format string, with the current level, converted to a
            // string, as argument {0}.
            var levelText = string.Format(SettingsStore.Instance.SettingText78, AppContext.GameState.Hud.CurrentLevel.ToString());
            var levelLabel = LabelFactory.CreateNamedLabel(levelText, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent,
                TextAlignment.Start, TextAlignment.Start);
            levelLabel.HorizontalOptions = LayoutOptions.Center;
            formLayout.Children.Add(levelLabel);

            // A horizontal row with a caption from SettingText76 followed by the stored password,
            // shown in the Alert1 colour.
            var passwordLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };
            passwordLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText76, NamedSize.Small, SkinColors.Foreground1,
                SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            passwordLayout.Children.Add(LabelFactory.CreateNamedLabel(AppContext.Services.Profile.Settings.Password, NamedSize.Medium, SkinColors.Alert1,
                SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            formLayout.Children.Add(passwordLayout);

            // The label is wrapped in 10 units of padding on every side, which enlarges its tap
            // area.
            var changePasswordLabel = LabelFactory.CreateTappableLabel(SettingsStore.Instance.Text97, NamedSize.Medium, SkinColors.Primary1,
                () => ChangeMyPassword(), true, false);
            changePasswordLabel.HorizontalOptions = LayoutOptions.Center;
            formLayout.Children.Add(PaddingWrapper.WrapWithUniformPadding(changePasswordLabel, 10));

            // The form spans columns 1–2 on row 4, under both the lock icon and the title.
            titleLayout.Children.Add(formLayout, 1, 3, 4, 5);
        }

        /// <summary>
        /// Closing only schedules a launch check; this view does not remove or hide itself.
        /// </summary>
        private void Close()
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
        }

        /// <summary>
        /// The launch check is scheduled before moving to the password-change page.
        /// </summary>
        private void ChangeMyPassword()
        {
            AppContext.Services.Navigation.ScheduleLaunchCheck();
            AppContext.Services.Navigation.NavigateTo(NavPages.WebChangePassword, 0, null);
        }

        public void Dispose()
        {
        }
    }
}
