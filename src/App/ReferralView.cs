using Zennorio.Client.Enums;
using System;
using Xamarin.Forms;

namespace App
{
    class ReferralView : Grid, IDisposable
    {
        RegistrationViewModel _Registration;
        PropertyBinder _Binder;

        //Controls
        Grid _ValidFeatBox;
        CachedImageView _Image;
        Label _TxtCode;
        Label _TxtInvalidTip;
        ActionButton _EnterCodeBtn;
        LimitedEntry _InputReferral;
        ActionButton _SubmitBtn;
        Grid _SubmitGrid;
        Grid _CodeActionsGrid;

        //Actions
        Action Calback_Event, CalbackShareCode, CalbackPopScreen;

        internal ReferralView(Action Calback_Event_, Action CalbackShareCode_, Action CalbackPopScreen_)
        {
            Calback_Event = Calback_Event_;
            CalbackShareCode = CalbackShareCode_;
            CalbackPopScreen = CalbackPopScreen_;
            IsVisible = false;
        }
        internal void Initialize()
        {
            if (!isLoaded)
            {
                isLoaded = true;
                _Registration = AppContext.GameState.Registration2;
                _Binder = new PropertyBinder(_Registration);
                BuildScreen(); Binding();
            }
            IsVisible = true;

            AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.RegistrationOne, this, new Action<int>(GoToPage));
        }
        void GoToPage(int PageNum)
        {
            Calback_Event();
        }
        void BuildScreen()
        {
            BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            Padding = new Thickness(20);
            RowDefinitions = new RowDefinitionCollection {
                new RowDefinition() { Height = GridLength.Auto },
                new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) } };
            ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } };

            var featbox = new Grid()
            {
                RowSpacing = 10,
                ColumnSpacing = 10,
                RowDefinitions = {
            new RowDefinition() { Height = GridLength.Auto },
            new RowDefinition() { Height = GridLength.Auto },
            new RowDefinition() { Height= new GridLength(1, GridUnitType.Absolute)}},
                ColumnDefinitions =
        {
            new ColumnDefinition {Width=new GridLength (1,GridUnitType.Star) },
        }
            };
            var backRow = new ImageLabelRow()
            {
                HeightRequest = 30,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                HorizontalOptions = LayoutOptions.Start,
                Text = SettingsStore.Instance.ConfigValue192.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(28129), Calback_Event, null, null)
            };
            featbox.Children.Add(backRow, 0, 0);
            featbox.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue212.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start), 0, 1);
            var stepLabel = LabelFactory.CreateNamedLabel(StringTable.GetString(25101), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            stepLabel.HorizontalOptions = LayoutOptions.End;
            featbox.Children.Add(stepLabel, 0, 1);
            featbox.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 2, 3);
            Children.Add(featbox, 0, 0);

            var title = new Grid();
            title.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Absolute) });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            title.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            title.Children.Add(new CachedImageView(true) { ImageKind = ImageEnum.ICN_MEDAL_BASICTRAINING }, 0, 0);
            title.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting35Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start), 0, 1);

            _ValidFeatBox = new Grid()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                ColumnSpacing = 20,
                RowDefinitions = {
                        new RowDefinition() { Height = new GridLength (75, GridUnitType.Absolute)},
                    },
                ColumnDefinitions = {
                        new ColumnDefinition() { Width = new GridLength (75, GridUnitType.Absolute)},
                        new ColumnDefinition() { Width = GridLength.Auto }
                    }
            };
            _Image = new CachedImageView(false);
            _ValidFeatBox.Children.Add(_Image, 0, 0);
            _TxtCode = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _TxtCode.VerticalOptions = LayoutOptions.Center;
            _ValidFeatBox.Children.Add(_TxtCode, 1, 0);
            title.Children.Add(_ValidFeatBox, 0, 2);

            _TxtInvalidTip = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _TxtInvalidTip.IsVisible = false;
            _TxtInvalidTip.HorizontalOptions = LayoutOptions.Center;
            title.Children.Add(_TxtInvalidTip, 0, 3);

            _SubmitGrid = new Grid()
            {
                IsVisible = false,
                RowDefinitions = {
                        new RowDefinition() { Height = GridLength.Auto },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition() { Width = new GridLength (1, GridUnitType.Star)},
                        new ColumnDefinition() { Width = GridLength.Auto }
                    }
            };
            var toolbar = new ToolbarGrid();
            _InputReferral = toolbar.Header;
            _InputReferral.Placeholder = SettingsStore.Instance.Text103.ToUpper();
            _InputReferral.Completed += InputReferral_Completed;
            _SubmitGrid.Children.Add(toolbar, 0, 0);
            _SubmitBtn = new ActionButton()
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.CacheEntry65Text.ToUpper(),
                HorizontalOptions = LayoutOptions.Fill,
                ClickCommand = new RelayCommand(StringTable.GetString(25089), CheckCode, null, null)
            };
            _SubmitGrid.Children.Add(_SubmitBtn, 1, 0);
            title.Children.Add(_SubmitGrid, 0, 4);

            _CodeActionsGrid = new Grid()
            {
                IsVisible = false,
                RowDefinitions = {
                        new RowDefinition() { Height = GridLength.Auto },
                    },
                ColumnDefinitions = {
                        new ColumnDefinition() { Width = new GridLength (0.5, GridUnitType.Star)},
                        new ColumnDefinition() { Width = new GridLength (0.5, GridUnitType.Star)}
                    }
            };
            var clearBtn = new ActionButton()
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.ConfigValue222.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(28159), ClearCode, null, null)
            };
            _CodeActionsGrid.Children.Add(clearBtn, 0, 0);
            var shareBtn = new ActionButton()
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.ConfirmText.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(25092), CalbackShareCode, null, null)
            };
            _CodeActionsGrid.Children.Add(shareBtn, 1, 0);
            title.Children.Add(_CodeActionsGrid, 0, 5);

            _EnterCodeBtn = new ActionButton()
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.ConfigValue202.ToUpper(),
                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                ClickCommand = new RelayCommand(StringTable.GetString(28153), ShowCodeInput, null, null)
            };
            title.Children.Add(_EnterCodeBtn, 0, 6);

            var skipBtn = new ActionButton()
            {
                HeightRequest = 30,
                Content = SettingsStore.Instance.Setting37Text.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(28149), SkipReferral, null, null)
            };
            title.Children.Add(skipBtn, 0, 7);
            Children.Add(title, 0, 1);
        }
        void Binding()
        {
            _Binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(r => r.LastVerificationDateUtc), RecheckStatus, true);
            _Binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(r => r.ReferralCode), SetCode, true);
            _Binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(r => r.ReferralImageUrl), SetImage, true);
        }
        void ClearCode()
        {
            _TxtInvalidTip.Text = string.Empty;
            _TxtInvalidTip.IsVisible = false;
            _InputReferral.Text = string.Empty;
            _ValidFeatBox.IsVisible = false;
            _SubmitGrid.IsVisible = true;
            _CodeActionsGrid.IsVisible = false;
        }
        void CheckCode()
        {
            _TxtInvalidTip.Text = string.Empty;
            _TxtInvalidTip.IsVisible = false;
            string Code = _InputReferral.Text;
            if (string.IsNullOrEmpty(Code))
            {
                _TxtInvalidTip.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
                _TxtInvalidTip.Text = SettingsStore.Instance.CacheEntry24Text;
                _TxtInvalidTip.IsVisible = true;
                return;
            }
            _Registration.ReferralCode = Code;
            _Registration.VerifyReferralCode();
        }
        void ShowCodeInput()
        {
            _EnterCodeBtn.IsVisible = false;
            _SubmitGrid.IsVisible = true;
        }
        void SkipReferral()
        {
            _Registration.ResetReferral();
            CalbackPopScreen();
        }
        public void Dispose()
        {
            foreach (var child in Children)
            {
                var disposable = child as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            Children.Clear();
        }
        private void InputReferral_Completed(object sender, EventArgs e) => CheckCode();
        void RecheckStatus()
        {
            if (_Registration.ReferralValidated)
            {
                _ValidFeatBox.IsVisible = true;
                _SubmitGrid.IsVisible = false;
                _CodeActionsGrid.IsVisible = true;
                _TxtInvalidTip.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1);
            }
            else
            {
                _ValidFeatBox.IsVisible = false;
                _SubmitGrid.IsVisible = true;
                _CodeActionsGrid.IsVisible = false;
                _TxtInvalidTip.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            }
            if (!string.IsNullOrEmpty(_Registration.ReferralMessage))
            {
                _TxtInvalidTip.Text = _Registration.ReferralMessage;
                _TxtInvalidTip.IsVisible = true;
            }
        }
        void SetCode()
        {
            if (!string.IsNullOrEmpty(_Registration.ReferralCode))
            {
                _TxtCode.Text = _Registration.ReferralCode;
            }
        }
        void SetImage()
        {
            if ((!(string.IsNullOrEmpty(_Registration.ReferralImageUrl))))
            {
                _Image.Source = _Registration.ReferralImageUrl;
            }
        }
        bool isLoaded = default;
    }
}
