/*
 * Builds and drives a login screen: a scrollable two-column form with a framed header, a status
 * bar, codename and password entries, an error block, help links and a rotating login button, laid
 * over top and bottom background images. Initialize builds the layout once, wires view-model
 * change handlers through PropertyBinder, then shows the page and registers it with navigation so
 * that leaving it runs the supplied back action. Tapping the login button copies the entries into
 * the view model and starts its login in the background. The view model's authenticating, success,
 * failure and codename-recovery changes then flow back into the handlers, which toggle a busy
 * overlay and switch the status bar between its normal and error contents.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App {
  /// <summary>
  /// Starts hidden and holds no view model until Initialize runs. Dispose releases the login button
  /// and every disposable direct child.
  /// </summary>
  internal class LoginPage2 : AbsoluteLayout, IDisposable {
    /// <summary>
    /// Set in Initialize to the shared AppContext.GameState.Login instance. BuildLayout and every
    /// handler read it, so it must be assigned before BuildLayout runs.
    /// </summary>
    LoginViewModel viewModel;
    PropertyBinder binder;
    Action onBack;
    ImageLabelRow backRow;
    /// <summary>
    /// Created lazily the first time authentication starts. OnLoginSuccessChanged drops the
    /// reference, so the next login attempt builds a new overlay.
    /// </summary>
    LoginPage busyOverlay;
    Grid errorGrid;
    Grid helpGrid;
    Label errorLabel;
    LimitedEntry codenameEntry;
    LimitedEntry passwordEntry;
    AnimatedImageButton loginButton;
    ActionButton serverOverrideButton;
    StackLayout tempPasswordPanel;
    ThemedLabel bannerLabel;
    ThemedLabel serverLabel;
    ActionButton serverResetButton;
    /// <summary>
    /// Guards the one-time work in Initialize, so repeat calls do not add a second set of children
    /// or a second set of bindings.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Counts taps on the version label. Only OnVersionTapped changes it.
    /// </summary>
    int versionTapCount;
    
    /// <summary>
    /// Only the back row and the server-override button are built here. They are the controls that
    /// IconVisible and Initialize touch directly, so they must exist before the rest of the layout
    /// is built.
    /// </summary>
    internal LoginPage2 (Action onBack) {
      this.onBack = onBack;
      this.backRow = new ImageLabelRow {
        HeightRequest = 30,
        HorizontalOptions = LayoutOptions.Start,
        Image = ImageEnum.ICN_DOUBLE_ARROW,
        Text = SettingsStore.Instance.ConfigValue192.ToUpper (),
        IsVisible = false,
        ClickCommand = new RelayCommand (StringTable.GetString (28180), this.onBack)
      };
      // Half of App2.LayoutScale wide. Initialize decides whether it is shown, and
      // ApplyServerOverride hides it once used.
      this.serverOverrideButton = new ActionButton {
        HorizontalOptions = LayoutOptions.End,
        IsVisible = false,
        WidthRequest = App2.LayoutScale / 2d,
        HeightRequest = 30,
        Content = string.Format (SettingsStore.Instance.Setting35Text3, SettingsStore.Instance.ConfigValue412),
        ClickCommand = new RelayCommand (StringTable.GetString (28190), this.ApplyServerOverride)
      };
      // The page stays invisible until Initialize shows it.
      this.IsVisible = false;
    }
    
    /// <summary>
    /// Safe to call more than once. The first call builds the layout and binds the view model.
    /// Every call refreshes the override button, shows the page and navigates to the login page.
    /// </summary>
    internal void Initialize () {
      if (!this.initialized) {
        this.initialized = true;
        this.viewModel = AppContext.GameState.Login;
        this.binder = new PropertyBinder (this.viewModel);
        this.BuildLayout ();
        // Binding comes after BuildLayout because the bound handlers write to controls that
        // BuildLayout creates.
        this.BindViewModel ();
      }
      // The override button is offered only while ApiClientBase.TlsLevel is anything other than 1.
      // For example, with a level of 0 it shows, and after ApplyServerOverride sets the level to 1
      // it stays hidden on later calls.
      this.serverOverrideButton.IsVisible = !(ApiClientBase.TlsLevel == 1);
      this.IsVisible = true;
      AppContext.Services.Navigation.NavigateWithResult (NavPages.Login, this, this.OnNavigatedAway);
    }
    
    /// <summary>
    /// Stores override 1 in the profile settings, clears the saved formations, sets the TLS level
    /// to 1, then hides the button so it cannot be applied twice.
    /// </summary>
    void ApplyServerOverride () {
      AppContext.Services.Profile.Settings.ServerTargetOverride = 1;
      AppContext.Services.Profile.ClearFormations ();
      ApiClientBase.TlsLevel = 1;
      if (this.serverOverrideButton != null)
        this.serverOverrideButton.IsVisible = false;
    }
    
    /// <summary>
    /// The navigation result code is ignored. Any return from the login page runs the back action.
    /// </summary>
    void OnNavigatedAway (int result) {
      this.onBack ();
    }
    /// <summary>
    /// Shows or hides the back-arrow row, which starts hidden.
    /// </summary>
    public bool IconVisible {
      get {
        return this.backRow.IsVisible;
      }
      set {
        this.backRow.IsVisible = value;
      }
    }
    
    /// <summary>
    /// Lays the form out on a 2-column, 10-row grid. Rows 0 to 9 hold, in order: the back row and
    /// override button, the header, the status bar, a divider, the codename entry, the
    /// lost-codename link, the password entry, the reset link, the error block and the help grid.
    /// The login button spans rows 7 to 8 in the right column.
    /// </summary>
    void BuildLayout () {
      this.BackgroundColor = SkinColorPalette.GetSkinColor (SkinColors.Background3);
      CachedImageView topImage = ImageFactory.CreateImage (ImageEnum.BG_TOP1, false);
      CachedImageView bottomImage = ImageFactory.CreateImage (ImageEnum.BG_BOTTOM1, false);
      // Proportional flags place the top image at y 0 and the bottom image at y 1, each at full
      // width and natural height.
      base.Children.Add (topImage, new Rectangle (0, 0, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.All);
      base.Children.Add (bottomImage, new Rectangle (0, 1, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.All);
      Grid grid = new Grid {
        Padding = new Thickness (20),
        ColumnDefinitions = new ColumnDefinitionCollection {
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Star)
          },
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Star)
          }
        },
        RowDefinitions = new RowDefinitionCollection {
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          }
        }
      };
      // The override button spans both columns of row 0 and is end-aligned, so it shares the row
      // with the start-aligned back row without covering it.
      grid.Children.Add (this.backRow, 0, 0);
      grid.Children.Add (this.serverOverrideButton, 0, 2, 0, 1);
      // The header uses 1-unit absolute rows and columns around and between its cells, so the
      // coloured BoxViews below draw as thin lines. These lines form an outer frame plus a divider
      // between the logo and the title.
      Grid header = new Grid {
        RowDefinitions = new RowDefinitionCollection {
          new RowDefinition {
            Height = new GridLength (1, GridUnitType.Absolute)
          },
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = new GridLength (1, GridUnitType.Absolute)
          }
        },
        ColumnDefinitions = new ColumnDefinitionCollection {
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Absolute)
          },
          new ColumnDefinition {
            Width = GridLength.Auto
          },
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Absolute)
          },
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Star)
          },
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Absolute)
          }
        }
      };
      // The first two boxes span all five columns in rows 0 and 2, giving the top and bottom
      // lines. The next three fill columns 0, 2 and 4 across all rows, giving the left, middle and
      // right lines.
      header.Children.Add (new BoxView {
        Color = SkinColorPalette.GetSkinColor (SkinColors.Primary1)
      }, 0, 5, 0, 1);
      header.Children.Add (new BoxView {
        Color = SkinColorPalette.GetSkinColor (SkinColors.Primary1)
      }, 0, 5, 2, 3);
      header.Children.Add (new BoxView {
        Color = SkinColorPalette.GetSkinColor (SkinColors.Primary1)
      }, 0, 1, 0, 3);
      header.Children.Add (new BoxView {
        Color = SkinColorPalette.GetSkinColor (SkinColors.Primary1)
      }, 2, 3, 0, 3);
      header.Children.Add (new BoxView {
        Color = SkinColorPalette.GetSkinColor (SkinColors.Primary1)
      }, 4, 5, 0, 3);
      CachedImageView logo = ImageFactory.CreateImage (ImageEnum.ICN_LOGO1, false);
      logo.HorizontalOptions = LayoutOptions.Center;
      logo.VerticalOptions = LayoutOptions.Center;
      header.Children.Add (new ContentView {
        Padding = new Thickness (5, 0),
        WidthRequest = 40,
        HeightRequest = 40,
        Content = logo
      }, 1, 1);
      var titlePanel = new StackLayout {
        Padding = 5
      };
      titlePanel.Children.Add (LabelFactory.CreateNamedLabel (SettingsStore.Instance.Value06.ToUpper (), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
      titlePanel.Children.Add (LabelFactory.CreateNamedLabel (SettingsStore.Instance.Value04.ToUpper (), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
      header.Children.Add (titlePanel, 3, 1);
      grid.Children.Add (header, 0, 2, 1, 2);
      // Auto, star and auto columns. The banner and the server label share the middle cell, and
      // the temp-password panel and the server reset button share the right cell. ShowError and
      // ShowLoginPanels show exactly one of each pair.
      Grid statusBar = new Grid {
        Padding = new Thickness (0, 0, 0, 10),
        RowDefinitions = new RowDefinitionCollection {
          new RowDefinition {
            Height = GridLength.Auto
          }
        },
        ColumnDefinitions = new ColumnDefinitionCollection {
          new ColumnDefinition {
            Width = GridLength.Auto
          },
          new ColumnDefinition {
            Width = new GridLength (1, GridUnitType.Star)
          },
          new ColumnDefinition {
            Width = GridLength.Auto
          }
        }
      };
      this.tempPasswordPanel = new StackLayout {
        Orientation = StackOrientation.Horizontal
      };
      this.tempPasswordPanel.Children.Add (new ThemedLabel {
        Text = SettingsStore.Instance.KeyPrefix + StringTable.GetString (28197),
        NamedFontSize = NamedSize.Micro,
        ForegroundTheme = SkinColors.Primary1,
        VerticalTextAlignment = TextAlignment.Center
      });
      this.tempPasswordPanel.Children.Add (new ThemedLabel {
        Text = RegistrationViewModel.TempPassword,
        NamedFontSize = NamedSize.Micro,
        ForegroundTheme = SkinColors.Foreground1,
        VerticalTextAlignment = TextAlignment.Center
      });
      statusBar.Children.Add (this.tempPasswordPanel, 2, 0);
      this.bannerLabel = new ThemedLabel {
        Text = StringTable.GetString (28198) + SettingsStore.Instance.Text65 + StringTable.GetString (28197) + SettingsStore.Instance.Value05 + StringTable.GetString (28198),
        NamedFontSize = NamedSize.Micro,
        BackgroundTheme = SkinColors.Primary1,
        ForegroundTheme = SkinColors.Background1,
        HorizontalOptions = LayoutOptions.Center,
        VerticalTextAlignment = TextAlignment.Center
      };
      statusBar.Children.Add (this.bannerLabel, 1, 0);
      ThemedLabel versionLabel = new ThemedLabel {
        Text = StringTable.GetString (28203) + App2.VersionText,
        NamedFontSize = NamedSize.Micro,
        ForegroundTheme = SkinColors.Foreground1,
        VerticalTextAlignment = TextAlignment.Center
      };
      versionLabel.GestureRecognizers.Add (new TapGestureRecognizer {
        Command = new RelayCommand (StringTable.GetString (28207), this.OnVersionTapped)
      });
      // Added without a position, so the version label lands in row 0, column 0.
      statusBar.Children.Add (versionLabel);
      // These controls start hidden because they take the banner's and temp-password panel's cells
      // only when an error is shown.
      this.serverResetButton = CreateServerSwitchButton ();
      this.serverLabel = CreateServerLabel ();
      this.serverResetButton.IsVisible = false;
      this.serverLabel.IsVisible = false;
      statusBar.Children.Add (this.serverLabel, 1, 0);
      statusBar.Children.Add (this.serverResetButton, 2, 0);
      grid.Children.Add (statusBar, 0, 2, 2, 3);
      grid.Children.Add (new CachedImageView (false) {
        ImageKind = ImageEnum.DIVIDER1,
        Aspect = Aspect.AspectFill
      }, 0, 2, 3, 4);
      ToolbarGrid codenameRow = new ToolbarGrid {
        Padding = new Thickness (0, 10)
      };
      this.codenameEntry = codenameRow.Header;
      this.codenameEntry.Placeholder = SettingsStore.Instance.Text103.ToUpper ();
      // Pre-fills the codename from the stored profile username when one is saved.
      if (!string.IsNullOrEmpty (AppContext.Services.Profile.Settings.Username))
        this.codenameEntry.Text = AppContext.Services.Profile.Settings.Username;
      grid.Children.Add (codenameRow, 0, 2, 4, 5);
      View lostCodenameLabel = LabelFactory.CreateTappableLabel (SettingsStore.Instance.Value08.ToUpper (), NamedSize.Medium, SkinColors.Primary1, this.RecoverCodename, true, false);
      lostCodenameLabel.HorizontalOptions = LayoutOptions.Start;
      grid.Children.Add (lostCodenameLabel, 0, 2, 5, 6);
      ToolbarGrid passwordRow = new ToolbarGrid {
        Padding = new Thickness (0, 10)
      };
      this.passwordEntry = passwordRow.Header;
      this.passwordEntry.Placeholder = SettingsStore.Instance.CacheEntry07Text.ToUpper ();
      this.passwordEntry.IsPassword = true;
      grid.Children.Add (passwordRow, 0, 2, 6, 7);
      View resetPasswordLabel = LabelFactory.CreateTappableLabel (SettingsStore.Instance.SettingValue33.ToUpper (), NamedSize.Medium, SkinColors.Primary1, this.OpenPasswordReset, true, false);
      resetPasswordLabel.HorizontalOptions = LayoutOptions.Start;
      grid.Children.Add (resetPasswordLabel, 0, 2, 7, 8);
      this.errorGrid = new Grid {
        IsVisible = false,
        Padding = new Thickness (0, 10, 0, 0),
        RowDefinitions = new RowDefinitionCollection {
          new RowDefinition {
            Height = GridLength.Auto
          },
          new RowDefinition {
            Height = GridLength.Auto
          }
        },
        ColumnDefinitions = new ColumnDefinitionCollection {
          new ColumnDefinition {
            Width = GridLength.Auto
          },
          new ColumnDefinition {
            Width = GridLength.Auto
          }
        }
      };
      Label errorTitle = LabelFactory.CreateNamedLabel (SettingsStore.Instance.Value09.ToUpper () + StringTable.GetString (28197), NamedSize.Small, SkinColors.Background1, SkinColors.Alert1, TextAlignment.Start, TextAlignment.Start);
      errorTitle.HorizontalOptions = LayoutOptions.Start;
      this.errorGrid.Children.Add (errorTitle, 0, 2, 0, 1);
      this.errorGrid.Children.Add (new ContentView {
        Padding = new Thickness (0, 7),
        VerticalOptions = LayoutOptions.Start,
        Content = new BoxView {
          Color = SkinColorPalette.GetSkinColor (SkinColors.Alert1),
          WidthRequest = 5,
          HeightRequest = 8
        }
      }, 0, 1);
      // Starts empty. ShowError fills it in, and its minimum height keeps the block from
      // collapsing when the message is short.
      this.errorLabel = LabelFactory.CreateNamedLabel (string.Empty, NamedSize.Medium, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.errorLabel.MinimumHeightRequest = 50;
      this.errorGrid.Children.Add (this.errorLabel, 1, 1);
      this.helpGrid = CreateHelpGrid ();
      this.helpGrid.IsVisible = false;
      grid.Children.Add (this.errorGrid, 0, 8);
      grid.Children.Add (this.helpGrid, 0, 2, 9, 10);
      this.loginButton = new AnimatedImageButton {
        OverlayImage = ImageEnum.ICN_CHEV_INITIAL,
        PressImage = ImageEnum.ICN_CHEV_ACTIVE,
        WidthRequest = 100,
        HeightRequest = 100,
        VerticalOptions = LayoutOptions.Start,
        HorizontalOptions = LayoutOptions.End,
        IsRotating = true,
        Tapped = this.SubmitLogin
      };
      grid.Children.Add (this.loginButton, 1, 2, 7, 9);
      // Runs after errorGrid, serverLabel, serverResetButton, bannerLabel, tempPasswordPanel and
      // helpGrid are all assigned, because ShowError touches each of them. It shows any error
      // already held by the view model when the page is built.
      this.ShowError (this.viewModel.ErrorText);
      base.Children.Add (new ScrollView {
        Content = grid
      }, new Rectangle (0, 0, 1, 1), AbsoluteLayoutFlags.All);
      // Pressing the keyboard's completion key in the codename field moves focus to the password
      // field.
      this.codenameEntry.Completed += this.OnCodenameCompleted;
    }
    
    /// <summary>
    /// Each handler runs when its named LoginViewModel property changes. The names come from
    /// expressions, so a property rename is checked at compile time.
    /// </summary>
    void BindViewModel () {
      this.binder.BindProperty (PropertyNames.NameOf<LoginViewModel> (vm => vm.IsAuthenticating), this.OnAuthenticatingChanged, true);
      this.binder.BindProperty (PropertyNames.NameOf<LoginViewModel> (vm => vm.LoginSuccess), this.OnLoginSuccessChanged, true);
      this.binder.BindProperty (PropertyNames.NameOf<LoginViewModel> (vm => vm.ShowLoginFailedErrors), this.OnLoginFailed, true);
      this.binder.BindProperty (PropertyNames.NameOf<LoginViewModel> (vm => vm.TriggerRecoveredLostCodename), this.OnCodenameRecovered, true);
    }
    
    /// <summary>
    /// Opens the settings page on the eleventh tap. Taps 1 to 10 raise the count from 0 to 10, and
    /// the next tap sees 10, opens settings and resets the count to 0.
    /// </summary>
    void OnVersionTapped () {
      if (this.versionTapCount == 10) {
        AppContext.Services.Navigation.SetContext (new SettingsPage ());
        this.versionTapCount = 0;
      } else
        this.versionTapCount++;
    }
    
    /// <summary>
    /// Clears the old error and the retry count, then copies both entries into the view model,
    /// turning null or empty text into "". The login itself is handed to
    /// SafeTaskRunner.FireAndForget with Error severity, so the tap handler returns without
    /// awaiting it.
    /// </summary>
    void SubmitLogin () {
      this.viewModel.ErrorText = null;
      this.codenameEntry.Unfocus ();
      this.passwordEntry.Unfocus ();
      this.viewModel.LoginRetryCount = 0;
      if (string.IsNullOrEmpty (this.codenameEntry.Text))
        this.viewModel.Codename = "";
      else
        this.viewModel.Codename = this.codenameEntry.Text;
      if (string.IsNullOrEmpty (this.passwordEntry.Text))
        this.viewModel.Password = "";
      else
        this.viewModel.Password = this.passwordEntry.Text;
      SafeTaskRunner.FireAndForget (this.SubmitLoginAsync, StringTable.GetString (28221), LogSeverityEnum.Error);
    }
    
    void OpenPasswordReset () {
      AppContext.Services.Navigation.NavigateTo (NavPages.PasswordReset, 0, null);
    }
    
    /// <summary>
    /// Clears any shown error before asking the view model for the lost codename.
    /// OnCodenameRecovered later puts the result into the entries.
    /// </summary>
    void RecoverCodename () {
      this.viewModel.ErrorText = null;
      this.viewModel.RequestLostCodename ();
    }
    
    /// <summary>
    /// Restores the normal state: the banner and temp-password panel are visible, and the error
    /// block, server controls and help links are hidden.
    /// </summary>
    internal void ShowLoginPanels () {
      this.errorGrid.IsVisible = false;
      this.serverLabel.IsVisible = false;
      this.serverResetButton.IsVisible = false;
      this.bannerLabel.IsVisible = true;
      this.tempPasswordPanel.IsVisible = true;
      this.helpGrid.IsVisible = false;
    }
    
    /// <summary>
    /// Null or empty messages are ignored and leave the current state unchanged. Any other message
    /// switches the status bar and help links into the error state.
    /// </summary>
    internal void ShowError (string message) {
      if (string.IsNullOrEmpty (message))
        return;
      this.errorLabel.Text = message;
      this.errorGrid.IsVisible = true;
      this.serverLabel.IsVisible = true;
      this.serverResetButton.IsVisible = true;
      this.bannerLabel.IsVisible = false;
      this.tempPasswordPanel.IsVisible = false;
      this.helpGrid.IsVisible = true;
    }
    
    /// <summary>
    /// The login button is disposed explicitly because it sits inside the scrolled grid and not in
    /// base.Children. Any exception during teardown is swallowed, breaking into the debugger only
    /// when one is attached.
    /// </summary>
    public void Dispose () {
      try {
        this.loginButton?.Dispose ();
        foreach (View view in base.Children) {
          if (view is IDisposable)
            ((IDisposable) view).Dispose ();
        }
        base.Children.Clear ();
      } catch (Exception) {
        if (Debugger.IsAttached)
          Debugger.Break ();
      }
    }
    
    /// <summary>
    /// The two half-star outer columns center the auto-width middle column. Row 0 holds a
    /// full-width label. Row 1 holds a link button on each side of a middle label. Row 2 holds a
    /// full-width button that asks the session service to renew its token.
    /// </summary>
    public static Grid CreateHelpGrid () {
      Grid grid = new Grid ();
      grid.RowDefinitions = new RowDefinitionCollection {
        new RowDefinition {
          Height = GridLength.Auto
        },
        new RowDefinition {
          Height = GridLength.Auto
        },
        new RowDefinition {
          Height = GridLength.Auto
        }
      };
      grid.ColumnDefinitions = new ColumnDefinitionCollection {
        new ColumnDefinition {
          Width = new GridLength (0.5, GridUnitType.Star)
        },
        new ColumnDefinition {
          Width = GridLength.Auto
        },
        new ColumnDefinition {
          Width = new GridLength (0.5, GridUnitType.Star)
        }
      };
      grid.Children.Add (new ThemedLabel {
        Text = SettingsStore.Instance.Setting38Text3,
        HorizontalTextAlignment = TextAlignment.Center
      }, 0, 3, 0, 1);
      // End alignment pushes this link's text toward the middle label, mirroring the start-aligned
      // link in column 2.
      grid.Children.Add (new ActionButton {
        BordersVisible = false,
        Content = new ThemedLabel {
          Text = SettingsStore.Instance.Setting39Text3,
          AutoWidth = true,
          NamedFontSize = NamedSize.Medium,
          ForegroundTheme = SkinColors.Primary1,
          HorizontalTextAlignment = TextAlignment.End
        },
        ClickCommand = new RelayCommand (StringTable.GetString (28208), _ => AppContext.Services.Navigation.NavigateToUrl (StringTable.GetString (28252)))
      }, 0, 1);
      grid.Children.Add (new ThemedLabel {
        Text = SettingsStore.Instance.Setting40Text3,
        Margin = new Thickness (10, 3)
      }, 1, 1);
      grid.Children.Add (new ActionButton {
        BordersVisible = false,
        Content = new ThemedLabel {
          Text = SettingsStore.Instance.Setting43Text3,
          AutoWidth = true,
          NamedFontSize = NamedSize.Medium,
          ForegroundTheme = SkinColors.Primary1
        },
        ClickCommand = new RelayCommand (StringTable.GetString (28232), _ => AppContext.Services.Navigation.NavigateToUrl (StringTable.GetString (28262)))
      }, 2, 1);
      grid.Children.Add (new ActionButton {
        BordersVisible = false,
        Content = new ThemedLabel {
          Text = SettingsStore.Instance.Setting71Text,
          AutoWidth = true,
          NamedFontSize = NamedSize.Medium,
          ForegroundTheme = SkinColors.Primary1,
          HorizontalTextAlignment = TextAlignment.Center
        },
        ClickCommand = new RelayCommand (StringTable.GetString (28236), _ => AppContext.Services.Session.RenewToken ())
      }, 0, 3, 2, 3);
      return grid;
    }
    
    /// <summary>
    /// Its height comes from the padded Small font size, matching the label text. A click resets
    /// the server target on whatever AppContext.GameState.Login holds at that moment.
    /// </summary>
    public static ActionButton CreateServerSwitchButton () {
      return new ActionButton {
        Content = new ThemedLabel {
          Text = SettingsStore.Instance.Setting46Text3,
          NamedFontSize = NamedSize.Small,
          ForegroundTheme = SkinColors.Primary1,
          Margin = new Thickness (10, 0),
          VerticalTextAlignment = TextAlignment.Center
        },
        HeightRequest = ThemedLabel.ResolvePaddedFontSize (NamedSize.Small),
        ClickCommand = new RelayCommand (StringTable.GetString (28226), _ => AppContext.GameState.Login.ResetServerTarget ())
      };
    }
    
    /// <summary>
    /// The label's text tracks CurrentServerTarget through a Xamarin.Forms binding on the shared
    /// login view model, not through PropertyBinder.
    /// </summary>
    public static ThemedLabel CreateServerLabel () {
      ThemedLabel label = new ThemedLabel {
        HorizontalTextAlignment = TextAlignment.Center,
        VerticalTextAlignment = TextAlignment.Center,
        BindingContext = AppContext.GameState.Login
      };
      label.SetBinding (Label.TextProperty, PropertyNames.NameOf<LoginViewModel> (vm => vm.CurrentServerTarget));
      return label;
    }
    
    void OnCodenameCompleted (object sender, EventArgs e) {
      this.passwordEntry.Focus ();
    }
    
    /// <summary>
    /// When authentication starts, this creates the full-size overlay on first use and adds it last
    /// so it draws above the form. It then resets the error state and shows the overlay. When
    /// authentication ends, a visible overlay is hidden and its error icon cleared.
    /// </summary>
    void OnAuthenticatingChanged () {
      if (this.viewModel.IsAuthenticating) {
        if (this.busyOverlay == null) {
          this.busyOverlay = new LoginPage ();
          base.Children.Add (this.busyOverlay, new Rectangle (0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }
        this.ShowLoginPanels ();
        this.busyOverlay.IsVisible = true;
      } else if (this.busyOverlay != null) {
        if (this.busyOverlay.IsVisible) {
          this.busyOverlay.IsVisible = false;
          this.busyOverlay.HideErrorIcon ();
        }
      }
    }
    
    /// <summary>
    /// Acts only when login succeeded and the overlay is still visible. In that case it hides the
    /// overlay and releases the reference. If the authenticating handler already hid it, the
    /// reference is kept.
    /// </summary>
    void OnLoginSuccessChanged () {
      if (this.viewModel.LoginSuccess) {
        if (this.busyOverlay != null && this.busyOverlay.IsVisible) {
          this.busyOverlay.IsVisible = false;
          this.busyOverlay.HideErrorIcon ();
          this.busyOverlay = null;
        }
      }
    }
    
    /// <summary>
    /// Stops the login button's rotation. The error state changes only if the view model holds
    /// non-empty error text.
    /// </summary>
    void OnLoginFailed () {
      this.loginButton.DisableRotation ();
      this.ShowError (this.viewModel.ErrorText);
    }
    
    /// <summary>
    /// Copies the codename and password held by the view model back into the two entries.
    /// </summary>
    void OnCodenameRecovered () {
      this.codenameEntry.Text = this.viewModel.Codename;
      this.passwordEntry.Text = this.viewModel.Password;
    }
    
    async Task SubmitLoginAsync () {
      await this.viewModel.LoginAsync (true);
    }
  }
}
