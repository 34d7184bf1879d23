/*
 * Builds a profile panel the first time it is shown: a back row on top, a player search page below
 * it, and a hidden overlay laid over both rows. Each ShowPanel call makes the panel visible and
 * registers HandleHelpSignal with navigation as the result callback for the profile help page.
 * Picking a non-null profile in the search page applies it to the game state and prepares the
 * overlay view. The back button and the help signal both go through HandleHelpSignal, which opens
 * a panel keyed by this object's hash code and hides the overlay and the panel.
 */
using System;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Zennorio.Client.Models.Svc;
using Xamarin.Forms;

namespace App;

internal class ProfilePanel : Grid
{
    private ZoneOverlay overlay;

    private bool overlayMode;

    private PlayerSearchPage searchPage;

    private bool initialized;

    internal ProfilePanel(bool overlayMode)
    {
        this.overlayMode = overlayMode;
    }

    internal void ShowPanel()
    {
        // The layout is built only once, and searchPage exists only after BuildLayout runs, so
        // Initialize must come after it.
        if (!this.initialized)
        {
            this.initialized = true;
            BuildLayout();
            searchPage.Initialize();
        }
        base.IsVisible = true;
        // This registration happens on every ShowPanel call, not just the first one.
        AppContext.Services.Navigation.NavigateWithResult(NavPages.Profile_SignalHelp, this, new Action<int>(HandleHelpSignal));
    }

    private void BuildLayout()
    {
        base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1);
        base.ColumnDefinitions = new ColumnDefinitionCollection
        {
            new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            }
        };
        base.RowDefinitions = new RowDefinitionCollection
        {
            new RowDefinition
            {
                Height = GridLength.Auto
            },
            new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Star)
            }
        };
        ImageLabelRow backRow = new ImageLabelRow
        {
            HeightRequest = 30.0,
            HorizontalOptions = LayoutOptions.Start,
            Image = ImageEnum.ICN_DOUBLE_ARROW,
            Text = SettingsStore.Instance.CacheEntry51Text.ToUpper(),
            ClickCommand = new RelayCommand(StringTable.GetString(31729), OnBackClicked, null, null)
        };
        base.Children.Add(backRow, 0, 0);
        searchPage = new PlayerSearchPage(OnProfileSelected, false)
        {
            Margin = new Thickness(10.0, 0.0)
        };
        base.Children.Add(searchPage, 0, 1);
        overlay = new ZoneOverlay(this.overlayMode)
        {
            IsVisible = false
        };
        // The overlay spans column 0 and rows 0 to 1, so when it is shown it covers both the back
        // row and the search page.
        base.Children.Add(overlay, 0, 1, 0, 2);
    }

    private void OnProfileSelected(PlayerProfile profile)
    {
        switch (profile)
        {
            // A null selection leaves the game state and the overlay unchanged.
            case null:
                break;
            default:
                AppContext.GameState.Profile.ApplyPlayerProfile(profile);
                overlay.InitializeView();
                break;
        }
    }

    private void OnBackClicked()
    {
        // The back button reuses the help-signal path with 0, and HandleHelpSignal ignores the
        // value.
        HandleHelpSignal(0);
    }

    internal void HandleHelpSignal(int signal)
    {
        AppContext.Services.Navigation.OpenPanel(GetHashCode());
        // The null check is needed because this can be called before BuildLayout has created the
        // overlay.
        if (overlay != null)
        {
            overlay.IsVisible = false;
        }
        base.IsVisible = false;
    }
}
