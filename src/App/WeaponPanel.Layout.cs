/*
 * Builds the shooter mini-game screen inside the constructor. It creates a game-state object from
 * AppContext, maps that object's callbacks to this panel's handlers and starts its connection. It
 * then lays out a Grid in which every row and column has an absolute size derived from
 * App2.LayoutScale, App2.ReferenceWidth and App2.ReferenceHeight. Views that change during play
 * are kept in fields and start hidden, transparent or without an image. Static views bind to the
 * game-state object through the BindingContext that the Grid passes down to its children. The
 * constructor ends by registering property callbacks on controller and handing the finished panel
 * to navigation.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Events;
using Xamarin.Forms;

namespace App
{
	public partial class WeaponPanel : Xamarin.Forms.Grid, System.IDisposable
	{
		#region Constructors
		public WeaponPanel(int joinPlayerId, string joinCodename, string joinImageUrl, int joinFactionId)
		{
			// The delegates below are all assigned before BindingContext is set and before
			// StartGameConnection() runs, so any of them raised from that point onward already
			// has a handler.
			anchor = AppContext.GameState.CreateShooter();
			// The join values are stored before StartGameConnection runs. The top player panel
			// (overlay1) reads them back from anchor further down.
			anchor.JoinGameCodename = joinCodename;
			anchor.JoinGameImageUrl = joinImageUrl;
			anchor.JoinGamePlayerId = joinPlayerId;
			anchor.JoinGamePlayerFactionid = joinFactionId;
			// The eleven callbacks pair with handlers by assignment only; for example,
			// AttackBottomPlayer runs SubscribeImageMessages. When tracing a callback, check this
			// table rather than relying on matching names.
			anchor.AttackBossFromBottom = SubscribeElectMessages;
			anchor.AttackBossFromTop = SubscribeShooterMessages;
			anchor.AttackBottomPlayer = SubscribeImageMessages;
			anchor.AttackTopPlayer = SubscribeShieldMessages;
			anchor.AnimateTopPlayerHealthResult = SubscribeSwapMessages;
			anchor.AnimateBottomPlayerHealthResult = SubscribeStatusMessages;
			anchor.UpdateTopPlayerHealth = SubscribeElectEvents;
			anchor.UpdateBottomPlayerHealth = SubscribeLaserEvents;
			anchor.UpdateBossHealth = SubscribeCannonEvents;
			anchor.EnsureBossDoorsClosed = RegisterAhandler;
			anchor.EnsureBossDoorsOpen = SetBlinkFlag;
			// controller wraps the same anchor; the BindProperty calls at the end of the
			// constructor register on it.
			controller = new PropertyBinder(anchor);
			// A BindingContext set on the Grid flows down to every child added later. That is why
			// most SetBinding calls below give only a property path on ShooterGameHud.
			BindingContext = anchor;
			anchor.StartGameConnection();
			AppContext.Services.MapPins.DelayReset();
			AppContext.Services.SyncLock.Disconnect();

			// The columns split LayoutScale 33/34/33, so a LayoutScale of 300 gives columns of 99,
			// 102 and 99. The middle width also becomes turretSize.
			double leftWidth = App2.LayoutScale * 0.33;
			double centerWidth = App2.LayoutScale * 0.34;
			double rightWidth = App2.LayoutScale * 0.33;
			// Rows 0 to 13 share availableHeight, which is ReferenceWidth minus ReferenceHeight.
			// The last row takes ReferenceHeight itself, so the whole grid is exactly
			// ReferenceWidth tall.
			double availableHeight = App2.ReferenceWidth - App2.ReferenceHeight;
			double edgeRowHeight = 1d;
			// Each player block is 16% of availableHeight, split 1:3 between a gap row and a
			// player row. With availableHeight 600 the block is 96, giving a gap of 24 and a
			// player row of 72.
			double playerBlockHeight = availableHeight * 0.16;
			double playerGap = playerBlockHeight * 0.25;
			double playerRowHeight = playerBlockHeight * 0.75;
			double turretSize = centerWidth;
			double turretHalf = turretSize * 0.5;
			double turretQuarter = turretSize * 0.25;
			double leftCoverOffset = turretSize * 0.57;
			double rightCoverOffset = turretSize * 0.54;
			// The cover offsets scaled by 0.75 give metric2 = −0.4275×turretSize and metric4 =
			// 0.405×turretSize, about −43.6 and 41.3 for a turretSize of 102. Only the fields keep
			// them after construction.
			metric2 = -leftCoverOffset * 0.75;
			metric4 = rightCoverOffset * 0.75;
			// The same panelSize goes to BuildWeaponPanel and to both UnitStatusPanels.
			int panelSize = 15;
			double buttonRowHeight = availableHeight * 0.1;
			double footerHeight = 12d;
			// The two lanes split whatever the fixed rows leave over. The fixed rows total
			// 0.52×availableHeight + turretSize + 14, so laneHeight = 0.5×(0.48×availableHeight −
			// turretSize − 14). With availableHeight 600 and turretSize 102 this is 0.5×(288 −
			// 116) = 86. The lanes are positive only while availableHeight exceeds (turretSize +
			// 14)/0.48.
			double laneHeight = 0.5 * (availableHeight - edgeRowHeight - playerGap - playerRowHeight - turretQuarter - turretHalf - turretQuarter - playerRowHeight - playerGap - edgeRowHeight - buttonRowHeight - buttonRowHeight - footerHeight);
			// The ammo sprite is 16% of the centre column wide and twice that tall; the shell
			// shares that height and is 1.23 times as wide. The example sizes are 16.32×32.64 for
			// the ammo and 40.15×32.64 for the shell.
			double ammoWidth = centerWidth * 0.16;
			double ammoHeight = ammoWidth * 2d;
			double shellHeight = ammoHeight;
			double shellWidth = shellHeight * 1.23;
			// metric5 equals the vertical distance from tile7 to tile11 in the top ammo layout,
			// and from tile12 to tile8 in the bottom one. Example: 7.2 + 86 + 25.5 + 25.5 − 32.64
			// = 111.56.
			metric5 = playerRowHeight * 0.1 + laneHeight + turretQuarter + turretHalf / 2d - ammoHeight;
			// metric6 equals the vertical distance from tile13 to tile9 in the top layout, and
			// from tile10 to tile14 in the bottom one. Example: 72 + 86 + 10.2 + 12 − 32.64 =
			// 147.56.
			metric6 = playerRowHeight + laneHeight + turretSize * 0.1 + playerGap / 2d - ammoHeight;
			// Short beams run from the end of a player row, across the lane, to the turret centre:
			// 86 + 25.5 + 25.5 = 137 tall and 65.08 wide. Long beams cover the gap, player row and
			// lane plus a tenth of the turret: 192.2 tall and 91.3 wide.
			double beamHeight = laneHeight + turretQuarter + turretHalf / 2d;
			double beamWidth = beamHeight * 0.475;
			double longBeamHeight = laneHeight + playerRowHeight + playerGap + turretSize * 0.1;
			double longBeamWidth = longBeamHeight * 0.475;

			// Zero spacing makes every cell edge fall exactly at the sums of the row heights. The
			// absolute offsets in the ammo layouts depend on that.
			RowSpacing = 0;
			ColumnSpacing = 0;
			#region Grid.ColumnDefinitions
			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = new GridLength(leftWidth, GridUnitType.Absolute) },
				new ColumnDefinition { Width = new GridLength(centerWidth, GridUnitType.Absolute) },
				new ColumnDefinition { Width = new GridLength(rightWidth, GridUnitType.Absolute) },
			};
			#endregion
			#region Grid.RowDefinitions
			// The row indices run as follows: 0 edge, 1 gap, 2 player, 3 lane, 4 to 6 turret
			// (quarter, half, quarter), 7 lane, 8 player, 9 gap and 10 edge. Rows 11 and 12 hold
			// the weapon buttons, 13 the footer and 14 the rest of the height. Rows 1 to 9 mirror
			// each other around row 5.
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition { Height = new GridLength(edgeRowHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(playerGap, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(playerRowHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(laneHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(turretQuarter, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(turretHalf, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(turretQuarter, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(laneHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(playerRowHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(playerGap, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(edgeRowHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(buttonRowHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(buttonRowHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(footerHeight, GridUnitType.Absolute) },
				new RowDefinition { Height = new GridLength(App2.ReferenceHeight, GridUnitType.Absolute) },
			};
			#endregion

			// The names are offset from the contents: topPlayerRow (1) is the gap row and
			// topInfoRow (2) is the player-sized row. On the bottom, bottomInfoRow (8) is the
			// player row and bottomPlayerRow (9) is the gap. Rows 0, 10 and 14 have no name.
			int topPlayerRow = 1;
			int topInfoRow = 2;
			int topLaneRow = 3;
			int turretTopRow = 4;
			int turretMiddleRow = 5;
			int turretBottomRow = 6;
			int bottomLaneRow = 7;
			int bottomInfoRow = 8;
			int bottomPlayerRow = 9;
			int shieldRow = 11;
			int gunRow = 12;
			int footerRow = 13;

			#region Background
			// Later children draw over earlier ones, so the background goes first.
			// Grid.Children.Add with four numbers takes exclusive right and bottom bounds, so this
			// covers all columns and rows 0 to 9.
			Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.IMG_SHOOTER_BG,
				Aspect = Xamarin.Forms.Aspect.AspectFill
			},
								 0, ColumnDefinitions.Count, 0, bottomPlayerRow + 1);
			#endregion

			#region Side Buttons
			// The weapon panel fills column 2, rows 6 to 7, and shares the ShowAbort visibility
			// binding with firstSideButton.
			var weaponPanel = BuildWeaponPanel(panelSize);
			weaponPanel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowAbort));
			Children.Add(weaponPanel, 2, 3, turretBottomRow, turretBottomRow + 2);

			// firstSideButton and thirdSideButton share the same cell (column 2, row 5). ShowAbort
			// and ShowAbortConfirm decide which of them shows; if both were true, the third would
			// draw on top.
			var firstSideButton = new ActionButton
			{
				Content = SettingsStore.Strings.bwl,
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				ClickCommand = new RelayCommand(StringTable.GetString(26061), anchor.ShowAbortConfirmation, null, null)
			};
			firstSideButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowAbort));
			Children.Add(firstSideButton, 2, turretMiddleRow);

			var secondSideButton = new ActionButton
			{
				Content = SettingsStore.Strings.cb,
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				ClickCommand = new RelayCommand(StringTable.GetString(26061), anchor.BeginAbort, null, null)
			};
			secondSideButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowAbortConfirm));
			// secondSideButton sits one row above and shares ShowAbortConfirm with
			// thirdSideButton. In confirm mode, BeginAbort and CancelAbortConfirmation are
			// therefore offered together.
			Children.Add(secondSideButton, 2, turretTopRow);

			var thirdSideButton = new ActionButton
			{
				Content = SettingsStore.Strings.bl,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				ClickCommand = new RelayCommand(StringTable.GetString(26061), anchor.CancelAbortConfirmation, null, null)
			};
			thirdSideButton.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowAbortConfirm));
			Children.Add(thirdSideButton, 2, turretMiddleRow);
			#endregion

			#region Turret Rings
			// The rings are added only when the runtime platform equals this string-table entry;
			// on other platforms the turret cell has no ring.
			if (Device.RuntimePlatform == StringTable.GetString(26057))
			{
				// A corner radius of half the size makes each Frame a circle. The inner ring is 10
				// smaller, with a 10 margin, so the outer ring shows around it.
				var outerRing = new Xamarin.Forms.Frame
				{
					HeightRequest = turretSize,
					WidthRequest = turretSize,
					BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
					CornerRadius = (float)(turretSize / 2d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = Xamarin.Forms.LayoutOptions.Center
				};
				var innerRing = new Xamarin.Forms.Frame
				{
					HeightRequest = turretSize - 10,
					WidthRequest = turretSize - 10,
					BackgroundColor = Xamarin.Forms.Color.FromHex(StringTable.GetString(26079)),
					CornerRadius = (float)((turretSize - 10) / 2d),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
					Margin = new Xamarin.Forms.Thickness(10d)
				};
				// Rows 4 to 6 together are quarter + half + quarter = turretSize tall, so the
				// square rings fit the turret cell exactly.
				Children.Add(outerRing, 1, 2, turretTopRow, turretBottomRow + 1);
				Children.Add(innerRing, 1, 2, turretTopRow, turretBottomRow + 1);
			}
			#endregion

			#region Top Shooter
			// The top turret is rotated 180° to mirror the unrotated bottom turret added under
			// Bottom Shooter. tile1 stacks over it in the same cells and starts without an
			// ImageKind.
			Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.IMG_TURRET_PLAYER,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Rotation = 180,
				WidthRequest = centerWidth
			},
								 1, 2, topPlayerRow, topInfoRow + 1);

			tile1 = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Rotation = 180,
				WidthRequest = centerWidth
			};
			Children.Add(tile1, 1, 2, topPlayerRow, topInfoRow + 1);
			#endregion

			#region Boss Shooter
			// Four boss images stack in the turret cell, and the order of adding puts badgeImage
			// on top. leftImage and bannerImage show IMG_TURRET_BOSS but start hidden, with
			// bannerImage rotated. rightImage and badgeImage start without an image.
			leftImage = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				ImageKind = ImageEnum.IMG_TURRET_BOSS,
				IsVisible = false
			};
			Children.Add(leftImage, 1, 2, turretTopRow, turretBottomRow + 1);

			rightImage = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Children.Add(rightImage, 1, 2, turretTopRow, turretBottomRow + 1);

			bannerImage = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				ImageKind = ImageEnum.IMG_TURRET_BOSS,
				IsVisible = false,
				Rotation = 180
			};
			Children.Add(bannerImage, 1, 2, turretTopRow, turretBottomRow + 1);

			badgeImage = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Rotation = 180
			};
			Children.Add(badgeImage, 1, 2, turretTopRow, turretBottomRow + 1);
			#endregion

			#region Boss Covers
			// The cover layout is twice turretSize wide and centred across all three columns, so
			// the covers can reach past the middle column. Both covers get the same rectangle and
			// start apart only through their TranslationX values, leftTitleX and metric3.
			var coverLayout = new AbsoluteLayout
			{
				HeightRequest = turretSize,
				WidthRequest = turretSize * 2d,
				HorizontalOptions = LayoutOptions.Center
			};
			laserImage = new CachedImageView(false)
			{
				ImageKind = ImageEnum.IMG_TURRET_COVER_LEFT,
				HeightRequest = turretSize,
				TranslationX = leftTitleX
			};
			cannonImage = new CachedImageView(false)
			{
				ImageKind = ImageEnum.IMG_TURRET_COVER_RIGHT,
				HeightRequest = turretSize,
				TranslationX = metric3
			};
			coverLayout.Children.Add(laserImage, new Xamarin.Forms.Rectangle(0, 0, turretSize * 2d, turretSize), AbsoluteLayoutFlags.None);
			coverLayout.Children.Add(cannonImage, new Xamarin.Forms.Rectangle(0, 0, turretSize * 2d, turretSize), AbsoluteLayoutFlags.None);
			Children.Add(coverLayout, 0, 3, turretTopRow, turretBottomRow + 1);
			#endregion

			#region Bottom Shooter
			Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.IMG_TURRET_PLAYER,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.EndAndExpand,
				WidthRequest = centerWidth
			},
								 1, 2, bottomInfoRow, bottomPlayerRow + 1);

			tile2 = new CachedImageView(false)
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.EndAndExpand,
				WidthRequest = centerWidth
			};
			Children.Add(tile2, 1, 2, bottomInfoRow, bottomPlayerRow + 1);
			#endregion

			#region Top Ammo
			// The layout's origin is the top of row 1, so Y values count from the gap row;
			// playerGap + playerRowHeight is the top of lane row 3. The layout's grid span runs to
			// row 6.
			absoluteLayout1 = new AbsoluteLayout
			{
				HeightRequest = playerRowHeight + turretQuarter + laneHeight + playerGap + turretHalf,
				WidthRequest = centerWidth
			};
			// In this layout the rotated set (tile7, 11, 23, 27, 15, 19) sits between the top
			// player and the turret centre. The upright set (tile9, 13, 25, 29, 17, 21) lies
			// between the gap row and the turret's top tenth. All twelve start hidden.
			tile7 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON1, Rotation = 180 };
			tile11 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON2, Rotation = 180 };
			tile23 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER1, Rotation = 180 };
			tile27 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER2, Rotation = 180 };
			tile15 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT1, Rotation = 180 };
			tile19 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT2, Rotation = 180 };
			tile9 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON1 };
			tile13 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON2 };
			tile25 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER1 };
			tile29 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER2 };
			tile17 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT1 };
			tile21 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT2 };
			// tile7 starts 90% of the way down the top player row, at Y = 24 + 64.8 = 88.8. X
			// centres it in the column: 51 − 8.16 = 42.84.
			absoluteLayout1.Children.Add(tile7, new Xamarin.Forms.Rectangle(centerWidth / 2d - ammoWidth / 2d, playerGap + playerRowHeight * 0.9, ammoWidth, ammoHeight),
				AbsoluteLayoutFlags.None);
			// tile11's bottom edge lands on the turret centre. Its Y is 200.36, and 200.36 + 32.64
			// = 233 = 24 + 72 + 86 + 25.5 + 25.5.
			absoluteLayout1.Children.Add(tile11, new Xamarin.Forms.Rectangle(centerWidth / 2d - shellWidth / 2d, playerGap + playerRowHeight + laneHeight + turretQuarter + turretHalf / 2d - shellHeight, shellWidth, shellHeight),
				AbsoluteLayoutFlags.None);
			// With XProportional, an X of 0.5 centres the beam, placing it at (layout width − beam
			// width)×0.5; Y and the sizes stay absolute.
			absoluteLayout1.Children.Add(tile23, new Xamarin.Forms.Rectangle(0.5, playerGap + playerRowHeight, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout1.Children.Add(tile27, new Xamarin.Forms.Rectangle(0.5, playerGap + playerRowHeight, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout1.Children.Add(tile15, new Xamarin.Forms.Rectangle(0.5, playerGap + playerRowHeight, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout1.Children.Add(tile19, new Xamarin.Forms.Rectangle(0.5, playerGap + playerRowHeight, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			// tile9's bottom edge reaches a tenth of the way into the turret. Its Y is 72 + 24 +
			// 86 + 10.2 − 32.64 = 159.56.
			absoluteLayout1.Children.Add(tile9, new Xamarin.Forms.Rectangle(centerWidth / 2d - ammoWidth / 2d, playerRowHeight + playerGap + laneHeight + turretSize * 0.1 - ammoHeight, ammoWidth, ammoHeight),
				AbsoluteLayoutFlags.None);
			// tile13 starts halfway down the gap row, at Y = 12.
			absoluteLayout1.Children.Add(tile13, new Xamarin.Forms.Rectangle(centerWidth / 2d - shellWidth / 2d, playerGap / 2d, shellWidth, shellHeight),
				AbsoluteLayoutFlags.None);
			absoluteLayout1.Children.Add(tile25, new Xamarin.Forms.Rectangle(0.5, 0, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout1.Children.Add(tile29, new Xamarin.Forms.Rectangle(0.5, 0, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout1.Children.Add(tile17, new Xamarin.Forms.Rectangle(0.5, 0, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout1.Children.Add(tile21, new Xamarin.Forms.Rectangle(0.5, 0, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			Children.Add(absoluteLayout1, 1, 2, topPlayerRow, turretBottomRow + 1);
			#endregion

			#region Bottom Ammo
			// The origin here is the top of turret row 4. So turretQuarter + turretHalf/2 is the
			// turret centre, and turretSize is the turret bottom.
			absoluteLayout2 = new AbsoluteLayout
			{
				HeightRequest = playerRowHeight + turretQuarter + laneHeight,
				WidthRequest = centerWidth
			};
			tile8 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON1 };
			tile12 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON2 };
			tile24 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER1 };
			tile28 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER2 };
			tile16 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT1 };
			tile20 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT2 };
			// The roles mirror the top layout. The upright tiles run from the turret centre toward
			// the bottom player, and tile8's bottom edge sits 10% into the bottom player row. The
			// rotated tiles start at 0.9×turretSize and extend toward the bottom gap row.
			tile10 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON1, Rotation = 180 };
			tile14 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_CANNON2, Rotation = 180 };
			tile26 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER1, Rotation = 180 };
			tile30 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_LASER2, Rotation = 180 };
			tile18 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT1, Rotation = 180 };
			tile22 = new CachedImageView(false) { IsVisible = false, ImageKind = ImageEnum.IMG_AMMO_ELECT2, Rotation = 180 };
			absoluteLayout2.Children.Add(tile8, new Xamarin.Forms.Rectangle(centerWidth / 2d - ammoWidth / 2d, turretSize + laneHeight + playerRowHeight * 0.1 - ammoHeight, ammoWidth, ammoHeight),
				AbsoluteLayoutFlags.None);
			absoluteLayout2.Children.Add(tile12, new Xamarin.Forms.Rectangle(centerWidth / 2d - shellWidth / 2d, turretQuarter + turretHalf / 2d, shellWidth, shellHeight),
				AbsoluteLayoutFlags.None);
			absoluteLayout2.Children.Add(tile24, new Xamarin.Forms.Rectangle(0.5, turretQuarter + turretHalf / 2d, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout2.Children.Add(tile28, new Xamarin.Forms.Rectangle(0.5, turretQuarter + turretHalf / 2d, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout2.Children.Add(tile16, new Xamarin.Forms.Rectangle(0.5, turretQuarter + turretHalf / 2d, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout2.Children.Add(tile20, new Xamarin.Forms.Rectangle(0.5, turretQuarter + turretHalf / 2d, beamWidth, beamHeight),
				AbsoluteLayoutFlags.XProportional);
			// Unlike the other cannon sprites, tile10 is square, ammoHeight on each side, and is
			// centred using that width.
			absoluteLayout2.Children.Add(tile10, new Xamarin.Forms.Rectangle(centerWidth / 2d - ammoHeight / 2d, turretSize * 0.9, ammoHeight, ammoHeight),
				AbsoluteLayoutFlags.None);
			// tile14's bottom edge lands halfway down the bottom gap row.
			absoluteLayout2.Children.Add(tile14, new Xamarin.Forms.Rectangle(centerWidth / 2d - shellWidth / 2d, turretSize + laneHeight + playerRowHeight + playerGap / 2d - shellHeight, shellWidth, shellHeight),
				AbsoluteLayoutFlags.None);
			absoluteLayout2.Children.Add(tile26, new Xamarin.Forms.Rectangle(0.5, turretSize * 0.9, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout2.Children.Add(tile30, new Xamarin.Forms.Rectangle(0.5, turretSize * 0.9, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout2.Children.Add(tile18, new Xamarin.Forms.Rectangle(0.5, turretSize * 0.9, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			absoluteLayout2.Children.Add(tile22, new Xamarin.Forms.Rectangle(0.5, turretSize * 0.9, longBeamWidth, longBeamHeight),
				AbsoluteLayoutFlags.XProportional);
			// This layout spans rows 4 to 9, overlapping the turret, the bottom lane, and the
			// bottom player and gap rows.
			Children.Add(absoluteLayout2, 1, 2, turretTopRow, bottomPlayerRow + 1);
			#endregion

			#region Player Panels
			// The top panel shows the joining player stored on anchor. Its height is a quarter of
			// availableHeight and its width 30% of LayoutScale, 150×90 in the example. It is the
			// only panel given true for the final argument.
			overlay1 = new UnitStatusPanel(anchor.JoinGameCodename, anchor.JoinGameImageUrl, anchor.JoinGamePlayerFactionid, availableHeight * 0.25, App2.LayoutScale * 0.3, panelSize, true);
			overlay1.VerticalOptions = LayoutOptions.Start;
			overlay1.HorizontalOptions = LayoutOptions.Start;
			overlay1.Margin = 5;
			Children.Add(overlay1, 0, 1, topPlayerRow, topLaneRow + 1);

			var hud = AppContext.GameState.Hud;
			// The bottom panel reads its values from AppContext.GameState.Hud rather than anchor.
			// It is pinned bottom-left across rows 7 to 9.
			overlay2 = new UnitStatusPanel(hud.Codename, hud.ImageUrl, hud.FactionId, availableHeight * 0.25, App2.LayoutScale * 0.3, panelSize, false);
			overlay2.VerticalOptions = LayoutOptions.End;
			overlay2.HorizontalOptions = LayoutOptions.Start;
			overlay2.Margin = 5;
			Children.Add(overlay2, 0, 1, bottomInfoRow - 1, bottomPlayerRow + 1);
			#endregion

			// This box backs rows 11 to 14 across all columns. It is added before the weapon
			// buttons so they draw above it.
			Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Background3)
			},
				0, ColumnDefinitions.Count, shieldRow, RowDefinitions.Count);

			#region Shields
			// Each weapon button gets its own label and progress bar through BuildWeaponButton.
			// Both are InputTransparent so taps reach the button beneath, and each bar starts full
			// at Progress 1.
			band4 = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Xamarin.Forms.Thickness(5, 0),
				InputTransparent = true
			};
			marker4 = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Progress = 1,
				InputTransparent = true
			};
			var shieldCannonButton = BuildWeaponButton(ImageEnum.BTN_SHIELD_CANNON, buttonRowHeight, leftWidth, PropertyNames.NameOf<ShooterGameHud>(x => x.IsShieldCannonEnabled), band4, marker4,
				new RelayCommand(StringTable.GetString(31232), anchor.SelectShieldCannon, null, null));
			// The columns follow the weapon type (0 cannon, 1 laser, 2 elect) in both the shield
			// row 11 and the gun row 12.
			Children.Add(shieldCannonButton, 0, shieldRow);

			band5 = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Xamarin.Forms.Thickness(5, 0),
				InputTransparent = true
			};
			marker5 = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Progress = 1,
				InputTransparent = true
			};
			var shieldLaserButton = BuildWeaponButton(ImageEnum.BTN_SHIELD_LASER, buttonRowHeight, leftWidth, PropertyNames.NameOf<ShooterGameHud>(x => x.IsShieldLaserEnabled), band5, marker5,
				new RelayCommand(StringTable.GetString(31275), anchor.SelectShieldLaser, null, null));
			Children.Add(shieldLaserButton, 1, shieldRow);

			band6 = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Xamarin.Forms.Thickness(5, 0),
				InputTransparent = true
			};
			marker6 = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Progress = 1,
				InputTransparent = true
			};
			var shieldElectButton = BuildWeaponButton(ImageEnum.BTN_SHIELD_ELECT, buttonRowHeight, leftWidth, PropertyNames.NameOf<ShooterGameHud>(x => x.IsShieldElectEnabled), band6, marker6,
				new RelayCommand(StringTable.GetString(26061), anchor.SelectShieldElect, null, null));
			Children.Add(shieldElectButton, 2, shieldRow);
			#endregion

			#region Guns
			band1 = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Xamarin.Forms.Thickness(5, 0),
				InputTransparent = true
			};
			gunCannonBar = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Progress = 1,
				InputTransparent = true
			};
			var gunCannonButton = BuildWeaponButton(ImageEnum.BTN_GUN_CANNON, buttonRowHeight, leftWidth, PropertyNames.NameOf<ShooterGameHud>(x => x.IsGunCannonEnabled), band1, gunCannonBar,
				new RelayCommand(StringTable.GetString(31312), anchor.Refresh, null, null));
			Children.Add(gunCannonButton, 0, gunRow);

			band2 = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Xamarin.Forms.Thickness(5, 0),
				InputTransparent = true
			};
			gunLaserBar = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Progress = 1,
				InputTransparent = true
			};
			var gunLaserButton = BuildWeaponButton(ImageEnum.BTN_GUN_LASER, buttonRowHeight, leftWidth, PropertyNames.NameOf<ShooterGameHud>(x => x.IsGunLaserEnabled), band2, gunLaserBar,
				new RelayCommand(StringTable.GetString(31355), anchor.SelectGunLaser, null, null));
			Children.Add(gunLaserButton, 1, gunRow);

			band3 = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Xamarin.Forms.Thickness(5, 0),
				InputTransparent = true
			};
			gunElectBar = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
				Progress = 1,
				InputTransparent = true
			};
			var gunElectButton = BuildWeaponButton(ImageEnum.BTN_GUN_ELECT, buttonRowHeight, leftWidth, PropertyNames.NameOf<ShooterGameHud>(x => x.IsGunElectEnabled), band3, gunElectBar,
				new RelayCommand(StringTable.GetString(31419), anchor.SelectGunElect, null, null));
			Children.Add(gunElectButton, 2, gunRow);
			#endregion

			#region Score Labels
			// The score labels use half a player row as font size, 36 in the example. Their
			// alignments place band7 at the top-left of rows 2 to 3 and band8 at the bottom-left
			// of rows 7 to 8. band9 and band10 go in the two lane rows.
			band7 = new ThemedLabel
			{
				FontSize = playerRowHeight / 2,
				ForegroundTheme = SkinColors.Secondary1,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Start
			};
			// The stars start at Opacity 0 rather than IsVisible false, so they keep their layout
			// space. Each shares cells with a score label.
			tile33 = new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_GOLDSTAR,
				HeightRequest = 20,
				WidthRequest = 20,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				Opacity = 0,
				Margin = new Xamarin.Forms.Thickness(12)
			};
			band9 = new ThemedLabel
			{
				FontSize = playerRowHeight / 2,
				ForegroundTheme = SkinColors.Secondary1,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.End
			};
			band10 = new ThemedLabel
			{
				FontSize = playerRowHeight / 2,
				ForegroundTheme = SkinColors.Secondary1,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Start
			};
			band8 = new ThemedLabel
			{
				FontSize = playerRowHeight / 2,
				ForegroundTheme = SkinColors.Secondary1,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.End
			};
			tile34 = new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_GOLDSTAR,
				HeightRequest = 20,
				WidthRequest = 20,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End,
				Opacity = 0,
				Margin = new Xamarin.Forms.Thickness(12)
			};
			Children.Add(band7, 1, 2, topInfoRow, topInfoRow + 2);
			Children.Add(tile33, 1, 2, topInfoRow, topInfoRow + 2);
			Children.Add(band9, 1, topLaneRow);
			Children.Add(band10, 1, bottomLaneRow);
			Children.Add(band8, 1, 2, bottomInfoRow - 1, bottomInfoRow + 1);
			Children.Add(tile34, 1, 2, bottomInfoRow - 1, bottomInfoRow + 1);
			#endregion

			#region Boss Cover
			// The cover hides the board with Background1 only while ShowBigGameText is true. Its
			// label is centred by PositionProportional 0.5, 0.5 with AutoSize.
			var bossCover = new AbsoluteLayout
			{
				BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background1)
			};
			bossCover.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowBigGameText));
			var bossCountdown = new ThemedLabel
			{
				FontSize = 80,
				ForegroundTheme = SkinColors.Secondary1,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			bossCountdown.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.BigGameText));
			bossCountdown.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowBigGameText));
			bossCover.Children.Add(bossCountdown, new Xamarin.Forms.Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize),
				AbsoluteLayoutFlags.PositionProportional);
			// RowDefinitions.Count − 1 is an exclusive bound, so this cover and the overlays after
			// it span rows 0 to 13 and leave row 14 uncovered.
			Children.Add(bossCover, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count - 1);
			#endregion

			#region Overlays
			// palette and theme receive anchor both through their constructors and as an explicit
			// BindingContext. Added after the board, they draw over it, with theme above palette.
			palette = new JoinGamePage(anchor);
			palette.BindingContext = anchor;
			palette.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.IsPreBattle));
			Children.Add(palette, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count - 1);

			theme = new JoinGameGrid(anchor);
			theme.BindingContext = anchor;
			theme.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.ShowStartGameOverlay));
			Children.Add(theme, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count - 1);

			var footerLabel = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				VerticalTextAlignment = TextAlignment.End
			};
			// The ping text sits in column 0 of the footer row. band11 spans the whole footer row
			// and starts hidden.
			footerLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ShooterGameHud>(x => x.PingStats));
			Children.Add(footerLabel, 0, footerRow);

			band11 = new ThemedLabel
			{
				NamedFontSize = NamedSize.Small,
				VerticalTextAlignment = TextAlignment.End,
				HorizontalTextAlignment = TextAlignment.Center,
				IsVisible = false
			};
			Children.Add(band11, 0, ColumnDefinitions.Count, footerRow, footerRow + 1);

			// brush is added last, so it draws over everything in rows 0 to 13. No visibility
			// binding is set on it here.
			brush = new GameDetailsGrid(anchor);
			Children.Add(brush, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count - 1);
			#endregion

			// The two callbacks are registered only after every view field above has been
			// assigned.
			controller.BindProperty(PropertyNames.NameOf<ShooterGameHud>(x => x.CurrentGameStatus), RefreshGameStatus, true);
			controller.BindProperty(PropertyNames.NameOf<ShooterGameHud>(x => x.ErrorMessage), UpdateErrorDisplay, true);
			// Navigation receives this panel only once it is fully built and its callbacks are
			// registered.
			AppContext.Services.Navigation.NavigateWithResult(Zennorio.Client.Events.NavPages.SyncLock_MiniGame, this, null);
		}
		#endregion
	}
}
