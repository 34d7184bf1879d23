/*
 * Builds and runs a grid-based profile screen for one player. The player comes from
 * AppContext.GameState.Profile and messaging state comes from AppContext.GameState.CommCenter.
 * Open builds the layout and registers property bindings once, guarded by the initialized flag,
 * then shows the page and registers it with navigation, passing Hide as the callback. Two
 * PropertyBinder instances feed changes of the selected player, list timestamps, com events,
 * launch state and messaging status into handlers. Those handlers rewrite labels, images, action
 * visibility and a fading notification strip. A three-page carousel holds actions, achievements
 * and ranks; the achievements and ranks lists load on selection only when their collections are
 * empty.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Zennorio.Client.Enums;
    using Zennorio.Client.Events;
    using Xamarin.Forms;

    ///<summary>Represents the profile view.</summary>
    internal class PlayerProfilePage : Grid
    {
        #region Fields
        /// <summary>
        /// Profile view model read from AppContext.GameState.Profile on the first Open. It is also
        /// the page's BindingContext, the ItemsSource owner for both lists, and the source of every
        /// SelectedPlayer field shown or passed on.
        /// </summary>
        private PlayerViewModel PlayerScreenViewModel;

        /// <summary>
        /// Delivers PlayerScreenViewModel property changes to the handlers registered in
        /// BindProperties. Open creates it before BindProperties runs, so it is never null there.
        /// </summary>
        private PropertyBinder playerBinder;

        /// <summary>
        /// CommCenter view model. ToggleMessagingBlock writes ToPlayerId into it before asking it
        /// to check, block or unblock, and its MessagingEnabled flag picks the block label text.
        /// </summary>
        private MessagingViewModel messaging;

        /// <summary>
        /// Delivers MessagingViewModel property changes to OnMessagingStatusUpdated and
        /// OnBlockMessagingResponse.
        /// </summary>
        private PropertyBinder messagingBinder;

        /// <summary>
        /// Holds badge, name, faction, rank, level, activity and infection rows. Its Opacity drops
        /// to 0 whenever no ready player can be shown, and ShowSelectedPlayer fades it back to 1.
        /// </summary>
        private Grid detailsGrid;

        /// <summary>
        /// Sized 100 to match the 20 + 80 pixel columns it spans in detailsGrid; its image and gold
        /// flags are set per player in ShowSelectedPlayer.
        /// </summary>
        private StatusBadge statusBadge;

        /// <summary>
        /// Visible only while the selected player's ThisWeekIsGoldStatus is true.
        /// </summary>
        private CachedImageView goldStarImage;

        private Label codenameLabel;

        /// <summary>
        /// Visible only while the selected player's AtlantisIsGoldStatus is true.
        /// </summary>
        private CachedImageView atlantisImage;

        private Label rankLabel;

        private Label levelLabel;

        /// <summary>
        /// ImageKind is set in ShowSelectedPlayer only for swarm, legion or faceless players; for
        /// any other player it keeps the image it already held.
        /// </summary>
        private CachedImageView factionImage;

        private Label factionLabel;

        private Label activityStatusLabel;

        /// <summary>
        /// Hidden at construction; shown with the infected icon only for infected players, and
        /// reset to ImageEnum.None otherwise.
        /// </summary>
        private CachedImageView infectedImage;

        private Label infectedLabel;

        /// <summary>
        /// The four detailsGrid edge lines, kept together so ShowSelectedPlayer can recolour all of
        /// them to the faction colour in one pass.
        /// </summary>
        private List<BoxView> borderBoxes;

        /// <summary>
        /// Replaces actionsStack as the scroll view content while the selected player is the
        /// viewer, so no action buttons appear on one's own profile.
        /// </summary>
        private Label selfProfileLabel;

        /// <summary>
        /// Starts with Opacity 0 and IsVisible false; the show and hide helpers change both
        /// together so a hidden strip takes no layout space.
        /// </summary>
        private ContentView notificationView;

        private Label notificationLabel;

        /// <summary>
        /// Tapping runs ToggleMessagingBlock, which first checks, then blocks or unblocks,
        /// depending on messagingStatusKnown and MessagingEnabled.
        /// </summary>
        private ActionButton blockMessagingButton;

        private ActionButton messageButton;

        private ActionButton signalButton;

        /// <summary>
        /// Kept as a field because its text is rewritten by UpdateBlockMessagingText and reset by
        /// OnSelectedPlayerChanged.
        /// </summary>
        private ThemedLabel blockMessagingLabel;

        private ActionButton webSyncButton;

        private ActionButton weaponPanelButton;

        /// <summary>
        /// Shown, together with launchButton, memorialInfoLabel and memorialButton, only for a
        /// deceased player.
        /// </summary>
        private ThemedLabel deceasedLabel;

        /// <summary>
        /// Its IsActive follows the inverse of the view model's IsLaunching flag through
        /// UpdateLaunchState.
        /// </summary>
        private ActionButton launchButton;

        private ActionButton memorialButton;

        private ThemedLabel memorialInfoLabel;

        /// <summary>
        /// Page indices are fixed by construction order: 0 actions, 1 achievements, 2 ranks;
        /// OnPageSelected and the list update handlers depend on them.
        /// </summary>
        private PageCarousel carousel;

        /// <summary>
        /// Hidden until its tab is selected and the collection holds items; ShowSelectedPlayer
        /// hides it again for each player.
        /// </summary>
        private ListView achievementsList;

        private ListView ranksList;

        private ScrollView actionsScrollView;

        private StackLayout actionsStack;

        /// <summary>
        /// Shares row 3 with the carousel; its visibility follows LoadingRanksOrAchievements,
        /// except that selecting tab 0 hides it directly.
        /// </summary>
        private SpinnerView loadingSpinner;

        /// <summary>
        /// When true, InitializeLayout adds two vertical bars in the narrow columns 2 and 4 of the
        /// page grid.
        /// </summary>
        private bool canBack;

        /// <summary>
        /// Guards the one-time layout and binding setup, so repeated Open calls do not add
        /// duplicate children or duplicate bindings.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// False after each change of selected player and true once a messaging status update
        /// arrives; decides whether a block tap only checks status or acts.
        /// </summary>
        private bool messagingStatusKnown;

        /// <summary>
        /// Run at the end of Hide; Open overwrites it every time, so an Open without an argument
        /// clears a callback given by an earlier Open.
        /// </summary>
        private Action afterHide;

        /// <summary>
        /// Overlay built last in InitializeLayout so it draws above the rest; Hide turns it off
        /// along with the page.
        /// </summary>
        private ProfilePage profilePage;
        #endregion

        #region Constructor
        ///<summary>Constructs the page.</summary>
        internal PlayerProfilePage(bool canBack = false) { this.canBack = canBack; }
        #endregion

        #region Methods
        #region Public
        ///<summary>Opens the page, building it on first use.</summary>
        internal void Open(Action afterHide = null)
        {
            // Stored before the initialization check so the callback is refreshed on every Open,
            // not only the first.
            this.afterHide = afterHide;

            // Everything inside runs once per instance; later Opens skip straight to showing the
            // page and registering with navigation.
            if (!this.initialized)
            {
                this.initialized = true;

                // Read only here, so the page stays tied to the profile view model present at the
                // first Open.
                this.PlayerScreenViewModel =
                    AppContext.GameState.Profile;

                this.playerBinder =
                    new PropertyBinder
                    (
                        this.PlayerScreenViewModel
                    );

                // Child views inherit this BindingContext, so any bindings they declare resolve
                // against the profile view model.
                this.BindingContext = this.PlayerScreenViewModel;

                this.messaging =
                    AppContext.GameState.CommCenter;

                this.messagingBinder =
                    new PropertyBinder
                    (
                        this.messaging
                    );

                // The layout must exist before the bindings are made, because most bindings are
                // registered with a final argument of true and their handlers touch the labels,
                // lists and carousel built here.
                this.InitializeLayout();

                // BindProperties must come after InitializeLayout, and the player check below
                // still runs after it to set the details state from the current view model.
                this.BindProperties();

                // A player is shown at once only when one is selected and no refresh is running;
                // otherwise detailsGrid stays transparent until OnSelectedPlayerChanged finds a
                // ready player.
                if
                (
                    this.PlayerScreenViewModel.SelectedPlayer
                    is not null

                    &&

                    this.PlayerScreenViewModel.RefreshingPlayer
                    == false
                )
                {
                    this.ShowSelectedPlayer();
                }

                else
                {
                    // Transparent details leave the loading label in the same row visible
                    // underneath.
                    this.detailsGrid.Opacity = 0;
                }
            }

            // Set on every Open because Hide clears it.
            this.IsVisible = true;

            // Hide takes an int, matching the callback shape this navigation call expects; the
            // page passes itself as the view to show.
            AppContext.Services.Navigation.NavigateWithResult
            (
                NavPages.Profile,
                this,
                this.Hide
            );
        }

        ///<summary>Hides the page.</summary>
        internal void Hide(int index)
        {
            // profilePage is created in InitializeLayout, so it is null only if Hide runs before
            // the first Open.
            if (this.profilePage is not null)
            {
                this.profilePage.IsVisible = false;
            }

            // Hiding the page also hides every child, including carousel, notification and
            // overlay.
            this.IsVisible = false;

            // Runs after both views are hidden, so the callback sees the page already gone.
            this.afterHide?.Invoke();
        }
        #endregion

        #region Private
        #region Constructors
        ///<summary>Constructs the layout.</summary>
        private void InitializeLayout()
        {
            //Construct the overall grid.
            this.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

            // Only a 5-pixel left inset; top, right and bottom stay at 0.
            this.Padding =
            new Thickness(5, 0, 0, 0);

            // Column spacing 0 keeps the 1-pixel and 3-pixel columns exactly that wide.
            this.ColumnSpacing = 0;

            this.RowSpacing = 5;

            // Five columns: the star content column, then 5, 1, 3 and 1 pixels; with canBack, the
            // 1-pixel columns 2 and 4 hold the vertical bars added below.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(5, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(3, GridUnitType.Absolute) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
            };

            // Rows are header, details, notification and the star row for carousel and spinner;
            // only the last grows with the page height.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            };

            //Swallow taps on the page itself.
            this.GestureRecognizers.Add
                (
                    new TapGestureRecognizer
                    {
                        Command = new RelayCommand
                        (
                            StringTable.GetString(27809),
                            this.IgnoreTap,
                            null,
                            null
                        ),
                    }
                );

            //Add the foreground box views.
            if (this.canBack)
            {
                // Children.Add(view, left, right, top, bottom) uses exclusive ends, so this bar
                // covers column 2 only and all four rows.
                this.Children.Add
                    (
                        new BoxView
                        {
                            Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                        },
                        2,
                        3,
                        0,
                        this.RowDefinitions.Count
                    );

                // Same as above for column 4, giving two 1-pixel bars separated by the 3-pixel
                // column 3.
                this.Children.Add
                    (
                        new BoxView
                        {
                            Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                        },
                        4,
                        5,
                        0,
                        this.RowDefinitions.Count
                    );
            }

            //Construct the header grid.
            Grid headerGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 0),
            };

            // One 25-pixel row with a 25-pixel icon column, so the profile icon is square.
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });

            // First header column holds the profile icon.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) });

            // Star column gives the header text the remaining width.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            //Add the profile image.
            CachedImageView headerImage = ImageFactory.CreateImage(ImageEnum.ICN_PROFILE, false);

            // Icon goes in column 0, row 0 of the header grid.
            headerGrid.Children.Add(headerImage, 0, 0);

            //Add the header.
            Label headerLabel = LabelFactory.CreateNamedLabel
            (
                SettingsStore.Instance.ConfigValue60.ToUpper(),
                NamedSize.Large,
                SkinColors.Primary1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Centres the header text within the 25-pixel row.
            headerLabel.VerticalOptions = LayoutOptions.Center;

            headerGrid.Children.Add(headerLabel, 1, 0);

            // Header sits in column 0, row 0 of the page grid.
            this.Children.Add(headerGrid, 0, 0);

            //Display a loading indicator.
            Label loadingLabel = LabelFactory.CreateNamedLabel
            (
                SettingsStore.Instance.SettingValue62.ToUpper(),
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Text is centred both ways inside row 1, which it shares with detailsGrid.
            loadingLabel.HorizontalTextAlignment = TextAlignment.Center;

            loadingLabel.VerticalTextAlignment = TextAlignment.Center;

            // Added before detailsGrid, so detailsGrid draws over it; while detailsGrid has
            // Opacity 0, this label is what the user sees.
            this.Children.Add(loadingLabel, 0, 1);

            //Construct the row height.
            double rowHeight = LabelFactory.GetNamedSize(NamedSize.Small) + 8;

            //Makes the details grid.
            this.detailsGrid = new Grid
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3),

                RowSpacing = 0,
            };

            // Six columns: 1-pixel left border, 20 and 80 pixels under the badge, Auto for icons,
            // star for text, 1-pixel right border.
            this.detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });
            this.detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Absolute) });
            this.detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Absolute) });
            this.detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            this.detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) });

            // Nine rows: 1-pixel top border, a name row sized from the Large font plus 8, four
            // rows of rowHeight (Small font plus 8), two Auto rows and a 1-pixel bottom border.
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large) + 8) });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight) });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight) });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight) });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowHeight) });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            //Construct the status badge.
            this.statusBadge = new StatusBadge(100)
            {
                Margin = new Thickness(0, 8),

                VerticalOptions = LayoutOptions.Start,
            };

            // Spans columns 1 to 2 (20 + 80 = 100 pixels, the badge size) and rows 1 to 6, so
            // badge and name rows sit side by side.
            this.detailsGrid.Children.Add(this.statusBadge, 1, 3, 1, 7);

            //Construct the name grid.
            Grid nameGrid = new Grid
            {
                Margin = new Thickness(0, 4),

                ColumnSpacing = 0,
            };

            // Row height uses the same Large font plus 8 as the details name row it sits in.
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large) + 8) });

            // Two Auto columns collapse to zero width when the atlantis icon or gold star is
            // hidden, pulling the codename left.
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            //Add the atlantis icon.
            this.atlantisImage = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_ATLANTISSCOPE,
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 5, 0),
            };

            // Atlantis icon in column 0 of the name grid.
            nameGrid.Children.Add(this.atlantisImage, 0, 0);

            //Add the gold star.
            this.goldStarImage = new CachedImageView(false)
            {
                ImageKind = ImageEnum.ICN_GOLDSTAR,
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 5, 0),
            };

            // Gold star in column 1, after the atlantis icon.
            nameGrid.Children.Add(this.goldStarImage, 1, 0);

            //Add the codename.
            this.codenameLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Large,
                SkinColors.Primary1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Long codenames are cut at the end rather than wrapped, so the fixed name row height
            // holds.
            this.codenameLabel.LineBreakMode = LineBreakMode.TailTruncation;

            // Codename takes the star column and so gets the remaining width.
            nameGrid.Children.Add(this.codenameLabel, 2, 0);

            // Name grid spans columns 3 to 4 on row 1, right of the badge.
            this.detailsGrid.Children.Add(nameGrid, 3, 5, 1, 2);

            //Add the faction row.
            this.factionImage = new CachedImageView(false)
            {
                WidthRequest = 10,
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.Center,
            };

            // Faction icon in the Auto column 3 of row 2; its text sits in column 4.
            this.detailsGrid.Children.Add(this.factionImage, 3, 2);

            this.factionLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Centred vertically within its rowHeight row.
            this.factionLabel.VerticalOptions = LayoutOptions.Center;

            this.detailsGrid.Children.Add(this.factionLabel, 4, 2);

            //Add the rank row.
            CachedImageView rankImage = ImageFactory.CreateImage(ImageEnum.ICN_RANK, false);

            // The rank, level and faction icons are all 10 by 10, keeping column 3 narrow.
            rankImage.WidthRequest = 10;

            rankImage.HeightRequest = 10;

            rankImage.VerticalOptions = LayoutOptions.Center;

            // Rank row is row 3.
            this.detailsGrid.Children.Add(rankImage, 3, 3);

            this.rankLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Centres the rank text vertically within its rowHeight row.
            this.rankLabel.VerticalTextAlignment = TextAlignment.Center;

            this.detailsGrid.Children.Add(this.rankLabel, 4, 3);

            //Add the level row.
            CachedImageView levelImage = ImageFactory.CreateImage(ImageEnum.ICN_LV_SM, false);

            // Level icon uses the same 10 by 10 size as the other row icons.
            levelImage.WidthRequest = 10;

            levelImage.HeightRequest = 10;

            levelImage.VerticalOptions = LayoutOptions.Center;

            // Level row is row 4.
            this.detailsGrid.Children.Add(levelImage, 3, 4);

            this.levelLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Centres the level text vertically within its rowHeight row.
            this.levelLabel.VerticalTextAlignment = TextAlignment.Center;

            // Level text goes in column 4, beside its icon.
            this.detailsGrid.Children.Add(this.levelLabel, 4, 4);

            //Add the activity status.
            this.activityStatusLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Spans columns 3 to 4 on row 5, with no icon, so the status text starts at the icon
            // column.
            this.detailsGrid.Children.Add(this.activityStatusLabel, 3, 5, 5, 6);

            //Add the infection status.
            this.infectedImage = new CachedImageView(false)
            {
                HeightRequest = 20,
                IsVisible = false,
            };

            // Column 1, row 7: below the badge, whose span ends at row 6.
            this.detailsGrid.Children.Add(this.infectedImage, 1, 7);

            this.infectedLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Centred both ways so the text lines up with the 20-pixel infection icon beside it.
            this.infectedLabel.VerticalOptions = LayoutOptions.Center;

            this.infectedLabel.VerticalTextAlignment = TextAlignment.Center;

            // Hidden at construction, like the infection image, until an infected player is shown.
            this.infectedLabel.IsVisible = false;

            // Label takes column 2, to the right of the icon.
            this.detailsGrid.Children.Add(this.infectedLabel, 2, 7);

            //Prepare the boundaries.
            BoxView leftBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };

            BoxView rightBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };

            BoxView topBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };

            BoxView bottomBorder = new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) };

            // Holds the four border views so ShowSelectedPlayer can recolour them all at once.
            this.borderBoxes = new List<BoxView>();

            this.borderBoxes.Add(leftBorder);

            this.borderBoxes.Add(rightBorder);

            this.borderBoxes.Add(topBorder);

            this.borderBoxes.Add(bottomBorder);

            // Left border: column 0 across all nine rows.
            this.detailsGrid.Children.Add
                (
                    leftBorder,
                    0,
                    1,
                    0,
                    this.detailsGrid.RowDefinitions.Count
                );

            // Right border: ColumnDefinitions.Count - 1 is 5, the last 1-pixel column, spanning
            // all rows.
            this.detailsGrid.Children.Add
                (
                    rightBorder,
                    this.detailsGrid.ColumnDefinitions.Count - 1,
                    this.detailsGrid.ColumnDefinitions.Count,
                    0,
                    this.detailsGrid.RowDefinitions.Count
                );

            // Top border: row 0 across all six columns.
            this.detailsGrid.Children.Add
                (
                    topBorder,
                    0,
                    this.detailsGrid.ColumnDefinitions.Count,
                    0,
                    1
                );

            // Bottom border: RowDefinitions.Count - 1 is 8, the last 1-pixel row.
            this.detailsGrid.Children.Add
                (
                    bottomBorder,
                    0,
                    this.detailsGrid.ColumnDefinitions.Count,
                    this.detailsGrid.RowDefinitions.Count - 1,
                    this.detailsGrid.RowDefinitions.Count
                );

            // Same cell as the loading label, row 1, so the details cover it once faded in.
            this.Children.Add(this.detailsGrid, 0, 1);

            //Prepare the notification.
            this.notificationLabel = LabelFactory.CreateNamedLabel
            (
                string.Empty,
                NamedSize.Small,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Label is wrapped in a ContentView so padding and background colour apply to the
            // whole strip.
            this.notificationView =
                new ContentView
                {
                    Margin = new Thickness(0, 5),

                    Padding = new Thickness(5),

                    Content = this.notificationLabel,

                    //Start invisibly.
                    Opacity = 0,

                    //Start hidden.
                    IsVisible = false,
                };

            // Notification row 2 is Auto height, so it takes no space while the view is hidden.
            this.Children.Add(this.notificationView, 0, 2);

            //Create the achievements list.
            this.achievementsList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 102,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                ItemTemplate = new DataTemplate(typeof(AchievementCell2)),
                ItemsSource = this.PlayerScreenViewModel.Achievements,
            };

            // Clears the selection right after it happens so rows never stay highlighted. Setting
            // SelectedItem to null raises ItemSelected again with null, which the early return
            // ignores.
            this.achievementsList.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem is null)
                {
                    return;
                }

                ((ListView)sender).SelectedItem = null;
            };

            //Create the ranks list.
            this.ranksList = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = 80,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1),
                ItemTemplate = new DataTemplate(typeof(PlayerRankCell2)),
                ItemsSource = this.PlayerScreenViewModel.PlayerRanks,
            };

            // Same selection reset as the achievements list, for the ranks list.
            this.ranksList.ItemSelected += (sender, e) =>
            {
                if (e.SelectedItem is null)
                {
                    return;
                }

                ((ListView)sender).SelectedItem = null;
            };

            //Create the label shown when viewing one's own profile.
            this.selfProfileLabel = LabelFactory.CreateNamedLabel
            (
                SettingsStore.Instance.Setting77Value,
                NamedSize.Default,
                SkinColors.Foreground1,
                SkinColors.Transparent,
                TextAlignment.Start,
                TextAlignment.Start
            );

            // Centred both as a view and as text, so it sits in the middle of the scroll area.
            this.selfProfileLabel.HorizontalOptions = LayoutOptions.Center;

            this.selfProfileLabel.HorizontalTextAlignment = TextAlignment.Center;

            //Create the action stack.
            this.actionsStack = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 25),
            };

            //Create the message button.
            this.messageButton =
                this.CreateActionButton
                (
                    ImageEnum.ICN_COM_MESSAGE_SM,

                    new ThemedLabel
                    {
                        Text = SettingsStore.Instance.SettingText078.ToUpper(),

                        NamedFontSize = NamedSize.Medium,

                        VerticalTextAlignment = TextAlignment.Center,
                    },

                    new RelayCommand(StringTable.GetString(27831), this.OpenMessage, null, null)
                );

            // Order of additions is the order shown top to bottom in the actions tab.
            this.actionsStack.Children.Add(this.messageButton);

            //Create the signal button.
            this.signalButton =
                this.CreateActionButton
                (
                    ImageEnum.ICN_SIGNAL,

                    new ThemedLabel
                    {
                        Text = SettingsStore.Instance.ConfigValue62.ToUpper(),

                        NamedFontSize = NamedSize.Medium,

                        VerticalTextAlignment = TextAlignment.Center,
                    },

                    new RelayCommand(StringTable.GetString(27853), this.OpenProfilePage, null, null)
                );

            // The signal button's command runs OpenProfilePage.
            this.actionsStack.Children.Add(this.signalButton);

            //Create the block messaging button.
            this.blockMessagingLabel = new ThemedLabel
            {
                Text =
                    SettingsStore.Instance.ConfigValue352.ToUpper()
                    + StringTable.GetString(27866)
                    + SettingsStore.Instance.ConfigValue65.ToUpper(),

                NamedFontSize = NamedSize.Medium,

                VerticalTextAlignment = TextAlignment.Center,
            };

            // Uses the BTN_CANCEL icon; the label passed in is the field that later handlers
            // rewrite.
            this.blockMessagingButton =
                this.CreateActionButton
                (
                    ImageEnum.BTN_CANCEL,

                    this.blockMessagingLabel,

                    new RelayCommand(StringTable.GetString(27868), this.ToggleMessagingBlock, null, null)
                );

            // Added third, after message and signal.
            this.actionsStack.Children.Add(this.blockMessagingButton);

            //Create the web sync button.
            this.webSyncButton =
                this.CreateActionButton
                (
                    ImageEnum.ICN_LOCK,

                    new ThemedLabel
                    {
                        Text = SettingsStore.Instance.CacheEntry50Text.ToUpper(),

                        NamedFontSize = NamedSize.Medium,

                        VerticalTextAlignment = TextAlignment.Center,
                    },

                    new RelayCommand(StringTable.GetString(27883), this.OpenWebSync, null, null)
                );

            // Web sync button opens NavPages.WebSyncLoc for the selected codename.
            this.actionsStack.Children.Add(this.webSyncButton);

            //Create the weapon panel button.
            this.weaponPanelButton =
                this.CreateActionButton
                (
                    ImageEnum.ICN_LOCK,

                    new ThemedLabel
                    {
                        Text = SettingsStore.Instance.Setting49Value3.ToUpper(),

                        NamedFontSize = NamedSize.Medium,

                        VerticalTextAlignment = TextAlignment.Center,
                    },

                    new RelayCommand(StringTable.GetString(27861), this.OpenWeaponPanel, null, null)
                );

            // Weapon panel button hands a WeaponPanel for the selected player to navigation.
            this.actionsStack.Children.Add(this.weaponPanelButton);

            //Create the deceased info card.
            this.deceasedLabel =
                new ThemedLabel
                {
                    Text = SettingsStore.Instance.SettingText724,

                    NamedFontSize = NamedSize.Medium,

                    ForegroundTheme = SkinColors.Primary1,

                    VerticalTextAlignment = TextAlignment.Center,

                    HorizontalTextAlignment = TextAlignment.Center,

                    //Hide away until an update informs us otherwise.
                    IsVisible = false,
                };

            // Deceased notice added after the regular actions; only one group is visible at a
            // time.
            this.actionsStack.Children.Add(this.deceasedLabel);

            //Create the launch button.
            this.launchButton =
                new ActionButton
                {
                    //Hide away until an update informs us otherwise.
                    IsVisible = false,

                    BordersVisible = true,

                    Content = SettingsStore.Instance.SettingText744,

                    ClickCommand = new RelayCommand(StringTable.GetString(27845), this.LaunchPlayer, null, null),
                };

            // Bordered, unlike the grid-based buttons from CreateActionButton.
            this.actionsStack.Children.Add(this.launchButton);

            //Create the memorial info card.
            this.memorialInfoLabel =
                new ThemedLabel
                {
                    Text = SettingsStore.Instance.SettingText734,

                    NamedFontSize = NamedSize.Default,

                    //Hide away until an update informs us otherwise.
                    IsVisible = false,

                    LineBreakMode = LineBreakMode.WordWrap,
                };

            // Word-wrapped so longer info text flows over several lines in the stack.
            this.actionsStack.Children.Add(this.memorialInfoLabel);

            //Create the memorial button.
            this.memorialButton =
                new ActionButton
                {
                    //Hide away until an update informs us otherwise.
                    IsVisible = false,

                    BordersVisible = true,

                    Content = SettingsStore.Instance.SettingText764,

                    ClickCommand = new RelayCommand(StringTable.GetString(27838), this.OpenMemorial, null, null),
                };

            // Memorial button closes the stack, after its info card.
            this.actionsStack.Children.Add(this.memorialButton);

            //Create the scroll view.
            this.actionsScrollView = new ScrollView
            {
                Content = this.actionsStack,
            };

            //Create the carousel pages.
            ImageView achievementsPage = new ImageView(SettingsStore.Instance.SettingValue67.ToUpper(), this.achievementsList);

            // Ranks page wraps ranksList with its title.
            ImageView ranksPage = new ImageView(SettingsStore.Instance.SettingText039.ToUpper(), this.ranksList);

            // Actions page wraps the scroll view, whose content ShowSelectedPlayer swaps.
            ImageView actionsPage = new ImageView(SettingsStore.Instance.Setting65Value3.ToUpper(), this.actionsScrollView);

            // List order sets the indices used elsewhere: 0 actions, 1 achievements, 2 ranks. The
            // second argument, 25, is passed through as-is.
            this.carousel = new PageCarousel
            (
                new List<ImageView> { actionsPage, achievementsPage, ranksPage },
                25
            );

            // Page changes go to OnPageSelected, which loads or reveals lists.
            this.carousel.SelectionChanged += this.OnPageSelected;

            // Carousel fills the star row 3.
            this.Children.Add(this.carousel, 0, 3);

            //Create the loading spinner.
            this.loadingSpinner = new SpinnerView
            {
                IsVisible = false,
            };

            // Added after the carousel in the same cell, so it draws on top of it.
            this.Children.Add(this.loadingSpinner, 0, 3);

            //Create the close button.
            CloseButtonView closeButton = new CloseButtonView
            {
                ClickCommand = new RelayCommand(StringTable.GetString(27814), this.Close, null, null),
            };

            // Spans every column and row of the page grid.
            this.Children.Add
                (
                    closeButton,
                    0,
                    this.ColumnDefinitions.Count,
                    0,
                    this.RowDefinitions.Count
                );

            //Create the profile page.
            this.profilePage = new ProfilePage(false)
            {
                IsVisible = false,
            };

            // Spans column 0 and all rows, covering header, details and carousel while visible;
            // being added last, it draws above everything else.
            this.Children.Add
                (
                    this.profilePage,
                    0,
                    1,
                    0,
                    this.RowDefinitions.Count
                );
        }
        #endregion

        #region Query
        ///<summary>Preconstructs an action button.</summary>
        ///<param name="image">Holds the default image.</param>
        ///<param name="description">Holds the default view.</param>
        ///<param name="command">Holds the command action.</param>
        ///<returns>Returns the newly preconstructed button.</returns>
        private ActionButton CreateActionButton
        (
            ImageEnum image,
            ThemedLabel description,
            RelayCommand command
        )
        {
            //Constructs the grid.
            Grid grid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),

                //Assign no spacing.
                ColumnSpacing = 0,

                RowSpacing = 0,
            };

            // Three rows: 1-pixel top line, 38-pixel content, 1-pixel bottom line; with 5 pixels
            // padding above and below, each button is 50 pixels tall.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38, GridUnitType.Absolute) });

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            //Add the column for icon size.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) });

            // Middle star column gives the description whatever width the 50-pixel icon and
            // 30-pixel chevron columns leave.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            //Add column for chevron size.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) });

            //Add the top line.
            grid.Children.Add
                (
                    new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) },
                    0,
                    3,
                    0,
                    1
                );

            //Add the bottom line.
            grid.Children.Add
                (
                    new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) },
                    0,
                    3,
                    2,
                    3
                );

            //Adds the image to the start of the line.
            CachedImageView icon = new CachedImageView(false)
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ImageKind = image,
            };

            // Icon in column 0, row 1, centred in its 50-pixel cell.
            grid.Children.Add(icon, 0, 1);

            //Add the button description.
            grid.Children.Add(description, 1, 1);

            //Create the chevron.
            CachedImageView chevron = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);

            // Chevron width 5 keeps it narrow inside the 30-pixel column.
            chevron.WidthRequest = 5;

            chevron.VerticalOptions = LayoutOptions.Center;

            // Chevron goes in the last column, row 1.
            grid.Children.Add(chevron, 2, 1);

            // Borders are off because the grid already draws its own top and bottom lines, unlike
            // the bordered launch and memorial buttons.
            return new ActionButton
            {
                Content = grid,

                BordersVisible = false,

                ClickCommand = command,
            };
        }
        #endregion

        #region Bindings
        ///<summary>Binds the view model properties.</summary>
        private void BindProperties()
        {
            // Most bindings pass true as their final argument; those handlers must cope with
            // whatever state the view model holds when they are first called.
            this.playerBinder.BindProperty
            (
                PropertyNames.NameOf<PlayerViewModel>(x => x.LoadingRanksOrAchievements),
                this.UpdateLoadingSpinner,
                true
            );

            // Achievements timestamp changes reveal the list when its tab is selected.
            this.playerBinder.BindProperty
            (
                PropertyNames.NameOf<PlayerViewModel>(x => x.AchievementsLastUpdatedUtc),
                this.OnAchievementsUpdated,
                true
            );

            // Ranks timestamp changes reveal the list when its tab is selected.
            this.playerBinder.BindProperty
            (
                PropertyNames.NameOf<PlayerViewModel>(x => x.RanksLastUpdatedUtc),
                this.OnRanksUpdated,
                true
            );

            // A new com event timestamp shows the com event text in the notification strip.
            this.playerBinder.BindProperty
            (
                PropertyNames.NameOf<PlayerViewModel>(x => x.LastComEventUtc),
                this.OnComEvent,
                true
            );

            // Player changes reset the tab, messaging state and details display.
            this.playerBinder.BindProperty
            (
                PropertyNames.NameOf<PlayerViewModel>(x => x.SelectedPlayer),
                this.OnSelectedPlayerChanged,
                true
            );

            // Launch state keeps the launch button inactive while a launch is running.
            this.playerBinder.BindProperty
            (
                PropertyNames.NameOf<PlayerViewModel>(x => x.IsLaunching),
                this.UpdateLaunchState,
                true
            );

            // The only binding here registered with false as its final argument; the rest pass
            // true.
            this.messagingBinder.BindProperty
            (
                PropertyNames.NameOf<MessagingViewModel>(x => x.LastMessagingStatusUpdatedUtc),
                this.OnMessagingStatusUpdated,
                false
            );

            // Block and unblock responses refresh the label and hide the notification.
            this.messagingBinder.BindProperty
            (
                PropertyNames.NameOf<MessagingViewModel>(x => x.LastBlockMessagingResponseUtc),
                this.OnBlockMessagingResponse,
                true
            );
        }
        #endregion

        #region Events
        ///<summary>Ignores taps on the page background.</summary>
        private void IgnoreTap()
        {
        }

        ///<summary>Displays the selected player.</summary>
        private void ShowSelectedPlayer()
        {
            //Show the actions, or the notice when viewing one's own profile.
            if (this.PlayerScreenViewModel.SelfIsSelected)
            {
                // Own profile shows the notice instead of actions; the else branch restores
                // actionsStack when another player is chosen.
                this.actionsScrollView.Content = this.selfProfileLabel;
            }

            else
            {
                this.actionsScrollView.Content = this.actionsStack;
            }

            // Both lists are hidden for each display; OnPageSelected and the update handlers
            // reveal them again for the selected tab.
            this.achievementsList.IsVisible = false;

            this.ranksList.IsVisible = false;

            // Badge image comes from the player's image URL.
            this.statusBadge.ImageSource =
                this.PlayerScreenViewModel.SelectedPlayer.ImageUrl;

            // Badge gold look follows last week's status, while the star flag and the name-row
            // star follow this week's.
            this.statusBadge.IsGold =
                this.PlayerScreenViewModel.SelectedPlayer.LastWeekIsGoldStatus;

            this.statusBadge.IsGoldStarVisible =
                this.PlayerScreenViewModel.SelectedPlayer.ThisWeekIsGoldStatus;

            // The badge and atlantisImage both follow AtlantisIsGoldStatus.
            this.statusBadge.IsAtlantisVisible =
                this.PlayerScreenViewModel.SelectedPlayer.AtlantisIsGoldStatus;

            // Badge caption shows only for players flagged IsNew.
            this.statusBadge.IsCaptionVisible =
                this.PlayerScreenViewModel.SelectedPlayer.IsNew;

            // Codename text; tail truncation was set at construction.
            this.codenameLabel.Text =
                this.PlayerScreenViewModel.SelectedPlayer.Codename;

            //Display the star if it has been earned this week.
            this.goldStarImage.IsVisible =
                this.PlayerScreenViewModel.SelectedPlayer.ThisWeekIsGoldStatus;

            // Hidden atlantis and star icons leave their Auto columns at zero width.
            this.atlantisImage.IsVisible =
                this.PlayerScreenViewModel.SelectedPlayer.AtlantisIsGoldStatus;

            this.rankLabel.Text =
                this.PlayerScreenViewModel.SelectedPlayer.RankName;

            // Level number converted with ToString, e.g. 12 shows as "12".
            this.levelLabel.Text =
                this.PlayerScreenViewModel.SelectedPlayer.Level.ToString();

            //Define the faction colour.
            SkinColors factionColor = SkinColors.Primary1;

            //Match the colour to the player's faction.
            if (this.PlayerScreenViewModel.SelectedPlayer.IsSwarm)
            {
                // Swarm is tested first, then legion, then faceless, so the first true flag wins;
                // with none, the colour stays Primary1 and factionImage keeps its previous image.
                factionColor = SkinColors.Swarm1;

                this.factionImage.ImageKind = ImageEnum.ICN_S_SM;
            }

            else if (this.PlayerScreenViewModel.SelectedPlayer.IsLegion)
            {
                factionColor = SkinColors.Legion1;

                this.factionImage.ImageKind = ImageEnum.ICN_L_SM;
            }

            else if (this.PlayerScreenViewModel.SelectedPlayer.IsFaceless)
            {
                factionColor = SkinColors.Faceless1;

                this.factionImage.ImageKind = ImageEnum.ICN_F_SM;
            }

            //Apply the colours.
            this.borderBoxes.ForEach
            (
                item =>

                item.Color =

                    SkinColorPalette.GetSkinColor(factionColor)
            );

            // Faction name text is set regardless of which faction flag matched.
            this.factionLabel.Text =
                this.PlayerScreenViewModel.SelectedPlayer.FactionName;

            // Activity status text goes in row 5 of the details.
            this.activityStatusLabel.Text =
                this.PlayerScreenViewModel.SelectedPlayer.ActivityStatusName;

            //Respond if the player is infected.
            if (this.PlayerScreenViewModel.SelectedPlayer.IsInfected)
            {
                // Infected players get the icon, Secondary1 text colour and the SettingValue44
                // text; the else branch clears all of them.
                this.infectedImage.ImageKind = ImageEnum.ICN_INFECTED;

                this.infectedLabel.TextColor =
                    SkinColorPalette.GetSkinColor(SkinColors.Secondary1);

                this.infectedLabel.Text =
                    SettingsStore.Instance.SettingValue44.ToUpper();

                this.infectedLabel.IsVisible = true;

                this.infectedImage.IsVisible = true;
            }

            else
            {
                // Text, image and visibility are reset so a previous infected player's state does
                // not carry over.
                this.infectedLabel.Text = string.Empty;

                this.infectedImage.ImageKind = ImageEnum.None;

                this.infectedLabel.IsVisible = false;

                this.infectedImage.IsVisible = false;
            }

            //Show the actions that fit the player's state.
            if
            (
                this.PlayerScreenViewModel.SelectedPlayer.ActiveStatusEnum ==
                PlayerActivityStatusEnum.Deceased
            )
            {
                // Deceased players see the deceased notice, launch and memorial entries in place
                // of the five regular actions; every other status gets the reverse.
                this.deceasedLabel.IsVisible = true;

                this.launchButton.IsVisible = true;

                this.memorialInfoLabel.IsVisible = true;

                this.memorialButton.IsVisible = true;

                this.messageButton.IsVisible = false;

                this.signalButton.IsVisible = false;

                this.blockMessagingButton.IsVisible = false;

                this.webSyncButton.IsVisible = false;

                this.weaponPanelButton.IsVisible = false;
            }

            else
            {
                // Non-deceased: the four deceased entries hide and the five regular actions show.
                this.deceasedLabel.IsVisible = false;

                this.launchButton.IsVisible = false;

                this.memorialInfoLabel.IsVisible = false;

                this.memorialButton.IsVisible = false;

                this.messageButton.IsVisible = true;

                this.signalButton.IsVisible = true;

                this.blockMessagingButton.IsVisible = true;

                this.webSyncButton.IsVisible = true;

                this.weaponPanelButton.IsVisible = true;
            }

            // Fades detailsGrid up from 0 through SafeTaskRunner; ShowDetails, passed as the
            // callback, sets Opacity to 1 without animation.
            SafeTaskRunner.RunSafelyWithCallback(this.FadeInDetailsAsync, this.ShowDetails);
        }

        ///<summary>Shows the notification.</summary>
        private void ShowNotification()
        {
            // Resetting Opacity to 0 first makes every notification fade in from transparent, even
            // if one was already showing.
            this.notificationView.Opacity = 0;

            this.notificationView.IsVisible = true;

            // ShowNotificationImmediately is the callback that sets full opacity at once.
            SafeTaskRunner.RunSafelyWithCallback(this.FadeInNotificationAsync, this.ShowNotificationImmediately);
        }

        ///<summary>Hides the notification.</summary>
        private void HideNotification()
        {
            // FadeOutNotificationAsync hides the view after fading; HideNotificationImmediately,
            // the callback, does both steps at once.
            SafeTaskRunner.RunSafelyWithCallback(this.FadeOutNotificationAsync, this.HideNotificationImmediately);
        }

        ///<summary>Responds to a carousel page being selected.</summary>
        ///<param name="index">Holds the selected page.</param>
        private void OnPageSelected(int index)
        {
            // Achievements tab: an empty collection triggers LoadAchievements and the list stays
            // hidden until OnAchievementsUpdated sees this tab selected; a filled one, such as
            // Count 12, shows at once.
            if (index == 1)
            {
                if (this.PlayerScreenViewModel.Achievements.Count == 0)
                {
                    this.PlayerScreenViewModel.LoadAchievements();
                }

                else
                {
                    this.achievementsList.IsVisible = true;
                }
            }

            else if (index == 2)
            {
                // Ranks tab follows the same rule, with LoadPlayerRanks and OnRanksUpdated.
                if (this.PlayerScreenViewModel.PlayerRanks.Count == 0)
                {
                    this.PlayerScreenViewModel.LoadPlayerRanks();
                }

                else
                {
                    this.ranksList.IsVisible = true;
                }
            }

            else if (index == 0)
            {
                // Returning to the actions tab hides the spinner directly, whatever
                // LoadingRanksOrAchievements holds.
                this.loadingSpinner.IsVisible = false;
            }
        }

        ///<summary>Updates the block messaging text.</summary>
        private void UpdateBlockMessagingText()
        {
            // Enabled messaging shows ConfigValue352 alone; disabled shows Setting42Text2. Either
            // way the suffix added at construction and on player change is replaced.
            if (this.messaging.MessagingEnabled)
            {
                this.blockMessagingLabel.Text = SettingsStore.Instance.ConfigValue352.ToUpper();

                return;
            }

            this.blockMessagingLabel.Text = SettingsStore.Instance.Setting42Text2.ToUpper();
        }

        ///<summary>Directs the message to be sent.</summary>
        private void OpenMessage() => AppContext.Services.Navigation.ShowNotification

            (
                this.PlayerScreenViewModel.SelectedPlayer.PlayerId,

                this.PlayerScreenViewModel.SelectedPlayer.Codename,

                this
                .PlayerScreenViewModel
                .SelectedPlayer
                .ImageUrl,

                string.Empty
            );

        ///<summary>Opens the weapon panel for the player.</summary>
        private void OpenWeaponPanel()
        {
            // Builds a WeaponPanel from the selected player's id, codename, image URL and faction
            // id, and hands it to navigation as the new context.
            AppContext.Services.Navigation.SetContext
            (
                new WeaponPanel
                (
                    //Denote player id.
                    this
                    .PlayerScreenViewModel
                    .SelectedPlayer
                    .PlayerId,

                    //Denote player.
                    this
                    .PlayerScreenViewModel
                    .SelectedPlayer
                    .Codename,

                    //Add the image.
                    this
                    .PlayerScreenViewModel
                    .SelectedPlayer
                    .ImageUrl,

                    //Denote faction id.
                    this
                    .PlayerScreenViewModel
                    .SelectedPlayer
                    .FactionId
                )
            );
        }

        ///<summary>Blocks or unblocks messages from the player.</summary>
        private void ToggleMessagingBlock()
        {
            // Target id is set before every branch, so check, block and unblock all act on the
            // player shown.
            this.messaging.ToPlayerId =
                this.PlayerScreenViewModel.SelectedPlayer.PlayerId;

            //Check the status first when it is not yet known.
            if (!this.messagingStatusKnown)
            {
                // With status unknown, this tap only starts a check; OnMessagingStatusUpdated then
                // sets messagingStatusKnown, and a second tap blocks or unblocks.
                this.notificationLabel.Text = SettingsStore.Instance.Setting66Value;

                AppContext.Services.PropertyNotifier.Notify(this.ShowNotification, StringTable.GetString(27888));

                this.messaging.checkMessagingStatus();

                return;
            }

            // Enabled messaging means this tap blocks; otherwise it falls through to unblock. Each
            // path sets the notification text before asking for it to be shown.
            if (this.messaging.MessagingEnabled)
            {
                this.messaging.blockMessaging();

                this.notificationLabel.Text = StringTable.GetString(27911);

                AppContext.Services.PropertyNotifier.Notify(this.ShowNotification, StringTable.GetString(27888));

                return;
            }

            // Reached only when the status is known and messaging is disabled.
            this.messaging.unblockMessaging();

            this.notificationLabel.Text = StringTable.GetString(27949);

            AppContext.Services.PropertyNotifier.Notify(this.ShowNotification, StringTable.GetString(27888));
        }

        ///<summary>Opens the web sync page for the player.</summary>
        private void OpenWebSync()
        {
            // Opens the web sync page with 0 and the selected codename as arguments.
            AppContext.Services.Navigation.NavigateTo
            (
                NavPages.WebSyncLoc,
                0,
                this
                .PlayerScreenViewModel
                .SelectedPlayer
                .Codename
            );
        }

        ///<summary>Opens the profile page.</summary>
        private void OpenProfilePage()
        {
            // Only refreshes the overlay page; nothing shown here sets its IsVisible to true.
            this.profilePage.Refresh();
        }

        ///<summary>Directs the page to leave.</summary>
        private void Close()
        {
            //Leave.
            this.Hide(0);

            //Command having to go back.
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
        }

        ///<summary>Opens the memorial page for the player.</summary>
        private void OpenMemorial()
        {
            // Opens the memorial page with 0 and the selected codename, as OpenWebSync does for
            // its page.
            AppContext.Services.Navigation.NavigateTo
            (
                NavPages.Memorial,
                0,
                this
                .PlayerScreenViewModel
                .SelectedPlayer
                .Codename
            );
        }

        ///<summary>Launches the player action.</summary>
        private void LaunchPlayer()
        {
            // Launch progress comes back through IsLaunching and UpdateLaunchState.
            this.PlayerScreenViewModel.Launch();
        }

        ///<summary>Indicates if loading or not.</summary>
        private void UpdateLoadingSpinner()
        {
            // Follows LoadingRanksOrAchievements directly on each change.
            this.loadingSpinner.IsVisible =

                this
                .PlayerScreenViewModel
                .LoadingRanksOrAchievements;
        }

        ///<summary>Shows the achievements once loaded.</summary>
        private void OnAchievementsUpdated()
        {
            // Only the selected tab's list is shown, so a load that finishes after the user
            // switches tabs stays hidden until that tab is selected again.
            if (this.carousel.SelectedIndex == 1)
            {
                this.achievementsList.IsVisible = true;
            }
        }

        ///<summary>Shows the ranks once loaded.</summary>
        private void OnRanksUpdated()
        {
            // Same rule as achievements, for the ranks tab at index 2.
            if (this.carousel.SelectedIndex == 2)
            {
                this.ranksList.IsVisible = true;
            }
        }

        ///<summary>Shows a com event notification.</summary>
        private void OnComEvent()
        {
            // Only this handler sets the notification background, so later messaging notices keep
            // the Success colour.
            this.notificationView.BackgroundColor =
                SkinColorPalette.GetSkinColor(SkinColors.Success);

            // Text comes from the view model's ComEventText before the strip is shown.
            this.notificationLabel.Text =
                this.PlayerScreenViewModel.ComEventText;

            AppContext.Services.PropertyNotifier.Notify(this.ShowNotification, StringTable.GetString(27957));

            // Schedules RequestHideNotification through PropertyNotifier, so the com notice is
            // later hidden by the same Notify path the other hides use.
            AppContext.Services.PropertyNotifier.ScheduleAction
            (
                5,
                0,
                this.RequestHideNotification,
                StringTable.GetString(27992),
                true
            );
        }

        ///<summary>Requests the notification to be hidden.</summary>
        private void RequestHideNotification()
        {
            // Hiding goes through PropertyNotifier.Notify like showing does.
            AppContext.Services.PropertyNotifier.Notify(this.HideNotification, StringTable.GetString(28027));
        }

        ///<summary>Responds to a change of the selected player.</summary>
        private void OnSelectedPlayerChanged()
        {
            // Returns to the actions tab at index 0 for each new player.
            this.carousel.SelectItem(0, false);

            // Any known status belonged to the previous player, so the next block tap must check
            // again.
            this.messagingStatusKnown = false;

            // Rebuilds the combined label like the one made at construction, but with a different
            // middle string table entry; it stays until a status arrives.
            this.blockMessagingLabel.Text =
                SettingsStore.Instance.ConfigValue352.ToUpper()
                + StringTable.GetString(28033)
                + SettingsStore.Instance.ConfigValue65.ToUpper();

            // Same readiness test as in Open: a player must be selected and no refresh running.
            if
            (
                !this.PlayerScreenViewModel.RefreshingPlayer

                &&

                this.PlayerScreenViewModel.SelectedPlayer is not null
            )
            {
                // The return skips the hiding step below once the player has been shown.
                this.ShowSelectedPlayer();

                return;
            }

            //Make it temporarily non-visible.
            this.detailsGrid.Opacity = 0;
        }

        ///<summary>Enables the launch button while not launching.</summary>
        private void UpdateLaunchState()
        {
            // Inactive while a launch is running, active otherwise.
            this.launchButton.IsActive = !this.PlayerScreenViewModel.IsLaunching;
        }

        ///<summary>Responds to the messaging status update.</summary>
        private void OnMessagingStatusUpdated()
        {
            // Refreshes the label for the current MessagingEnabled value before marking the status
            // known.
            this.UpdateBlockMessagingText();

            // From now on a block tap acts instead of only checking.
            this.messagingStatusKnown = true;

            // Hides the checking notice that ToggleMessagingBlock showed.
            AppContext.Services.PropertyNotifier.Notify(this.HideNotification, StringTable.GetString(28035));
        }

        ///<summary>Responds to the block messaging response.</summary>
        private void OnBlockMessagingResponse()
        {
            // Label refresh after a block or unblock response; messagingStatusKnown is left as it
            // is.
            this.UpdateBlockMessagingText();

            // Hides the block or unblock notice.
            AppContext.Services.PropertyNotifier.Notify(this.HideNotification, StringTable.GetString(28073));
        }
        #endregion

        #region Animations
        ///<summary>Fades in the details.</summary>
        private async Task FadeInDetailsAsync()
        {
            // Fades to full opacity over 250 milliseconds with CubicInOut easing.
            await this.detailsGrid
                    .FadeTo(1, 250, Easing.CubicInOut);
        }

        ///<summary>Shows the details without animation.</summary>
        private void ShowDetails()
        {
            // Sets final opacity without animation.
            this.detailsGrid.Opacity = 1;
        }

        ///<summary>Fades in the notification.</summary>
        private async Task FadeInNotificationAsync()
        {
            // Same 250 millisecond CubicInOut fade, applied to the notification strip.
            await this.notificationView
                    .FadeTo(1, 250, Easing.CubicInOut);
        }

        ///<summary>Shows the notification without animation.</summary>
        private void ShowNotificationImmediately()
        {
            // Full opacity at once, without animation.
            this.notificationView.Opacity = 1;
        }

        ///<summary>Fades out the notification.</summary>
        private async Task FadeOutNotificationAsync()
        {
            // Fades to transparent over 250 milliseconds before hiding.
            await this.notificationView
                    .FadeTo(0, 250, Easing.CubicInOut);

            // IsVisible is cleared only after the fade, so the strip stays in layout while it
            // fades out.
            this.notificationView.IsVisible = false;
        }

        ///<summary>Hides the notification without animation.</summary>
        private void HideNotificationImmediately()
        {
            // Sets both values at once, matching the state after the animated path.
            this.notificationView.Opacity = 0;

            this.notificationView.IsVisible = false;
        }
        #endregion
        #endregion
        #endregion
    }
}
