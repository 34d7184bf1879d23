/*
 * Builds a scrollable page of contest status and leaderboards from the shared view model
 * AppContext.GameState.Atlantis. The page shows a header time and date, an upcoming-status panel
 * and a current-status panel, and optional text sections. When the view model reports
 * AtlantisIsPublic, it also shows a first-discovered player, per-faction zone counts, a
 * three-by-three leader grid and a list of zone summaries. Initialize must run before anything
 * else: it builds every control once and then registers update callbacks with PropertyBinder, and
 * those callbacks write into the control fields. A change to ModelLastUpdatedUtc is the trigger
 * for the public section. OnModelUpdated then hands UpdateAtlantisDetails to PropertyNotifier,
 * which fills badges and either builds the zone list the first time or updates the existing zone
 * views in place.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
	/// <summary>
	/// An AbsoluteLayout that hosts a single full-size ScrollView. The constructor stores only the
	/// width, so no fields other than pageWidth are usable until Initialize has run.
	/// </summary>
	internal class AtlantisZonePage : AbsoluteLayout
	{
		/// <summary>
		/// Taken from AppContext.GameState.Atlantis in Initialize and also set as BindingContext,
		/// so string-path bindings and the callback methods read the same object.
		/// </summary>
		private AtlantisViewModel viewModel;
		/// <summary>
		/// Wraps viewModel and maps property names to the Update* and OnModelUpdated callbacks that
		/// BindProperties registers.
		/// </summary>
		private PropertyBinder binder;
		private Label qstTimeLabel;
		private Label qstDateLabel;
		private Label lastUpdatedLabel;
		private Grid statusGrid;
		/// <summary>
		/// Hidden at build time. UpdateNextStatusVisibility is the only code that changes its
		/// visibility afterwards.
		/// </summary>
		private Grid nextStatusGrid;
		/// <summary>
		/// Starts with the blue background. UpdateWinningFaction swaps it for a faction background
		/// or back to blue.
		/// </summary>
		private CachedImageView statusBackground;
		private CachedImageView nextStatusBackground;
		private Label statusText1Label;
		private Label statusText2Label;
		private Label statusText3Label;
		private Label statusText4Label;
		private Label nextStatusText1Label;
		private Label nextStatusText2Label;
		private Label nextStatusText3Label;
		/// <summary>
		/// This icon and winnerIconRight are hidden until UpdateWinningFaction sees a positive
		/// faction id, and both always receive the same image.
		/// </summary>
		private CachedImageView winnerIconLeft;
		private CachedImageView winnerIconRight;
		private Grid zoneCountGrid;
		private Label swarmZoneCountLabel;
		private Label legionZoneCountLabel;
		private Label facelessZoneCountLabel;
		/// <summary>
		/// Latches after the first-discovered block is filled, so later calls to
		/// UpdateAtlantisDetails skip the badge and do not add a second set of border boxes and
		/// icons.
		/// </summary>
		private bool firstDiscoveredShown;
		private StatusBadge firstDiscoveredBadge;
		/// <summary>
		/// Five columns by four rows. The one-unit outer rows and columns stay empty until
		/// UpdateAtlantisDetails adds coloured border boxes to them.
		/// </summary>
		private Grid firstDiscoveredGrid;
		/// <summary>
		/// Spans the whole firstDiscoveredGrid. Its colour is set only when the discoverer's
		/// faction id is 1, 2 or 3.
		/// </summary>
		private BoxView firstDiscoveredBackground;
		private ThemedLabel firstDiscoveredNameLabel;
		private Grid leadersGrid;
		private StatusBadge swarm1Badge;
		private StatusBadge swarm2Badge;
		private StatusBadge swarm3Badge;
		private StatusBadge legion1Badge;
		private StatusBadge legion2Badge;
		private StatusBadge legion3Badge;
		private StatusBadge faceless1Badge;
		private StatusBadge faceless2Badge;
		private StatusBadge faceless3Badge;
		private Label swarm1NameLabel;
		private Label swarm2NameLabel;
		private Label swarm3NameLabel;
		private Label legion1NameLabel;
		private Label legion2NameLabel;
		private Label legion3NameLabel;
		private Label faceless1NameLabel;
		private Label faceless2NameLabel;
		private Label faceless3NameLabel;
		private Label swarm1ValueLabel;
		private Label swarm2ValueLabel;
		private Label swarm3ValueLabel;
		private Label legion1ValueLabel;
		private Label legion2ValueLabel;
		private Label legion3ValueLabel;
		private Label faceless1ValueLabel;
		private Label faceless2ValueLabel;
		private Label faceless3ValueLabel;
		/// <summary>
		/// Set on the first UpdateAtlantisDetails call. After that, zone data is pushed into the
		/// existing zoneViews instead of rebuilding zoneList.
		/// </summary>
		private bool zonesBuilt;
		/// <summary>
		/// Parallel to the children of zoneList. It is used to find a view by ZoneId when zone data
		/// changes.
		/// </summary>
		private List<ZoneSummaryGrid> zoneViews;
		private StackLayout zoneList;
		/// <summary>
		/// Holds everything shown only when AtlantisIsPublic is true. Its visibility is set at
		/// build time and again on each model update.
		/// </summary>
		private Grid atlantisGrid;
		/// <summary>
		/// Makes layout construction and property binding happen once per instance, while the
		/// refresh calls at the end of Initialize run on every call.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// Page width passed to the constructor. It is used only to size the StatusBadge controls
		/// in BuildLayout.
		/// </summary>
		private double pageWidth;

		/// <summary>
		/// Only records the width. Building is deferred to Initialize, so the view model is looked
		/// up when the page is first shown rather than when it is constructed.
		/// </summary>
		internal AtlantisZonePage(double width)
		{
			pageWidth = width;
		}

		/// <summary>
		/// May be called repeatedly. The first call wires the view model, builds the layout and
		/// binds properties, and every call asks the view model to update its status display and
		/// refresh if stale.
		/// </summary>
		internal void Initialize()
		{
			if(! initialized)
			{
				initialized = true;
				viewModel = AppContext.GameState.Atlantis;
				binder = new PropertyBinder(viewModel);
				// Setting BindingContext lets the string-path SetBinding calls on the version
				// section resolve against the same view model.
				BindingContext = viewModel;
				zoneViews = new List<ZoneSummaryGrid>();
				// BuildLayout runs before BindProperties, so the label and grid fields the
				// callbacks write to already exist if a callback fires when it is registered.
				BuildLayout();
				BindProperties();
			}
			// These run on every Initialize, including the first. Re-entering the page therefore
			// recomputes status text and may start a refresh, without rebuilding any controls.
			viewModel.UpdateStatusDisplay();
			viewModel.RefreshIfStale();
		}

		/// <summary>
		/// Creates every control and stores the ones that are updated later in fields. The root
		/// grid has five auto rows: header, next-status panel, current-status panel, version notes
		/// and the public section.
		/// </summary>
		private void BuildLayout()
		{
			Grid root = new Grid
			{
				RowSpacing = 0,
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto}
				}
			};
			// Header row: the time label sits in an auto-width column and the date label is pushed
			// to the right end of the star column.
			Grid headerGrid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = GridLength.Auto},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = GridLength.Auto}
				}
			};
			qstTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			headerGrid.Children.Add(qstTimeLabel, 0, 0);
			qstDateLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			qstDateLabel.HorizontalOptions = LayoutOptions.End;
			headerGrid.Children.Add(qstDateLabel, 1, 0);
			root.Children.Add(headerGrid, 0, 0);

			// One-unit outer rows and columns frame the content. Column 2 is a star column holding
			// the title and the three next-status text lines in rows 1 to 4.
			nextStatusGrid = new Grid
			{
				IsVisible = false,
				Padding = new Thickness(0, 5),
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1)},
					new ColumnDefinition {Width = GridLength.Auto},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition {Width = GridLength.Auto},
					new ColumnDefinition {Width = new GridLength(1)}
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = new GridLength(1)},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = new GridLength(1)}
				}
			};
			// On the platform whose name comes from the string table, rows 1 to 3 get fixed
			// heights of 75, 50 and 50 instead of auto. On other platforms they size to their
			// content.
			if(Device.RuntimePlatform == StringTable.GetString(7631))
			{
				nextStatusGrid.RowDefinitions[1].Height = new GridLength(75);
				nextStatusGrid.RowDefinitions[2].Height = new GridLength(50);
				nextStatusGrid.RowDefinitions[3].Height = new GridLength(50);
			}
			nextStatusBackground = new CachedImageView(true)
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Aspect = Aspect.Fill,
				ImageKind = ImageEnum.BG_BLUE_LG
			};
			// Wrapping the image in an AbsoluteLayout with the proportional rectangle (0,0,1,1)
			// and AbsoluteLayoutFlags.All makes it stretch over the whole area the wrapper is
			// given in the grid.
			AbsoluteLayout nextStatusBackgroundLayout = new AbsoluteLayout();
			nextStatusBackgroundLayout.Children.Add(nextStatusBackground, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			// Uses the left, right, top, bottom overload, where right and bottom are exclusive.
			// This spans columns 0 to 4 and rows 0 to 4 of nextStatusGrid.
			nextStatusGrid.Children.Add(nextStatusBackgroundLayout, 0, 5, 0, 5);
			ThemedLabel nextStatusTitle = new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingText314,
				NamedFontSize = NamedSize.Medium,
				HorizontalTextAlignment = TextAlignment.Center
			};
			nextStatusGrid.Children.Add(nextStatusTitle, 2, 1);
			nextStatusText1Label = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				HorizontalTextAlignment = TextAlignment.Center
			};
			nextStatusGrid.Children.Add(nextStatusText1Label, 2, 2);
			nextStatusText2Label = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				HorizontalTextAlignment = TextAlignment.Center
			};
			nextStatusGrid.Children.Add(nextStatusText2Label, 2, 3);
			nextStatusText3Label = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(0, 0, 0, 10)
			};
			nextStatusGrid.Children.Add(nextStatusText3Label, 2, 4);
			root.Children.Add(nextStatusGrid, 0, 1);

			// Same frame layout as the next-status panel, but the auto side columns become fixed
			// 20-unit columns that hold the two winner icons.
			statusGrid = new Grid
			{
				Padding = new Thickness(0, 5),
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1)},
					new ColumnDefinition {Width = new GridLength(20)},
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(20)},
					new ColumnDefinition {Width = new GridLength(1)}
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = new GridLength(1)},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = new GridLength(1)}
				}
			};
			statusBackground = new CachedImageView(true)
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				Aspect = Aspect.Fill,
				ImageKind = ImageEnum.BG_BLUE_LG
			};
			AbsoluteLayout statusBackgroundLayout = new AbsoluteLayout();
			statusBackgroundLayout.Children.Add(statusBackground, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			statusGrid.Children.Add(statusBackgroundLayout, 0, 5, 0, 7);
			// Starts with an uppercased settings text. UpdateStatusText1 overwrites it with
			// AtlantisStatusText1 when that callback runs.
			statusText1Label = new ThemedLabel
			{
				Text = SettingsStore.Instance.SettingValue62.ToUpper(),
				NamedFontSize = NamedSize.Medium,
				HorizontalTextAlignment = TextAlignment.Center
			};
			statusGrid.Children.Add(statusText1Label, 2, 1);
			statusText2Label = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				HorizontalTextAlignment = TextAlignment.Center
			};
			statusGrid.Children.Add(statusText2Label, 2, 2);
			statusText3Label = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				HorizontalTextAlignment = TextAlignment.Center
			};
			statusGrid.Children.Add(statusText3Label, 2, 3);
			statusText4Label = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				HorizontalTextAlignment = TextAlignment.Center
			};
			statusGrid.Children.Add(statusText4Label, 2, 4);
			winnerIconLeft = new CachedImageView(false)
			{
				IsVisible = false,
				WidthRequest = 20
			};
			// Each winner icon occupies its 20-unit side column, spanning rows 1 and 2 beside the
			// first two status lines.
			statusGrid.Children.Add(winnerIconLeft, 1, 2, 1, 3);
			winnerIconRight = new CachedImageView(false)
			{
				IsVisible = false,
				WidthRequest = 20
			};
			statusGrid.Children.Add(winnerIconRight, 3, 4, 1, 3);
			root.Children.Add(statusGrid, 0, 2);

			// Six auto rows hold three title/value pairs. Each pair shows or hides according to
			// its own bound view-model property.
			Grid versionGrid = new Grid
			{
				Padding = new Thickness(0, 5),
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto}
				}
			};
			ThemedLabel versionTitle1 = new ThemedLabel {Text = SettingsStore.Instance.SettingThirtyTwoText, NamedFontSize = NamedSize.Large, ForegroundTheme = SkinColors.Primary1};
			ThemedLabel versionTitle2 = new ThemedLabel {Text = SettingsStore.Instance.SettingThirtyThreeText, NamedFontSize = NamedSize.Large, ForegroundTheme = SkinColors.Primary1};
			ThemedLabel versionTitle3 = new ThemedLabel {Text = SettingsStore.Instance.SettingThirtyFourText, NamedFontSize = NamedSize.Large, ForegroundTheme = SkinColors.Primary1};
			ThemedLabel versionValue1 = new ThemedLabel {LineBreakMode = LineBreakMode.WordWrap};
			ThemedLabel versionValue2 = new ThemedLabel {LineBreakMode = LineBreakMode.WordWrap};
			ThemedLabel versionValue3 = new ThemedLabel {LineBreakMode = LineBreakMode.WordWrap};
			// The grid and the first pair share one visibility path, while the second and third
			// pairs each use their own path. If the first path is false, the whole section is
			// hidden.
			versionGrid.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7647));
			versionTitle1.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7647));
			versionValue1.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7647));
			versionTitle2.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7660));
			versionValue2.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7660));
			versionTitle3.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7677));
			versionValue3.SetBinding(VisualElement.IsVisibleProperty, StringTable.GetString(7677));
			// Text of the three value labels comes from string-path bindings on the BindingContext
			// rather than from PropertyBinder callbacks.
			versionValue1.SetBinding(Label.TextProperty, StringTable.GetString(4618));
			versionValue2.SetBinding(Label.TextProperty, StringTable.GetString(4614));
			versionValue3.SetBinding(Label.TextProperty, StringTable.GetString(4626));
			versionGrid.Children.Add(versionTitle1, 0, 0);
			versionGrid.Children.Add(versionValue1, 0, 1);
			versionGrid.Children.Add(versionTitle2, 0, 2);
			versionGrid.Children.Add(versionValue2, 0, 3);
			versionGrid.Children.Add(versionTitle3, 0, 4);
			versionGrid.Children.Add(versionValue3, 0, 5);
			root.Children.Add(versionGrid, 0, 3);

			// Initial visibility is read once here. OnModelUpdated updates it afterwards. The
			// eleven rows are: title, rule, first-discovered block, last-updated text, zone
			// counts, leaders title, rule, leader grid, zones title, rule and zone list.
			atlantisGrid = new Grid
			{
				IsVisible = viewModel.AtlantisIsPublic,
				RowSpacing = 0,
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
				},
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto}
				}
			};
			Label firstDiscoveredTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue04.ToUpper(), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			firstDiscoveredTitle.VerticalOptions = LayoutOptions.End;
			firstDiscoveredTitle.VerticalTextAlignment = TextAlignment.End;
			atlantisGrid.Children.Add(firstDiscoveredTitle, 0, 0);
			atlantisGrid.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1}, 0, 1);

			firstDiscoveredGrid = new Grid
			{
				Padding = new Thickness(0, 10),
				RowSpacing = 2,
				ColumnSpacing = 10,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = new GridLength(1)},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = new GridLength(1)}
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(1)},
					new ColumnDefinition {Width = new GridLength(0.3, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(0.4, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(0.3, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(1)}
				}
			};
			// The int cast applies to pageWidth - 70 before the integer division by 3. For
			// example, a width of 400 gives 330 / 3 = 110, and 401.9 gives (int)331.9 = 331, then
			// 331 / 3 = 110. Widths below 73 give zero or less.
			int badgeWidth = (int) (pageWidth - 70) / 3;
			firstDiscoveredBackground = new BoxView();
			// Spans use the current row and column counts, so the background covers the full grid
			// even if definitions are added.
			firstDiscoveredGrid.Children.Add(firstDiscoveredBackground, 0, firstDiscoveredGrid.ColumnDefinitions.Count, 0, firstDiscoveredGrid.RowDefinitions.Count);
			firstDiscoveredBadge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0), HorizontalOptions = LayoutOptions.Center};
			firstDiscoveredGrid.Children.Add(firstDiscoveredBadge, 2, 1);
			firstDiscoveredNameLabel = new ThemedLabel {NamedFontSize = NamedSize.Small};
			firstDiscoveredNameLabel.HorizontalOptions = LayoutOptions.Center;
			firstDiscoveredNameLabel.HorizontalTextAlignment = TextAlignment.Center;
			firstDiscoveredGrid.Children.Add(firstDiscoveredNameLabel, 2, 2);
			// The tapper is added after the badge and name label, so it is drawn above them over
			// column 2, rows 1 to 2. Taps on the discoverer therefore reach
			// OpenFirstDiscoveredPlayer.
			ContentView firstDiscoveredTapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			firstDiscoveredTapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4698), OpenFirstDiscoveredPlayer, null, null)});
			firstDiscoveredGrid.Children.Add(firstDiscoveredTapper, 2, 3, 1, 3);
			atlantisGrid.Children.Add(firstDiscoveredGrid, 0, 2);
			lastUpdatedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			atlantisGrid.Children.Add(lastUpdatedLabel, 0, 3);

			// Three equal columns in one 75-unit row. Each column overlays a centred count label
			// on a faction icon, in the order legion, swarm, faceless, which is not the order the
			// label fields are declared in.
			zoneCountGrid = new Grid
			{
				Padding = new Thickness(0, 5, 0, 10),
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = new GridLength(75)}
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)}
				}
			};
			zoneCountGrid.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_ATLANTIS_LEGION,
				HorizontalOptions = LayoutOptions.Center
			}, 0, 0);
			legionZoneCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center);
			legionZoneCountLabel.HorizontalOptions = LayoutOptions.Center;
			legionZoneCountLabel.VerticalOptions = LayoutOptions.Center;
			zoneCountGrid.Children.Add(legionZoneCountLabel, 0, 0);
			zoneCountGrid.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_ATLANTIS_SWARM,
				HorizontalOptions = LayoutOptions.Center
			}, 1, 0);
			swarmZoneCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center);
			swarmZoneCountLabel.HorizontalOptions = LayoutOptions.Center;
			swarmZoneCountLabel.VerticalOptions = LayoutOptions.Center;
			zoneCountGrid.Children.Add(swarmZoneCountLabel, 1, 0);
			zoneCountGrid.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_ATLANTIS_FACELESS,
				HorizontalOptions = LayoutOptions.Center
			}, 2, 0);
			facelessZoneCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Center);
			facelessZoneCountLabel.HorizontalOptions = LayoutOptions.Center;
			facelessZoneCountLabel.VerticalOptions = LayoutOptions.Center;
			zoneCountGrid.Children.Add(facelessZoneCountLabel, 2, 0);
			atlantisGrid.Children.Add(zoneCountGrid, 0, 4);

			Label leadersTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue56.ToUpper(), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			leadersTitle.VerticalOptions = LayoutOptions.End;
			leadersTitle.VerticalTextAlignment = TextAlignment.End;
			atlantisGrid.Children.Add(leadersTitle, 0, 5);
			atlantisGrid.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1}, 0, 6);

			// Each column belongs to one faction (legion, swarm, faceless). Each rank takes three
			// rows: badge, name, value. Rank 1 uses rows 0 to 2, rank 2 rows 3 to 5 and rank 3
			// rows 6 to 8.
			leadersGrid = new Grid
			{
				Padding = new Thickness(0, 10),
				RowSpacing = 2,
				ColumnSpacing = 10,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto},
					new RowDefinition {Height = GridLength.Auto}
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(0.33, GridUnitType.Star)}
				}
			};
			// Tinted column backgrounds are added first so they sit beneath every badge and label.
			// Each spans rows 0 to 8 of its column.
			leadersGrid.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Legion2)}, 0, 1, 0, 9);
			leadersGrid.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Swarm2)}, 1, 2, 0, 9);
			leadersGrid.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Faceless2)}, 2, 3, 0, 9);

			legion1Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(legion1Badge, 0, 0);
			legion1NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			legion1NameLabel.HorizontalOptions = LayoutOptions.Center;
			legion1NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(legion1NameLabel, 0, 1);
			legion1ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			legion1ValueLabel.HorizontalOptions = LayoutOptions.Center;
			legion1ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(legion1ValueLabel, 0, 2);
			ContentView legion1Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			legion1Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4663), OpenLegion1Player, null, null)});
			// Every tapper spans the three rows of its rank block and is added last within that
			// block, so a tap anywhere on the badge, name or value triggers that rank's
			// Open*Player method.
			leadersGrid.Children.Add(legion1Tapper, 0, 1, 0, 3);

			legion2Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(legion2Badge, 0, 3);
			legion2NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			legion2NameLabel.HorizontalOptions = LayoutOptions.Center;
			legion2NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(legion2NameLabel, 0, 4);
			legion2ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			legion2ValueLabel.HorizontalOptions = LayoutOptions.Center;
			legion2ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(legion2ValueLabel, 0, 5);
			ContentView legion2Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			legion2Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4654), OpenLegion2Player, null, null)});
			leadersGrid.Children.Add(legion2Tapper, 0, 1, 3, 6);

			legion3Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(legion3Badge, 0, 6);
			legion3NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			legion3NameLabel.HorizontalOptions = LayoutOptions.Center;
			legion3NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(legion3NameLabel, 0, 7);
			legion3ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			legion3ValueLabel.HorizontalOptions = LayoutOptions.Center;
			legion3ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(legion3ValueLabel, 0, 8);
			ContentView legion3Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			legion3Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4684), OpenLegion3Player, null, null)});
			leadersGrid.Children.Add(legion3Tapper, 0, 1, 6, 9);

			swarm1Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(swarm1Badge, 1, 0);
			swarm1NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			swarm1NameLabel.HorizontalOptions = LayoutOptions.Center;
			swarm1NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(swarm1NameLabel, 1, 1);
			swarm1ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			swarm1ValueLabel.HorizontalOptions = LayoutOptions.Center;
			swarm1ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(swarm1ValueLabel, 1, 2);
			ContentView swarm1Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			swarm1Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4698), OpenSwarm1Player, null, null)});
			leadersGrid.Children.Add(swarm1Tapper, 1, 2, 0, 3);

			swarm2Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(swarm2Badge, 1, 3);
			swarm2NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			swarm2NameLabel.HorizontalOptions = LayoutOptions.Center;
			swarm2NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(swarm2NameLabel, 1, 4);
			swarm2ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			swarm2ValueLabel.HorizontalOptions = LayoutOptions.Center;
			swarm2ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(swarm2ValueLabel, 1, 5);
			ContentView swarm2Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			swarm2Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(7640), OpenSwarm2Player, null, null)});
			leadersGrid.Children.Add(swarm2Tapper, 1, 2, 3, 6);

			swarm3Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(swarm3Badge, 1, 6);
			swarm3NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			swarm3NameLabel.HorizontalOptions = LayoutOptions.Center;
			swarm3NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(swarm3NameLabel, 1, 7);
			swarm3ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			swarm3ValueLabel.HorizontalOptions = LayoutOptions.Center;
			swarm3ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(swarm3ValueLabel, 1, 8);
			ContentView swarm3Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			swarm3Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4676), OpenSwarm3Player, null, null)});
			leadersGrid.Children.Add(swarm3Tapper, 1, 2, 6, 9);

			faceless1Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(faceless1Badge, 2, 0);
			faceless1NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			faceless1NameLabel.HorizontalOptions = LayoutOptions.Center;
			faceless1NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(faceless1NameLabel, 2, 1);
			faceless1ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			faceless1ValueLabel.HorizontalOptions = LayoutOptions.Center;
			faceless1ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(faceless1ValueLabel, 2, 2);
			ContentView faceless1Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			faceless1Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(7619), OpenFaceless1Player, null, null)});
			leadersGrid.Children.Add(faceless1Tapper, 2, 3, 0, 3);

			faceless2Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(faceless2Badge, 2, 3);
			faceless2NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			faceless2NameLabel.HorizontalOptions = LayoutOptions.Center;
			faceless2NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(faceless2NameLabel, 2, 4);
			faceless2ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			faceless2ValueLabel.HorizontalOptions = LayoutOptions.Center;
			faceless2ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(faceless2ValueLabel, 2, 5);
			ContentView faceless2Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			faceless2Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4691), OpenFaceless2Player, null, null)});
			leadersGrid.Children.Add(faceless2Tapper, 2, 3, 3, 6);

			faceless3Badge = new StatusBadge(badgeWidth) {Padding = new Thickness(5, 10, 5, 0)};
			leadersGrid.Children.Add(faceless3Badge, 2, 6);
			faceless3NameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			faceless3NameLabel.HorizontalOptions = LayoutOptions.Center;
			faceless3NameLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(faceless3NameLabel, 2, 7);
			faceless3ValueLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			faceless3ValueLabel.HorizontalOptions = LayoutOptions.Center;
			faceless3ValueLabel.HorizontalTextAlignment = TextAlignment.Center;
			leadersGrid.Children.Add(faceless3ValueLabel, 2, 8);
			ContentView faceless3Tapper = new ContentView {BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Tapper)};
			faceless3Tapper.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4646), OpenFaceless3Player, null, null)});
			leadersGrid.Children.Add(faceless3Tapper, 2, 3, 6, 9);

			ActionButton rosterButton = new ActionButton
			{
				Content = SettingsStore.Instance.SettingText434.ToUpper(),
				ClickCommand = new RelayCommand(StringTable.GetString(4670), OpenRoster, null, null)
			};
			// The roster button spans all three columns below the nine leader rows.
			leadersGrid.Children.Add(rosterButton, 0, 3, 10, 11);
			atlantisGrid.Children.Add(leadersGrid, 0, 7);

			Label zonesTitle = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value66.ToUpper(), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			zonesTitle.VerticalOptions = LayoutOptions.End;
			zonesTitle.VerticalTextAlignment = TextAlignment.End;
			atlantisGrid.Children.Add(zonesTitle, 0, 8);
			atlantisGrid.Children.Add(new BoxView {Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1}, 0, 9);
			// Left empty here. BuildZoneList fills it with ZoneSummaryGrid children on the first
			// detail update while the section is public.
			zoneList = new StackLayout {Padding = new Thickness(0, 10, 0, 0)};
			atlantisGrid.Children.Add(zoneList, 0, 10);
			root.Children.Add(atlantisGrid, 0, 4);

			ScrollView scrollView = new ScrollView
			{
				Content = root
			};
			// The scroll view is given the full proportional bounds of this AbsoluteLayout, so the
			// whole page scrolls as one unit.
			Children.Add(scrollView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
		}

		/// <summary>
		/// The command parameter is ignored. This method replaces the navigation context with a new
		/// RosterLayout instance each time it is invoked.
		/// </summary>
		private void OpenRoster(object parameter)
		{
			AppContext.Services.Navigation.SetContext(new RosterLayout());
		}

		/// <summary>
		/// Each registration maps a view-model property name, taken from the lambda by
		/// PropertyNames.NameOf, to one callback. Adding a displayed property requires both a field
		/// set up in BuildLayout and a line here.
		/// </summary>
		private void BindProperties()
		{
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.IsLoading), UpdateLoadingStatus, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.QstTimeString), UpdateQstTime, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.QstDateString), UpdateQstDate, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.AtlantisStatusText1), UpdateStatusText1, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.AtlantisStatusText2), UpdateStatusText2, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.AtlantisStatusText3), UpdateStatusText3, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.AtlantisStatusText4), UpdateStatusText4, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.NextAtlantisStatusText1), UpdateNextStatusText1, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.NextAtlantisStatusText2), UpdateNextStatusText2, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.NextAtlantisStatusText3), UpdateNextStatusText3, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.ShowNextAtlantisStatus), UpdateNextStatusVisibility, true);
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.WinningFactionId), UpdateWinningFaction, true);
			// ModelLastUpdatedUtc is the only trigger for the public section. Zone counts, leaders
			// and zones refresh when this value changes, not when the individual properties do.
			binder.BindProperty(PropertyNames.NameOf<AtlantisViewModel>(vm => vm.ModelLastUpdatedUtc), OnModelUpdated, true);
		}

		/// <summary>
		/// Copies the public section's data from viewModel into the controls. It runs through
		/// PropertyNotifier from OnModelUpdated, and only while AtlantisIsPublic was true.
		/// </summary>
		private void UpdateAtlantisDetails()
		{
			// Zone counts are assigned as given on every call, with no formatting or null handling
			// here.
			legionZoneCountLabel.Text = viewModel.LegionZoneCount;
			swarmZoneCountLabel.Text = viewModel.SwarmZoneCount;
			facelessZoneCountLabel.Text = viewModel.FacelessZoneCount;
			// Fills the first-discovered block only once, and only after FirstDiscoveredBy is
			// non-null. Later changes to the discoverer are not shown, because the border boxes
			// and icons are added as new children rather than updated.
			if(! firstDiscoveredShown && viewModel.FirstDiscoveredBy != null)
			{
				firstDiscoveredShown = true;
				firstDiscoveredBadge.ImageSource = viewModel.FirstDiscoveredBy.ImageUrl;
				firstDiscoveredBadge.IsGold = viewModel.FirstDiscoveredBy.LastWeekIsGoldStatus;
				firstDiscoveredBadge.IsGoldStarVisible = viewModel.FirstDiscoveredBy.ThisWeekIsGoldStatus;
				firstDiscoveredBadge.IsAtlantisVisible = viewModel.FirstDiscoveredBy.AtlantisIsGoldStatus;
				firstDiscoveredBadge.IsCaptionVisible = viewModel.FirstDiscoveredBy.IsNew;
				firstDiscoveredNameLabel.Text = viewModel.FirstDiscoveredBy.Codename;
				// These defaults apply to faction ids other than 1, 2 and 3. The border becomes
				// transparent, the icon becomes ICN_CAPTURE, and firstDiscoveredBackground keeps
				// its default colour.
				Color borderColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
				ImageEnum factionIcon = ImageEnum.ICN_CAPTURE;
				int factionId = viewModel.FirstDiscoveredBy.FactionId;
				// Ids map to faction colours and icons: 1 is legion, 2 is swarm and 3 is faceless.
				// Each case sets the background to the faction's second colour and the border to
				// its first colour.
				switch(factionId)
				{
					case 1 :
					firstDiscoveredBackground.Color = SkinColorPalette.GetSkinColor(SkinColors.Legion2);
					borderColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
					factionIcon = ImageEnum.ICN_L_SM_LG;
					break;
					case 2 :
					firstDiscoveredBackground.Color = SkinColorPalette.GetSkinColor(SkinColors.Swarm2);
					borderColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
					factionIcon = ImageEnum.ICN_S_SM_LG;
					break;
					case 3 :
					firstDiscoveredBackground.Color = SkinColorPalette.GetSkinColor(SkinColors.Faceless2);
					borderColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
					factionIcon = ImageEnum.ICN_F_SM_LG;
					break;
				}
				// These four boxes fill the one-unit outer tracks. With 5 columns and 4 rows: top
				// spans columns 0 to 4 in row 0, bottom spans row 3, left spans column 0 across
				// rows 0 to 3, and right spans column 4.
				firstDiscoveredGrid.Children.Add(new BoxView {Color = borderColor}, 0, firstDiscoveredGrid.ColumnDefinitions.Count, 0, 1);
				firstDiscoveredGrid.Children.Add(new BoxView {Color = borderColor}, 0, firstDiscoveredGrid.ColumnDefinitions.Count, firstDiscoveredGrid.RowDefinitions.Count - 1, firstDiscoveredGrid.RowDefinitions.Count);
				firstDiscoveredGrid.Children.Add(new BoxView {Color = borderColor}, 0, 1, 0, firstDiscoveredGrid.RowDefinitions.Count);
				firstDiscoveredGrid.Children.Add(new BoxView {Color = borderColor}, firstDiscoveredGrid.ColumnDefinitions.Count - 1, firstDiscoveredGrid.ColumnDefinitions.Count, 0, firstDiscoveredGrid.RowDefinitions.Count);
				// The faction icon is placed in columns 1 and 3, flanking the badge in column 2 on
				// the badge row.
				firstDiscoveredGrid.Children.Add(new CachedImageView(false)
				{
					ImageKind = factionIcon,
					HeightRequest = 40,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				}, 1, 1);
				firstDiscoveredGrid.Children.Add(new CachedImageView(false)
				{
					ImageKind = factionIcon,
					HeightRequest = 40,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				}, 3, 1);
			}
			// Each of the nine leader slots is refreshed only when its Leaderboard entry is
			// non-null. A null entry leaves whatever the slot last showed, which is empty text on
			// first build.
			if(viewModel.Legion1 != null)
			{
				legion1Badge.ImageSource = viewModel.Legion1.ImageUrl;
				legion1Badge.IsGold = viewModel.Legion1.LastWeekIsGoldStatus;
				legion1Badge.IsGoldStarVisible = viewModel.Legion1.ThisWeekIsGoldStatus;
				legion1Badge.IsAtlantisVisible = viewModel.Legion1.AtlantisIsGoldStatus;
				legion1Badge.IsCaptionVisible = viewModel.Legion1.IsNew;
				legion1NameLabel.Text = viewModel.Legion1.Codename;
				// LeaderValue is passed to NumberFormatter.FormatOrDefault together with 0 and a
				// string-table value. The same call shape is used for all nine slots.
				legion1ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Legion1.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Legion2 != null)
			{
				legion2Badge.ImageSource = viewModel.Legion2.ImageUrl;
				legion2Badge.IsGold = viewModel.Legion2.LastWeekIsGoldStatus;
				legion2Badge.IsGoldStarVisible = viewModel.Legion2.ThisWeekIsGoldStatus;
				legion2Badge.IsAtlantisVisible = viewModel.Legion2.AtlantisIsGoldStatus;
				legion2Badge.IsCaptionVisible = viewModel.Legion2.IsNew;
				legion2NameLabel.Text = viewModel.Legion2.Codename;
				legion2ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Legion2.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Legion3 != null)
			{
				legion3Badge.ImageSource = viewModel.Legion3.ImageUrl;
				legion3Badge.IsGold = viewModel.Legion3.LastWeekIsGoldStatus;
				legion3Badge.IsGoldStarVisible = viewModel.Legion3.ThisWeekIsGoldStatus;
				legion3Badge.IsAtlantisVisible = viewModel.Legion3.AtlantisIsGoldStatus;
				legion3Badge.IsCaptionVisible = viewModel.Legion3.IsNew;
				legion3NameLabel.Text = viewModel.Legion3.Codename;
				legion3ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Legion3.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Swarm1 != null)
			{
				swarm1Badge.ImageSource = viewModel.Swarm1.ImageUrl;
				swarm1Badge.IsGold = viewModel.Swarm1.LastWeekIsGoldStatus;
				swarm1Badge.IsGoldStarVisible = viewModel.Swarm1.ThisWeekIsGoldStatus;
				swarm1Badge.IsAtlantisVisible = viewModel.Swarm1.AtlantisIsGoldStatus;
				swarm1Badge.IsCaptionVisible = viewModel.Swarm1.IsNew;
				swarm1NameLabel.Text = viewModel.Swarm1.Codename;
				swarm1ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Swarm1.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Swarm2 != null)
			{
				swarm2Badge.ImageSource = viewModel.Swarm2.ImageUrl;
				swarm2Badge.IsGold = viewModel.Swarm2.LastWeekIsGoldStatus;
				swarm2Badge.IsGoldStarVisible = viewModel.Swarm2.ThisWeekIsGoldStatus;
				swarm2Badge.IsAtlantisVisible = viewModel.Swarm2.AtlantisIsGoldStatus;
				swarm2Badge.IsCaptionVisible = viewModel.Swarm2.IsNew;
				swarm2NameLabel.Text = viewModel.Swarm2.Codename;
				swarm2ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Swarm2.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Swarm3 != null)
			{
				swarm3Badge.ImageSource = viewModel.Swarm3.ImageUrl;
				swarm3Badge.IsGold = viewModel.Swarm3.LastWeekIsGoldStatus;
				swarm3Badge.IsGoldStarVisible = viewModel.Swarm3.ThisWeekIsGoldStatus;
				swarm3Badge.IsAtlantisVisible = viewModel.Swarm3.AtlantisIsGoldStatus;
				swarm3Badge.IsCaptionVisible = viewModel.Swarm3.IsNew;
				swarm3NameLabel.Text = viewModel.Swarm3.Codename;
				swarm3ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Swarm3.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Faceless1 != null)
			{
				faceless1Badge.ImageSource = viewModel.Faceless1.ImageUrl;
				faceless1Badge.IsGold = viewModel.Faceless1.LastWeekIsGoldStatus;
				faceless1Badge.IsGoldStarVisible = viewModel.Faceless1.ThisWeekIsGoldStatus;
				faceless1Badge.IsAtlantisVisible = viewModel.Faceless1.AtlantisIsGoldStatus;
				faceless1Badge.IsCaptionVisible = viewModel.Faceless1.IsNew;
				faceless1NameLabel.Text = viewModel.Faceless1.Codename;
				faceless1ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Faceless1.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Faceless2 != null)
			{
				faceless2Badge.ImageSource = viewModel.Faceless2.ImageUrl;
				faceless2Badge.IsGold = viewModel.Faceless2.LastWeekIsGoldStatus;
				faceless2Badge.IsGoldStarVisible = viewModel.Faceless2.ThisWeekIsGoldStatus;
				faceless2Badge.IsAtlantisVisible = viewModel.Faceless2.AtlantisIsGoldStatus;
				faceless2Badge.IsCaptionVisible = viewModel.Faceless2.IsNew;
				faceless2NameLabel.Text = viewModel.Faceless2.Codename;
				faceless2ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Faceless2.LeaderValue, 0, StringTable.GetString(4713));
			}
			if(viewModel.Faceless3 != null)
			{
				faceless3Badge.ImageSource = viewModel.Faceless3.ImageUrl;
				faceless3Badge.IsGold = viewModel.Faceless3.LastWeekIsGoldStatus;
				faceless3Badge.IsGoldStarVisible = viewModel.Faceless3.ThisWeekIsGoldStatus;
				faceless3Badge.IsAtlantisVisible = viewModel.Faceless3.AtlantisIsGoldStatus;
				faceless3Badge.IsCaptionVisible = viewModel.Faceless3.IsNew;
				faceless3NameLabel.Text = viewModel.Faceless3.Codename;
				faceless3ValueLabel.Text = NumberFormatter.FormatOrDefault(viewModel.Faceless3.LeaderValue, 0, StringTable.GetString(4713));
			}
			// The first call builds the zone views and returns without the update loop. zonesBuilt
			// is set before BuildZoneList runs, so every later call takes the in-place path
			// whether or not BuildZoneList added views.
			if(! zonesBuilt)
			{
				zonesBuilt = true;
				BuildZoneList();
				return;
			}
			// Matches each zone to its view by ZoneId with a linear search. Zones without a view
			// are skipped, and views whose zone is no longer listed keep their last ZoneInfo.
			foreach (Zone zone in viewModel.Zones)
			{
				ZoneSummaryGrid zoneView = zoneViews.FirstOrDefault(view => view.ZoneId == zone.ZoneId);
				if(zoneView != null)
				{
					zoneView.ZoneInfo = zone;
				}
			}
		}

		/// <summary>
		/// Does nothing unless AtlantisIsPublic is true. Otherwise it clears the visible list and
		/// adds one tappable ZoneSummaryGrid per zone, in the order of viewModel.Zones.
		/// </summary>
		private void BuildZoneList()
		{
			if(! viewModel.AtlantisIsPublic)
			{
				return;
			}
			// Only zoneList's children are cleared. zoneViews is appended to, and zonesBuilt keeps
			// this method to one call per page instance.
			zoneList.Children.Clear();
			foreach (Zone zone in viewModel.Zones)
			{
				ZoneSummaryGrid zoneView = new ZoneSummaryGrid(zone);
				// Since C# 5, the foreach variable is fresh on each iteration, so each lambda
				// keeps its own zone. Tapping the third view shows progress for the third zone's
				// id, not the last one's.
				zoneView.GestureRecognizers.Add(new TapGestureRecognizer {Command = new RelayCommand(StringTable.GetString(4715), () => AppContext.Services.Navigation.ShowProgress(zone.ZoneId, true), null, null)});
				zoneViews.Add(zoneView);
				zoneList.Children.Add(zoneView);
			}
		}

		/// <summary>
		/// Invoked by the tapper over the faceless rank-3 block (column 2, rows 6 to 8). When the
		/// slot is filled it resets the animation pose, then selects the tab for that player's id.
		/// </summary>
		private void OpenFaceless3Player()
		{
			Leaderboard leader = viewModel.Faceless3;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Faceless3.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the faceless rank-2 block, column 2, rows 3 to 5. A tap on an empty slot
		/// does nothing.
		/// </summary>
		private void OpenFaceless2Player()
		{
			Leaderboard leader = viewModel.Faceless2;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Faceless2.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the faceless rank-1 block, column 2, rows 0 to 2.
		/// </summary>
		private void OpenFaceless1Player()
		{
			Leaderboard leader = viewModel.Faceless1;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Faceless1.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the legion rank-3 block, column 0, rows 6 to 8.
		/// </summary>
		private void OpenLegion3Player()
		{
			Leaderboard leader = viewModel.Legion3;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Legion3.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the legion rank-2 block, column 0, rows 3 to 5.
		/// </summary>
		private void OpenLegion2Player()
		{
			Leaderboard leader = viewModel.Legion2;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Legion2.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the legion rank-1 block, column 0, rows 0 to 2.
		/// </summary>
		private void OpenLegion1Player()
		{
			Leaderboard leader = viewModel.Legion1;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Legion1.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the swarm rank-3 block, column 1, rows 6 to 8.
		/// </summary>
		private void OpenSwarm3Player()
		{
			Leaderboard leader = viewModel.Swarm3;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Swarm3.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the swarm rank-2 block, column 1, rows 3 to 5.
		/// </summary>
		private void OpenSwarm2Player()
		{
			Leaderboard leader = viewModel.Swarm2;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Swarm2.PlayerId);
			}
		}

		/// <summary>
		/// Same flow for the swarm rank-1 block, column 1, rows 0 to 2.
		/// </summary>
		private void OpenSwarm1Player()
		{
			Leaderboard leader = viewModel.Swarm1;
			if(leader != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.Swarm1.PlayerId);
			}
		}

		/// <summary>
		/// Invoked by the tapper over the first-discovered badge. It uses the PlayerProfile from
		/// FirstDiscoveredBy rather than a Leaderboard entry, and does nothing while that is null.
		/// </summary>
		private void OpenFirstDiscoveredPlayer()
		{
			PlayerProfile discoverer = viewModel.FirstDiscoveredBy;
			if(discoverer != null)
			{
				AppContext.Services.Animations.ResetPose();
				AppContext.Services.Navigation.SelectTab(viewModel.FirstDiscoveredBy.PlayerId);
			}
		}

		/// <summary>
		/// While loading, the label shows one uppercased settings text. Afterwards it shows another
		/// uppercased settings text, a string-table separator and LastCachedUtcText joined
		/// together. The label sits inside atlantisGrid, so it is hidden whenever that section is.
		/// </summary>
		private void UpdateLoadingStatus()
		{
			if(viewModel.IsLoading)
			{
				lastUpdatedLabel.Text = SettingsStore.Instance.ConfigValue04.ToUpper();
				return;
			}
			lastUpdatedLabel.Text = string.Concat(SettingsStore.Instance.ConfigValue03.ToUpper(), StringTable.GetString(4718), viewModel.LastCachedUtcText);
		}

		/// <summary>
		/// Header time and date labels mirror the view-model strings exactly, with no formatting
		/// applied here.
		/// </summary>
		private void UpdateQstTime()
		{
			qstTimeLabel.Text = viewModel.QstTimeString;
		}

		private void UpdateQstDate()
		{
			qstDateLabel.Text = viewModel.QstDateString;
		}

		/// <summary>
		/// The four status lines map one-to-one to AtlantisStatusText1 through AtlantisStatusText4.
		/// The first replaces the placeholder text set in BuildLayout.
		/// </summary>
		private void UpdateStatusText1()
		{
			statusText1Label.Text = viewModel.AtlantisStatusText1;
		}

		private void UpdateStatusText2()
		{
			statusText2Label.Text = viewModel.AtlantisStatusText2;
		}

		private void UpdateStatusText3()
		{
			statusText3Label.Text = viewModel.AtlantisStatusText3;
		}

		private void UpdateStatusText4()
		{
			statusText4Label.Text = viewModel.AtlantisStatusText4;
		}

		/// <summary>
		/// The three next-status lines map one-to-one to NextAtlantisStatusText1 through
		/// NextAtlantisStatusText3. They fill even while the panel is hidden.
		/// </summary>
		private void UpdateNextStatusText1()
		{
			nextStatusText1Label.Text = viewModel.NextAtlantisStatusText1;
		}

		private void UpdateNextStatusText2()
		{
			nextStatusText2Label.Text = viewModel.NextAtlantisStatusText2;
		}

		private void UpdateNextStatusText3()
		{
			nextStatusText3Label.Text = viewModel.NextAtlantisStatusText3;
		}

		/// <summary>
		/// The only place that shows the next-status panel, which starts hidden in BuildLayout.
		/// </summary>
		private void UpdateNextStatusVisibility()
		{
			nextStatusGrid.IsVisible = viewModel.ShowNextAtlantisStatus;
		}

		/// <summary>
		/// An id of zero or below restores the blue background and hides both icons. An id of 2
		/// gives the swarm background with swarm icons on both sides, 1 gives legion and 3 gives
		/// faceless. Any other positive id makes the icons visible but leaves the background and
		/// icon images as they were.
		/// </summary>
		private void UpdateWinningFaction()
		{
			if(viewModel.WinningFactionId <= 0)
			{
				statusBackground.ImageKind = ImageEnum.BG_BLUE_LG;
				winnerIconLeft.IsVisible = false;
				winnerIconRight.IsVisible = false;
				return;
			}
			winnerIconLeft.IsVisible = true;
			winnerIconRight.IsVisible = true;
			if(viewModel.WinningFactionId == 2)
			{
				statusBackground.ImageKind = ImageEnum.BG_SWARM_LG;
				winnerIconLeft.ImageKind = ImageEnum.ICN_S_SM;
				winnerIconRight.ImageKind = ImageEnum.ICN_S_SM;
			}
			else if(viewModel.WinningFactionId == 1)
			{
				statusBackground.ImageKind = ImageEnum.BG_LEGION_LG;
				winnerIconLeft.ImageKind = ImageEnum.ICN_L_SM;
				winnerIconRight.ImageKind = ImageEnum.ICN_L_SM;
			}
			else if(viewModel.WinningFactionId == 3)
			{
				statusBackground.ImageKind = ImageEnum.BG_FACELESS_LG;
				winnerIconLeft.ImageKind = ImageEnum.ICN_F_SM;
				winnerIconRight.ImageKind = ImageEnum.ICN_F_SM;
			}
		}

		/// <summary>
		/// When public, it shows the section and passes UpdateAtlantisDetails to
		/// PropertyNotifier.Notify instead of calling it directly. When not public, it only hides
		/// the section, so details are not refreshed while hidden.
		/// </summary>
		private void OnModelUpdated()
		{
			if(viewModel.AtlantisIsPublic)
			{
				atlantisGrid.IsVisible = true;
				AppContext.Services.PropertyNotifier.Notify(UpdateAtlantisDetails, StringTable.GetString(4704));
				return;
			}
			atlantisGrid.IsVisible = false;
		}
	}
}
