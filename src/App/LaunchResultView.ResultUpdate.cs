/*
 * Fills a launch result panel from launchState.LaunchResult and the hud. It sets the tunnel title
 * and faction badges, the prize footer, the lead and capture rows, the gold and XP bars, the bot
 * counts, one formation grid per enemy plus one for the player, and a sync lock table.
 * UpdateLaunchView clears and rebuilds actionStack, and bottomGrid when there are impacts, so
 * calling it again does not pile up children. It calls AddSyncLockRow only after the bottomGrid
 * row definitions exist. Fade-ins run through SafeTaskRunner, each paired with a row opacity reset
 * callback; on Android, opacity is set straight to 1 instead.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Linq;
using Xamarin.Forms;
namespace App
{
	internal partial class LaunchResultView : AbsoluteLayout, IDisposable
	{
		/// <summary>
		/// When LaunchResult is null, nothing on screen changes, and only isReady is cleared at the
		/// end.
		/// </summary>
		private void UpdateLaunchView()
		{
			var result = this.launchState.LaunchResult;

			if (result is not null)
			{
				// Cleared first so formation grids from the previous result are not kept alongside
				// the new ones.
				this.actionStack.Children.Clear();
				this.RefreshZone();

				// Pending is checked before active, so if both flags are set the start countdown
				// is shown; with neither set, the title is hidden.
				if (this.launchState.LaunchResultZone.IsTunnelPending)
				{
					this.titleLabel.Text = SettingsStore.Instance.ConfigValue16.ToUpper() + " " + this.launchState.LaunchResultZone.CountDownToTunnelStart;
					this.titleLabel.IsVisible = true;
				}
				else if (this.launchState.LaunchResultZone.IsTunnelActive)
				{
					this.titleLabel.Text = SettingsStore.Instance.ConfigValue15.ToUpper() + " " + this.launchState.LaunchResultZone.CountDownToTunnelEnd;
					this.titleLabel.IsVisible = true;
				}
				else
				{
					this.titleLabel.IsVisible = false;
				}

				// This block only fills and shows factionGrid when a tunnel zone exists; it never
				// hides it, so a grid shown by an earlier call stays visible.
				if (this.launchState.LaunchResult.TunnelZone is not null)
				{
					this.tunnelNameLabel.Text = this.launchState.LaunchResult.TunnelZone.ZoneFullName;

					ImageEnum zoneImageEnum = PinImages.PinImageForZone(this.launchState.LaunchResult.TunnelZone, false);
					// The image is compared before it is assigned, so a badge already showing this
					// image is not set again.
					if (this.rightBadge.ImageKind != zoneImageEnum)
					{
						this.rightBadge.ImageKind = zoneImageEnum;
					}

					// ControlState maps 2 to the swarm background, 1 to legion and 3 to faceless;
					// any other value, such as 0, falls back to the blue background.
					if (this.launchState.LaunchResult.TunnelZone.ControlState == 2)
					{
						if (this.leftBadge.ImageKind != ImageEnum.BG_SWARM_LG)
						{
							this.leftBadge.ImageKind = ImageEnum.BG_SWARM_LG;
						}
					}
					else if (this.launchState.LaunchResult.TunnelZone.ControlState == 1)
					{
						if (this.leftBadge.ImageKind != ImageEnum.BG_LEGION_LG)
						{
							this.leftBadge.ImageKind = ImageEnum.BG_LEGION_LG;
						}
					}
					else if (this.launchState.LaunchResult.TunnelZone.ControlState == 3)
					{
						if (this.leftBadge.ImageKind != ImageEnum.BG_FACELESS_LG)
						{
							this.leftBadge.ImageKind = ImageEnum.BG_FACELESS_LG;
						}
					}
					else
					{
						if (this.leftBadge.ImageKind != ImageEnum.BG_BLUE_LG)
						{
							this.leftBadge.ImageKind = ImageEnum.BG_BLUE_LG;
						}
					}

					this.regionLabel.Text = this.launchState.LaunchResult.TunnelZone.SwarmCountString;
					this.controlLabel.Text = this.launchState.LaunchResult.TunnelZone.LegionCountString;
					this.facelessCountLabel.Text = this.launchState.LaunchResult.TunnelZone.FacelessCountString;
					this.factionGrid.IsVisible = true;
				}

				var prize = this.launchState.LaunchResult.Prize;
				// The prize footer needs a positive ConsumableIdAwarded. An image enum wins over
				// an image URL; if neither is set, overlayBadge keeps whatever it showed before.
				if (prize is not null && prize.ConsumableIdAwarded > 0)
				{
					if (prize.ImageEnum is not ImageEnum.None)
					{
						this.overlayBadge.ImageKind = prize.ImageEnum;
					}
					else if (!String.IsNullOrEmpty(prize.ImageUrl))
					{
						this.overlayBadge.ImageUri = prize.ImageUrl;
					}

					this.footerLabel.Text = prize.Title;

					this.prizeMessageLabel.Text = prize.Message;
					this.consumableIcon.ImageKind = OrderIcons.GetOrderIcon(prize.ConsumableIdAwarded, false);
					this.consumableLabel.Text = prize.ConsumableQtyAwarded + " x " + ConsumableConverter.GetName(prize.ConsumableIdAwarded, false) + " " + SettingsStore.Instance.ConfigValue152.ToUpper();
					this.footerGrid2.IsVisible = true;
				}
				else
				{
					this.footerGrid2.IsVisible = false;
				}

				// The lead row and the capture row are only ever shown here, never hidden, and
				// each starts its own fade-in with its own opacity reset.
				if (this.launchState.LaunchResult.PlayerTookLeadInZone)
				{
					this.leadRegionLabel.Text = this.launchState.LaunchResultZone.ZoneRegionName;
					this.footerGrid.IsVisible = true;
					SafeTaskRunner.RunSafelyWithCallback(this.SlowFadeInFirstAsync, this.ResetThirdRowOpacity);
				}

				if (this.launchState.LaunchResult.PlayerCapturedZone)
				{
					this.captureRegionLabel.Text = this.launchState.LaunchResultZone.ZoneRegionName;
					this.buttonGrid2.IsVisible = true;
					SafeTaskRunner.RunSafelyWithCallback(this.SlowFadeInSecondAsync, this.ResetFourthRowOpacity);
				}

				// A negative result zone id switches the gold bar to the Atlantis kill count and
				// launchState's percent; otherwise the hud's current gold status count and percent
				// are used.
				if (this.launchState.LaunchResultZone.ZoneId < 0)
				{
					this.goldStatusLabel.Text = SettingsStore.Instance.ConfigValue05.ToUpper();
					this.goldBar.SecondaryText = NumberFormatter.FormatOrDefault(this.hud.AtlantisKillCount, 1, StringTable.GetString(27320));
					this.goldBar.Progress = this.launchState.AtlantisGoldStatusPercent;
				}
				else
				{
					this.goldStatusLabel.Text = SettingsStore.Instance.Value52.ToUpper();
					this.goldBar.SecondaryText = NumberFormatter.FormatOrDefault(this.hud.CurrentGoldStatusCount, 1, StringTable.GetString(27320));
					this.goldBar.Progress = this.hud.GoldStatusPercent;
				}


				this.detailLabel.Text = "+" + this.launchState.LaunchResult.EnemyBotsDestroyedText;
				this.hintLabel.Text = "+" + this.launchState.LaunchResult.XpGainedText;
				this.botsSurvivedLabel.Text = this.launchState.LaunchResult.BotsSurvivedText;
				this.botsLaunchedLabel.Text = this.launchState.LaunchResult.BotsLaunchedText;
				this.destroyedCountLabel.Text = this.launchState.LaunchResult.EnemyBotsDestroyedText;

				// The kill ratio value and its header are shown or hidden together; a ratio of 0
				// or below hides both.
				if (this.launchState.LaunchResult.KillRatio > 0)
				{
					this.extraLabel.Text = this.launchState.LaunchResult.KillRatioText;
					this.extraLabel.IsVisible = true;
					this.killRatioHeader.IsVisible = true;
				}
				else
				{
					this.extraLabel.IsVisible = false;
					this.killRatioHeader.IsVisible = false;
				}

				// On Android the button row becomes fully opaque at once; on other platforms it
				// fades in.
				if (Device.RuntimePlatform == Device.Android)
				{
					this.buttonGrid.Opacity = 1;
				}
				else
				{
					SafeTaskRunner.RunSafelyWithCallback(this.SlowFadeInThirdAsync, this.ResetSecondRowOpacity);
				}

				// Only the first enemy decides the enemy zone label. The result zone is matched
				// before the tunnel zone, and enemyPanel is left unchanged when there is no tunnel
				// zone.
				EnemyDto enemy = this.launchState.LaunchResult.Enemies.FirstOrDefault();
				if (enemy is not null)
				{
					if (this.launchState.LaunchResult.TunnelZone is not null)
					{
						if (enemy.ZoneId == this.launchState.LaunchResultZone.ZoneId)
						{
							this.enemyZoneLabel.Text = this.launchState.LaunchResultZone.ZoneRegionName;
							this.enemyPanel.IsVisible = true;
						}
						else if (enemy.ZoneId == this.launchState.LaunchResult.TunnelZone.ZoneId)
						{
							this.enemyZoneLabel.Text = this.launchState.LaunchResult.TunnelZone.ZoneFullName;
							this.enemyPanel.IsVisible = true;
						}
						else
						{
							this.enemyPanel.IsVisible = false;
						}
					}

					// Each enemy gets one formation grid with its bots sorted ascending by
					// EndingBots; the player's own grid is added after all of them.
					foreach (EnemyDto e in this.launchState.LaunchResult.Enemies)
					{
						var enemyBadge = this.BuildFormationGrid(
							e.Codename,
							e.PlayerId,
							FactionConverter.GetEnum(e.FactionId),
							e.ImageUrl,
							e.LastWeekIsGoldStatus,
							e.ThisWeekIsGoldStatus,
							e.BotsInZone.OrderBy(p => p.EndingBots).ToList());

						this.actionStack.Children.Add(enemyBadge);
					}
				}

				var myBadge = this.BuildFormationGrid(
					this.hud.Codename,
					this.hud.PlayerId,
					FactionConverter.GetEnum(this.hud.FactionId),
					this.hud.ImageUrl,
					this.hud.LastWeekIsGoldStatus,
					this.hud.ThisWeekIsGoldStatus,
					this.launchState.LaunchResult.MyBotsInZone.OrderBy(p => p.EndingBots).ToList());

				this.actionStack.Children.Add(myBadge);

				// A null or empty impact list skips the whole table and leaves bottomGrid as it
				// was.
				if ((this.launchState.LaunchResult.SyncLockImpacts?.Count ?? 0) > 0)
				{
					this.bottomGrid.Children.Clear();
					this.bottomGrid.RowDefinitions.Clear();

					// Row layout: row 0 is one unit high, row 1 holds the header, row 2 the
					// legend, row 3 the player's own row, then one row per impact, then two rows
					// for the scope-full legend and duration when MinutesUntilScopeFull is
					// positive. For example, 2 impacts and 30 minutes give 4 + 2 + 2 = 8 rows
					// here.
					this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Absolute) });
					this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					for (Int32 i = 0; i < this.launchState.LaunchResult.SyncLockImpacts.Count; i++)
					{
						this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					}
					if (this.launchState.LaunchResult.MinutesUntilScopeFull > 0) 
					{
						this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
						this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					}

					#region top separator line
					// The overlay spans every column and every row defined so far, so it does not
					// cover the row added after the legend.
					this.bottomGrid.Children.Add(new ColorOverlayLayout() { BoxColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary1) }, 0, this.bottomGrid.ColumnDefinitions.Count, 0, this.bottomGrid.RowDefinitions.Count);
					#endregion

					ThemedLabel headerTitle = new ThemedLabel()
					{
						Text = SettingsStore.Instance.SettingSevenText,
						ForegroundTheme = SkinColors.Secondary1,
						NamedFontSize = NamedSize.Large,
						HorizontalTextAlignment = TextAlignment.Center
					};
					// The header, and the legends below it, span from column 1 to the last column
					// but one, leaving the outer columns empty.
					this.bottomGrid.Children.Add(headerTitle, 1, this.bottomGrid.ColumnDefinitions.Count - 1, 1, 2);

					ThemedLabel legend = new ThemedLabel()
					{
						Text = SettingsStore.Instance.SettingSixText,
						ForegroundTheme = SkinColors.Secondary1,
						NamedFontSize = NamedSize.Medium,
						HorizontalTextAlignment = TextAlignment.Center
					};
					this.bottomGrid.Children.Add(legend, 1, this.bottomGrid.ColumnDefinitions.Count - 1, 2, 3);
					// This extra row is added after the overlay, and rowCount counts it; that is
					// why the legends sit at rowCount - 3 and rowCount - 2 rather than at the last
					// rows. In the example it makes 9 rows.
					this.bottomGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Absolute) });

					//This Self
					this.AddSyncLockRow(3, new SyncLockImpact
					{
						Codename = this.hud.Codename,
						ImageUrl = this.hud.ImageUrl,
						Percent = 100 - this.launchState.LaunchResult.SyncLockImpacts.Sum(p => p.Percent)
					});

					// The player's row at row 3 gets 100 minus the sum of all impact percents; for
					// example, impacts of 30 and 25 leave 45. Impact i goes to row i + 4, right
					// after it.
					for (Int32 i = 0; i < this.launchState.LaunchResult.SyncLockImpacts.Count; i++)
					{
						SyncLockImpact s = this.launchState.LaunchResult.SyncLockImpacts[i];
						this.AddSyncLockRow(i + 4, s);
					}

					ThemedLabel GlobalLegend = new ThemedLabel()
					{
						Text = SettingsStore.Instance.SettingFiveText,
						ForegroundTheme = SkinColors.Foreground1,
						NamedFontSize = NamedSize.Medium,
						HorizontalTextAlignment = TextAlignment.Center
					};

					// With 9 rows, the legend lands in row 6 and the duration in row 7, the two
					// rows reserved for them when minutes were positive.
					Int32 rowCount = this.bottomGrid.RowDefinitions.Count;
					if (this.launchState.LaunchResult.MinutesUntilScopeFull > 0)
					{
						this.bottomGrid.Children.Add(GlobalLegend, 1, this.bottomGrid.ColumnDefinitions.Count - 1, rowCount - 3, rowCount - 2);
					}

					// The minutes become a TimeSpan for formatting; this label is always built but
					// added only when the minutes are positive.
					ThemedLabel boostSummaryLabel = new ThemedLabel()
					{
						Text = DateDisplay.FormatDuration(new TimeSpan(0, 0, this.launchState.LaunchResult.MinutesUntilScopeFull, 0, 0)),
						ForegroundTheme = SkinColors.Primary1,
						NamedFontSize = NamedSize.Large,
						HorizontalTextAlignment = TextAlignment.Center
					};
					if (this.launchState.LaunchResult.MinutesUntilScopeFull > 0)
					{
						this.bottomGrid.Children.Add(boostSummaryLabel, 1, this.bottomGrid.ColumnDefinitions.Count - 1, rowCount - 2, rowCount - 1);
					}

					this.bottomGrid.IsVisible = true;
					// The same platform split as the button row: opaque at once on Android, a
					// fade-in elsewhere.
					if (Device.RuntimePlatform == Device.Android)
					{
						this.bottomGrid.Opacity = 1;
					}
					else
					{
						SafeTaskRunner.RunSafelyWithCallback(this.SlowFadeInFourthAsync, this.ResetFirstRowOpacity);
					}
				}

				// The XP bar is refreshed from the hud on every call that has a result, whether or
				// not the sync lock table was built.
				this.primaryColors.SecondaryText = NumberFormatter.FormatOrDefault(this.hud.CurrentXP, 1, StringTable.GetString(27320));
				this.primaryColors.TertiaryText = NumberFormatter.FormatOrDefault(this.hud.MaxXP, 1, StringTable.GetString(27320));
				this.primaryColors.Progress = this.hud.XPBarWidth;
			}

			// Runs even when there is no result, so isReady is false after every call.
			this.isReady = false;
		}

		/// <summary>
		/// Fills one sync lock row: the avatar in column 1, the codename in column 2, the percent
		/// in column 3, and an attack button in column 4. The button's command runs AttackSyncLock
		/// with the row's PlayerId as its parameter.
		/// </summary>
		private void AddSyncLockRow(Int32 row, SyncLockImpact s)
		{
			StatusBadge image = new StatusBadge(50)
			{
				VerticalOptions = LayoutOptions.Start,
				ImageSource = s.ImageUrl
			};
			this.bottomGrid.Children.Add(image, 1, row);
	
			ThemedLabel codename = new ThemedLabel
			{
				Text = s.Codename,
				NamedFontSize = NamedSize.Large,
				ForegroundTheme = SkinColors.Secondary1,
				LineBreakMode = LineBreakMode.TailTruncation,
				Margin = new Thickness(10, 0, 0, 0),
				AutoSizing = Device.RuntimePlatform == Device.Android,
				VerticalTextAlignment = TextAlignment.Center
			};
			this.bottomGrid.Children.Add(codename, 2, row);

			ThemedLabel percent = new ThemedLabel
			{
				HorizontalTextAlignment = TextAlignment.End,
				Text = s.Percent + "%",
				NamedFontSize = NamedSize.Large,
				ForegroundTheme = SkinColors.Secondary1,
				LineBreakMode = LineBreakMode.NoWrap,
				Margin = new Thickness(0, 0, 0, 5),
				AutoSizing = Device.RuntimePlatform == Device.Android,
				VerticalTextAlignment = TextAlignment.Center
			};
			this.bottomGrid.Children.Add(percent, 3, row);

			// The player's own row is found by comparing codenames, ignoring case, not by player
			// id, so any row whose codename matches the hud's gets no attack button.
			if (!s.Codename.Equals(this.hud.Codename, StringComparison.InvariantCultureIgnoreCase))
			{
				ActionButton attackButton = new ActionButton
				{
					BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Secondary2),
					Content = new CachedImageView(false)
					{
						ImageKind = ImageEnum.ICN_INFECTED,
						Margin = new Thickness(3)
					},
					HeightRequest = 40,
					WidthRequest = 40,
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Center,
					ClickCommand = new RelayCommand("AttackSyncLock", this.AttackSyncLock, null, null),
					CommandParameter = s.PlayerId
				};
				this.bottomGrid.Children.Add(attackButton, 4, row);
			}
		}
	}
}
