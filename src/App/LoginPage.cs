/*
 * Builds a login status screen whose middle row shows either a tip of the day or a panel with the
 * login error text, a retry button, a show-tip-and-retry button, help links and server controls. A
 * single handler bound to the view model's ShowLoginFailedErrors flag switches between the two
 * states through the TipVisible property and restyles the title and spinner. Both layout fields
 * and the view model must be in place before that handler first runs, which fixes the order of
 * steps in the constructor. The right button returns to the tip state and schedules an
 * asynchronous LoginAsync call. The left button clears the error text and restarts the current
 * session instead.
 */
using FFImageLoading.Forms;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Zennorio.Client;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App {
    internal class LoginPage : AbsoluteLayout {
        private LoginViewModel viewModel;
        private SpinnerView spinner;
        private ThemedLabel tipLabel;
        private Grid loginPanel;
        private PropertyBinder binder;
        private ThemedLabel titleLabel;
        private BoxView tipMarker;

        /// <summary>
        /// The view model is assigned first because BuildLayout reads TipOfTheDay from it.
        /// BuildLayout must run before BindViewModel because the change handler touches tipLabel,
        /// titleLabel, tipMarker, loginPanel and spinner, which are null until the layout exists.
        /// </summary>
        internal LoginPage() {
            viewModel = AppContext.GameState.Login;
            this.BindingContext = viewModel;
            this.binder = new PropertyBinder(viewModel);
            this.BuildLayout();
            this.BindViewModel();
        }

        /// <summary>
        /// Only hides the spinner; the title, tip and login panel keep their current state.
        /// </summary>
        internal void HideErrorIcon() {
            spinner.IsVisible = false;
        }

        /// <summary>
        /// Restores the normal waiting state and undoes the failure branch of
        /// OnShowLoginFailedErrorsChanged. Setting TipVisible to true also hides loginPanel. The
        /// title goes back to the Value47 text, upper-cased, in Foreground1, and the spinner is
        /// shown again.
        /// </summary>
        public void ResetErrorLabel() {
            TipVisible = true;
            titleLabel.Text = SettingsStore.Instance.Value47.ToUpper();
            titleLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
            spinner.IsVisible = true;
        }

        private void BindViewModel() {
            // InvokeAll runs after registration so the handler applies the flag's current value at
            // construction, not only on later changes.
            binder.BindProperty(PropertyNames.NameOf<LoginViewModel>((LoginViewModel vm) => (object)vm.ShowLoginFailedErrors), this.OnShowLoginFailedErrorsChanged, true);
            binder.InvokeAll();
        }

        private void BuildLayout() {
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
            // Nine rows: the two half-star rows at top and bottom split the spare height equally
            // and centre the content. Rows 1 and 7 are 1-unit lines, rows 2 and 6 dividers, row 3
            // the 65-unit logo row, row 4 the title and row 5 the switching content. The 1-unit
            // outer columns leave column 1 as the content column.
            Grid grid = new Grid {
                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition{Height = new GridLength(0.5, GridUnitType.Star)},
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition{Height = GridLength.Auto },
                    new RowDefinition{Height = new GridLength(65, GridUnitType.Absolute) },
                    new RowDefinition{Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large), GridUnitType.Absolute) },
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition{Height = new GridLength(0.5, GridUnitType.Star) }
                },

                ColumnSpacing = 10,

                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Absolute)}
                }
            };

            // Four-argument Add takes left, right, top, bottom, so (0, 3, 1, 2) spans all three
            // columns in row 1 only.
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 1, 2);
            grid.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 7, 8);

            grid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, CacheKeyFactory = new PinnedCacheKeyFactory("DividerPicture"), Margin = new Thickness(10, 0), Aspect = Aspect.AspectFill }, 0, 3, 2, 3);

            // The logo and spinner share column 1, row 3, and do not overlap because one is
            // aligned Start and the other End.
            grid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_LOGO2, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(10) }, 1, 3);

            this.spinner = new SpinnerView {
                HorizontalOptions = LayoutOptions.End
            };

            grid.Children.Add(this.spinner, 1, 3);

            // Row 4's height equals the Large named font size, so this Large title fills its row
            // exactly.
            grid.Children.Add(this.titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value47.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 1, 4);
            this.titleLabel.Margin = new Thickness(10, 0, 0, 0);
            this.tipMarker = new BoxView {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 7, 0, 7),
                Color = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                WidthRequest = 5,
                HeightRequest = 8
            };

            // Row 5 holds tipMarker, tipLabel and loginPanel in the same cell; TipVisible keeps
            // either the first two or loginPanel visible, never both sets.
            grid.Children.Add(tipMarker, 1, 5);
            // Text is set directly rather than bound, so it only changes when the TipVisible
            // setter re-reads TipOfTheDay.
            tipLabel = new ThemedLabel {
                Text = viewModel.TipOfTheDay,
                NamedFontSize = NamedSize.Medium,
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),
                Margin = new Thickness(20, 0, 10, 0)
            };
            tipLabel.BindingContext = viewModel;
            grid.Children.Add(tipLabel, 1, 5);

            // Starts hidden; it becomes visible only when TipVisible is set to false.
            this.loginPanel = new Grid {
                IsVisible = false,

                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                },

                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition{Width = new GridLength(0.5, GridUnitType.Star)},
                    new ColumnDefinition{Width = new GridLength(0.5, GridUnitType.Star)}
                }
            };

            var errorLabel = new ThemedLabel {
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
                Margin = new Thickness(20, 0)
            };

            // The label inherits the page's BindingContext, so its text follows the view model's
            // ErrorText; OnRetryTapped clears it by setting null.
            errorLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<LoginViewModel>((LoginViewModel vm) => vm.ErrorText));

            loginPanel.Children.Add(errorLabel, 0, 2, 0, 1);

            var tipStackUp = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            tipStackUp.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_DOUBLE_ARROW, Margin = new Thickness(5) });
            tipStackUp.Children.Add(new ThemedLabel { Text = SettingsStore.Instance.Setting41Text3, VerticalTextAlignment = TextAlignment.Center, NamedFontSize = NamedSize.Medium });

            // Despite its variable name, this left button runs OnRetryTapped.
            var tapGestureToHideTipOfDay = new ActionButton {
                Content = tipStackUp,
                Margin = new Thickness(10),
                ClickCommand = new RelayCommand("TapGestureTipOfDay", this.OnRetryTapped)
            };

            var stackLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    new ThemedLabel {Text = SettingsStore.Instance.Setting42Text3, VerticalTextAlignment = TextAlignment.Center, NamedFontSize = NamedSize.Medium}
                }
            };
            // RotationY of 180 mirrors the same arrow image, and it is added after the text, so
            // this button reads as the mirror of the left one.
            stackLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.ICN_DOUBLE_ARROW, RotationY = 180, Margin = new Thickness(5) });

            var tapGestureToShowTipOfDay = new ActionButton {
                Content = stackLayout,
                Margin = new Thickness(10),
                ClickCommand = new RelayCommand("TapGestureShowTipOfDay", this.OnShowTipTapped)
            };

            this.loginPanel.Children.Add(tapGestureToHideTipOfDay, 0, 1);
            this.loginPanel.Children.Add(tapGestureToShowTipOfDay, 1, 1);
            loginPanel.Children.Add(LoginPage2.CreateHelpGrid(), 0, 2, 2, 3);
            var serverLabel = LoginPage2.CreateServerLabel();
            // The label is right-aligned in the left column and the button left-aligned in the
            // right, so the pair meets at the panel's centre line.
            serverLabel.HorizontalTextAlignment = TextAlignment.End;
            loginPanel.Children.Add(serverLabel, 0, 3);
            var serverButton = LoginPage2.CreateServerSwitchButton();
            serverButton.HorizontalOptions = LayoutOptions.Start;
            this.loginPanel.Children.Add(serverButton, 1, 3);
            grid.Children.Add(this.loginPanel, 1, 5);

            grid.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Margin = new Thickness(10, 0), Aspect = Aspect.AspectFill, CacheKeyFactory = new PinnedCacheKeyFactory("DividerPicture") }, 0, 3, 6, 7);
            // With AbsoluteLayoutFlags.All the rectangle is proportional, so (0, 0, 1, 1) makes
            // the grid fill the whole page.
            this.Children.Add(grid, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }

        public Boolean TipVisible {
            get {
                return this.tipLabel.IsVisible;
            }
            // Setting true shows the tip and marker and hides loginPanel; false does the reverse.
            // Either way the tip text is refreshed from the view model first.
            set {
                this.tipLabel.IsVisible = value;
                tipLabel.Text = viewModel.TipOfTheDay;
                this.tipMarker.IsVisible = value;
                this.loginPanel.IsVisible = !value;
            }
        }

        /// <summary>
        /// Asks the session service to renew its token.
        /// </summary>
        private void OnToggleTapped(object parameter) {
            AppContext.Services.Session.RenewToken();
        }

        /// <summary>
        /// Opens the URL held in string table entry 5420; OnSecondLinkTapped does the same with
        /// entry 5431.
        /// </summary>
        private void OnFirstLinkTapped(object parameter) {
            AppContext.Services.Navigation.NavigateToUrl(StringTable.GetString(5420));
        }

        private void OnSecondLinkTapped(object parameter) {
            AppContext.Services.Navigation.NavigateToUrl(StringTable.GetString(5431));
        }

        /// <summary>
        /// ResetErrorLabel runs before the retry is scheduled, so the tip and spinner are already
        /// showing when StartRetryLogin is later invoked by the property notifier.
        /// </summary>
        private void OnShowTipTapped(object parameter) {
            this.ResetErrorLabel();
            AppContext.Services.PropertyNotifier.ScheduleAction(3, 0, this.StartRetryLogin, StringTable.GetString(5457), false);
        }

        /// <summary>
        /// Clearing ErrorText first empties the bound error label before the current session is
        /// restarted.
        /// </summary>
        private void OnRetryTapped(object parameter) {
            this.viewModel.ErrorText = null;
            NavigationManager.CurrentSession.Restart(true);
        }

        /// <summary>
        /// Example: if the flag becomes true, TipVisible is set to false and loginPanel appears.
        /// The title switches to SettingValue13 in Alert1 and the spinner hides. If it becomes
        /// false, ResetErrorLabel restores the tip, title and spinner.
        /// </summary>
        private void OnShowLoginFailedErrorsChanged() {
            TipVisible = !viewModel.ShowLoginFailedErrors;
            if (viewModel.ShowLoginFailedErrors) {
                titleLabel.Text = SettingsStore.Instance.SettingValue13.ToUpper();
                titleLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);

                spinner.IsVisible = false;
            }
            else {
                this.ResetErrorLabel();
            }
        }

        private void StartRetryLogin() {
            // Starts RetryLoginAsync without awaiting it, passing the runner a string-table
            // message and Error severity.
            SafeTaskRunner.FireAndForget(this.RetryLoginAsync, StringTable.GetString(5477), LogSeverityEnum.Error);
        }

        /// <summary>
        /// Awaits the view model's login; any change to ShowLoginFailedErrors it causes reaches
        /// this page through the bound handler.
        /// </summary>
        private async Task RetryLoginAsync() {
            await viewModel.LoginAsync(false);
        }
    }
}
