/*
 * Builds a popup overlay that shows the selected player's codename and a zone's name and id, and
 * lets the user confirm a support request for that zone. InitializeView builds the view once from
 * the shared game state, binds it to the player and map view models, and resets it to the
 * confirm/cancel panel each time it is shown. Confirming hides the buttons, hands a fade-in of an
 * info label to the property notifier and calls RequestSupport. A change of LastRequestSupportUtc
 * then colours and fills the result label and hands a fade-in of the result panel to the notifier.
 */
using System;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
  internal class ZoneOverlay : AbsoluteLayout
  {
    /// <summary>
    /// Taken from AppContext.GameState on the first InitializeView and read by the codename and
    /// support-result handlers.
    /// </summary>
    private PlayerViewModel profile;
    private PropertyBinder profileBinder;
    private MapViewModel mapViewModel;
    private PropertyBinder mapBinder;
    /// <summary>
    /// Chooses the zone for RequestSupport: true uses the new launch's target zone, false uses the
    /// map overlay's active zone.
    /// </summary>
    private bool useLaunchTarget;
    private Label codenameLabel;
    private Label zoneNameLabel;
    private Label zoneIdLabel;
    private Grid mainGrid;
    private Grid resultGrid;
    private Label resultLabel;
    private Label supportInfoLabel;
    /// <summary>
    /// Set on the first InitializeView so the layout is built and the bindings are registered only
    /// once, however often the overlay is reopened.
    /// </summary>
    private bool initialized;

    internal ZoneOverlay(bool useLaunchTarget) => this.useLaunchTarget = useLaunchTarget;

    /// <summary>
    /// Every call, including the first, resets the panels and makes the overlay visible again.
    /// State is read from AppContext here rather than in the constructor, so it must be ready by
    /// the first call.
    /// </summary>
    internal void InitializeView()
    {
      if (!this.initialized)
      {
        this.initialized = true;
        this.profile = AppContext.GameState.Profile;
        this.profileBinder = new PropertyBinder(this.profile);
        this.mapViewModel = AppContext.GameState.MapOverlay;
        this.mapBinder = new PropertyBinder(this.mapViewModel);
        // BuildLayout must run before BindProperties, because the binder's InvokeAll calls
        // handlers that write to the labels created here.
        this.BuildLayout();
        this.BindProperties();
      }
      this.ResetPanels();
      this.IsVisible = true;
    }

    /// <summary>
    /// Restores the state BuildLayout creates, since Close and DismissResult only hide the overlay.
    /// Opacity 0 makes the next result fade start from fully transparent.
    /// </summary>
    private void ResetPanels()
    {
      this.mainGrid.IsVisible = true;
      this.supportInfoLabel.IsVisible = false;
      this.resultGrid.IsVisible = false;
      this.resultGrid.Opacity = 0.0;
    }

    private void BuildLayout()
    {
      this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
      // A 3×3 grid whose outer rows and columns are 1 unit wide. The four BoxViews below fill
      // them, forming a border around the content cell in the middle.
      Grid frame = new Grid()
      {
        BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),
        RowSpacing = 15.0,
        ColumnSpacing = 15.0,
        RowDefinitions = {
          new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Absolute) },
          new RowDefinition() { Height = GridLength.Auto },
          new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Absolute) }
        },
        ColumnDefinitions = {
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Absolute) },
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Star) },
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Absolute) }
        }
      };
      // Centred at (0.5, 0.5) and 95% of the overlay's width, while its height comes from its
      // content.
      this.Children.Add(frame, new Rectangle(0.5, 0.5, 0.95, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
      // Add(view, left, right, top, bottom): this top line spans columns 0–2 of row 0, and the
      // next three lines make the bottom, left and right edges.
      frame.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);
      frame.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);
      frame.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 1, 0, 3);
      frame.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 2, 3, 0, 3);

      StackLayout content = new StackLayout();
      // Add(view, left, top) puts the content in column 1, row 1, inside the border lines.
      frame.Children.Add(content, 1, 1);
      CloseButtonView closeButton = new CloseButtonView()
      {
        ClickCommand = new RelayCommand(StringTable.GetString(5998), new Action(this.Close))
      };
      // Spans columns 1–2 and rows 0–1, so it overlaps the content cell's top-right area.
      frame.Children.Add(closeButton, 1, 3, 0, 2);

      content.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });
      content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue332.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
      content.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

      StackLayout codenameRow = new StackLayout() { Orientation = StackOrientation.Horizontal };
      // Each caption is upper-cased setting text followed by the same string-table entry. The
      // value label beside it starts empty and is filled by the bound handlers.
      Label codenameCaption = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry53Text.ToUpper() + StringTable.GetString(5969), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      codenameCaption.VerticalOptions = LayoutOptions.Center;
      codenameRow.Children.Add(codenameCaption);
      this.codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.codenameLabel.VerticalTextAlignment = TextAlignment.Center;
      // Long codenames are cut at the end rather than wrapping the row.
      this.codenameLabel.LineBreakMode = LineBreakMode.TailTruncation;
      codenameRow.Children.Add(this.codenameLabel);
      content.Children.Add(codenameRow);

      StackLayout zoneNameRow = new StackLayout() { Orientation = StackOrientation.Horizontal };
      zoneNameRow.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry68Text.ToUpper() + StringTable.GetString(5969), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
      this.zoneNameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      zoneNameRow.Children.Add(this.zoneNameLabel);
      content.Children.Add(zoneNameRow);

      StackLayout zoneIdRow = new StackLayout() { Orientation = StackOrientation.Horizontal };
      zoneIdRow.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry70Text.ToUpper() + StringTable.GetString(5969), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
      this.zoneIdLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      zoneIdRow.Children.Add(this.zoneIdLabel);
      content.Children.Add(zoneIdRow);
      content.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue342.ToUpper(), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));

      // Cancel sits in column 0 and confirm in column 2, each with a caption below. The star-sized
      // middle column pushes them to opposite edges.
      this.mainGrid = new Grid()
      {
        RowDefinitions = {
          new RowDefinition() { Height = GridLength.Auto },
          new RowDefinition() { Height = GridLength.Auto }
        },
        ColumnDefinitions = {
          new ColumnDefinition() { Width = GridLength.Auto },
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Star) },
          new ColumnDefinition() { Width = GridLength.Auto }
        }
      };
      ActionButton cancelButton = new ActionButton()
      {
        BordersVisible = false,
        OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
        Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CANCEL },
        WidthRequest = 50.0,
        HeightRequest = 50.0,
        ClickCommand = new RelayCommand(StringTable.GetString(5971), new Action(this.Close))
      };
      this.mainGrid.Children.Add(cancelButton, 0, 0);
      this.mainGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CancelText, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start), 0, 1);
      ActionButton confirmButton = new ActionButton()
      {
        BordersVisible = false,
        OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
        Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CONFIRM },
        WidthRequest = 50.0,
        HeightRequest = 50.0,
        ClickCommand = new RelayCommand(StringTable.GetString(5977), new Action(this.OnRequestSupportClicked))
      };
      this.mainGrid.Children.Add(confirmButton, 2, 0);
      this.mainGrid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfirmText, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start), 2, 1);
      content.Children.Add(this.mainGrid);

      this.supportInfoLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting62Text, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.supportInfoLabel.HorizontalTextAlignment = TextAlignment.Center;
      this.supportInfoLabel.IsVisible = false;
      content.Children.Add(this.supportInfoLabel);

      // Starts hidden and transparent. ShowResult makes it visible and fades it in after the
      // support result arrives.
      this.resultGrid = new Grid()
      {
        IsVisible = false,
        Opacity = 0.0,
        RowDefinitions = {
          new RowDefinition() { Height = GridLength.Auto },
          new RowDefinition() { Height = GridLength.Auto }
        },
        ColumnDefinitions = {
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Star) },
          new ColumnDefinition() { Width = GridLength.Auto }
        }
      };
      this.resultLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.resultLabel.HorizontalTextAlignment = TextAlignment.Center;
      // The result message spans both rows of column 0, beside the dismiss button and its caption
      // in column 1.
      this.resultGrid.Children.Add(this.resultLabel, 0, 1, 0, 2);
      ActionButton dismissButton = new ActionButton()
      {
        BordersVisible = false,
        OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
        Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CONFIRM },
        WidthRequest = 50.0,
        HeightRequest = 50.0,
        ClickCommand = new RelayCommand(StringTable.GetString(5995), new Action(this.DismissResult))
      };
      this.resultGrid.Children.Add(dismissButton, 1, 0);
      Label dismissCaption = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry03Text, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      dismissCaption.HorizontalTextAlignment = TextAlignment.Center;
      dismissCaption.HorizontalOptions = LayoutOptions.Center;
      this.resultGrid.Children.Add(dismissCaption, 1, 1);
      content.Children.Add(this.resultGrid);
    }

    private void BindProperties()
    {
      // The codename and zone labels are filled at once through InvokeAll. LastRequestSupportUtc
      // is bound only after this InvokeAll call, so the call is made before OnSupportRequested is
      // registered.
      this.profileBinder.BindProperty(PropertyNames.NameOf<PlayerViewModel>(p => p.SelectedPlayer), new Action(this.UpdateCodename), true);
      this.profileBinder.InvokeAll();
      this.profileBinder.BindProperty(PropertyNames.NameOf<PlayerViewModel>(p => p.LastRequestSupportUtc), new Action(this.OnSupportRequested), true);
      this.mapBinder.BindProperty(PropertyNames.NameOf<MapViewModel>(m => m.ActiveZone), new Action(this.UpdateZoneInfo), true);
      this.mapBinder.InvokeAll();
    }

    /// <summary>
    /// Hiding the confirm/cancel grid removes both buttons until ResetPanels runs on the next
    /// InitializeView. ShowSupportInfo goes to the notifier rather than being called here.
    /// </summary>
    private void OnRequestSupportClicked()
    {
      this.mainGrid.IsVisible = false;
      AppContext.Services.PropertyNotifier.Notify(new Action(this.ShowSupportInfo), StringTable.GetString(5990));
      // The zone id is read at click time from whichever source useLaunchTarget selects, not from
      // the zone shown in the labels.
      if (this.useLaunchTarget)
        this.profile.RequestSupport(AppContext.GameState.NewLaunch.TargetZone.ZoneId);
      else
        this.profile.RequestSupport(AppContext.GameState.MapOverlay.ActiveZone.ZoneId);
    }

    /// <summary>
    /// Opacity is set to 0 before IsVisible so the label does not appear at full opacity before the
    /// fade. The runner receives both the fade task and an action that sets opacity to 1 directly.
    /// </summary>
    private void ShowSupportInfo()
    {
      this.supportInfoLabel.Opacity = 0.0;
      this.supportInfoLabel.IsVisible = true;
      SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.FadeInSupportInfoAsync), new Action(this.ShowSupportInfoImmediately));
    }

    /// <summary>
    /// Follows the same pattern as ShowSupportInfo, applied to the result grid.
    /// </summary>
    private void ShowResult()
    {
      this.resultGrid.Opacity = 0.0;
      this.resultGrid.IsVisible = true;
      SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.FadeInResultAsync), new Action(this.ShowResultImmediately));
    }

    /// <summary>
    /// Close and DismissResult only hide the overlay. Panel visibility and opacity stay as they are
    /// until InitializeView calls ResetPanels.
    /// </summary>
    private void Close() => this.IsVisible = false;

    private void DismissResult() => this.IsVisible = false;

    /// <summary>
    /// With no selected player the label keeps its previous text, which is empty before any player
    /// is set.
    /// </summary>
    private void UpdateCodename()
    {
      if (this.profile.SelectedPlayer == null)
        return;
      this.codenameLabel.Text = this.profile.SelectedPlayer.Codename;
    }

    /// <summary>
    /// Runs when LastRequestSupportUtc changes. It replaces the info label with the result: Success
    /// colour when RequestSupportSuccess is true, otherwise Alert1, with RequestSupportMessage as
    /// the text.
    /// </summary>
    private void OnSupportRequested()
    {
      this.supportInfoLabel.IsVisible = false;
      if (this.profile.RequestSupportSuccess)
        this.resultLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Success);
      else
        this.resultLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
      this.resultLabel.Text = this.profile.RequestSupportMessage;
      AppContext.Services.PropertyNotifier.Notify(new Action(this.ShowResult), StringTable.GetString(6020));
    }

    /// <summary>
    /// Returns without change if the labels are not built yet or there is no active zone, so the
    /// last shown values stay. The id is shown as its ToString form.
    /// </summary>
    private void UpdateZoneInfo()
    {
      if (this.zoneIdLabel == null || this.mapViewModel.ActiveZone == null)
        return;
      this.zoneIdLabel.Text = this.mapViewModel.ActiveZone.ZoneId.ToString();
      this.zoneNameLabel.Text = this.mapViewModel.ActiveZone.ZoneName;
    }

    /// <summary>
    /// Fades from the opacity set in ShowSupportInfo (0) to 1 over 250 ms with cubic in-out easing.
    /// </summary>
    private async Task FadeInSupportInfoAsync()
    {
      await this.supportInfoLabel.FadeTo(1.0, 250U, Easing.CubicInOut);
    }

    private void ShowSupportInfoImmediately() => this.supportInfoLabel.Opacity = 1.0;

    /// <summary>
    /// Fades the result grid from 0 to 1 over 250 ms, using the same easing as the info label.
    /// </summary>
    private async Task FadeInResultAsync()
    {
      await this.resultGrid.FadeTo(1.0, 250U, Easing.CubicInOut);
    }

    private void ShowResultImmediately() => this.resultGrid.Opacity = 1.0;
  }
}
