/*
 * Builds the per-player result cards of a launch result and handles the commands, state updates
 * and fade animations of the launch result view. BuildFormationGrid turns one player's formation
 * list into a grid card with a faction background, a badge, the name, the total bots and one row
 * per formation. Most other methods read or act on the shared launchState, navigate through
 * AppContext.Services, or switch the shared busyIndicator, fadeLayer and hiddenOverlay visuals.
 * UpdateTutorial stores pageKey and pageTitle, which UpdateResultText copies into errorLabel and
 * captionLabel. Dispose unbinds the view's bindings and logs any failure instead of rethrowing it.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;

namespace App;

internal partial class LaunchResultView : AbsoluteLayout, IDisposable
{
    /// <summary>
    /// Lays out a six-column card: 1-unit edge columns 0 and 5, a 50-unit column 1 for the badge
    /// and formation icons, and star columns 2, 3 and 4 that share the rest 5:5:3. Rows are a
    /// 1-unit top edge, a 5-unit gap, the name row 2, the totals row 3, one 25-unit row per
    /// formation starting at row 4, and a 1-unit bottom edge, so two formations give seven rows.
    /// </summary>
    private Grid BuildFormationGrid(
        string name,
        int numBots,
        FactionEnum faction,
        string tokenUrl,
        bool isBlueToken,
        bool isSpecOps,
        List<FormationBotsDto> formations)
    {
        // WidthRequest subtracts 4 units, matching the 2-unit left and right margins.
        var result = new Grid
        {
            Margin = new Thickness(2.0, 0.0, 2.0, 20.0),
            ColumnSpacing = 5.0,
            RowSpacing = 0.0,
            WidthRequest = App2.LayoutScale - 4.0
        };

        result.ColumnDefinitions = new ColumnDefinitionCollection
        {
            new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Absolute)
            },
            new ColumnDefinition
            {
                Width = new GridLength(50.0)
            },
            new ColumnDefinition
            {
                Width = new GridLength(5.0, GridUnitType.Star)
            },
            new ColumnDefinition
            {
                Width = new GridLength(5.0, GridUnitType.Star)
            },
            new ColumnDefinition
            {
                Width = new GridLength(3.0, GridUnitType.Star)
            },
            new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Absolute)
            }
        };

        var rowDefinitions = result.RowDefinitions;

        rowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(1.0, GridUnitType.Absolute)
        });

        rowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(5.0)
        });

        rowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(25.0)
        });

        rowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(25.0)
        });

        // Adds one 25-unit row for each formation, matching the rows that the loop near the end
        // fills.
        foreach (var i in formations)
        {
            rowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(25.0)
            });
        }

        rowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(1.0, GridUnitType.Absolute)
        });

        // These defaults stay in place for any faction other than Swarm or Faceless.
        var image = ImageEnum.ICN_L_SM;
        var image2 = ImageEnum.BG_LEGION_LG;

        if (faction == FactionEnum.Swarm)
        {
            image = ImageEnum.ICN_S_SM;
            image2 = ImageEnum.BG_SWARM_LG;
        }
        else if (faction == FactionEnum.Faceless)
        {
            image = ImageEnum.ICN_F_SM;
            image2 = ImageEnum.BG_FACELESS_LG;
        }

        // The background is added only after every row is defined, because it spans all columns
        // and rowDefinitions.Count rows. Added first, it sits beneath every other child. The
        // platform check chooses a ColorOverlayLayout or the stretched faction image.
        if (Device.RuntimePlatform != StringTable.GetString(27332))
        {
            result.Children.Add(new ColorOverlayLayout
            {
                Faction = faction
            }, 0, result.ColumnDefinitions.Count, 0, rowDefinitions.Count);
        }
        else
        {
            result.Children.Add(new CachedImageView(false)
            {
                Aspect = Aspect.Fill,
                ImageKind = image2
            }, 0, result.ColumnDefinitions.Count, 0, rowDefinitions.Count);
        }

        // The faction icon sits top-left in column 2 of row 2, and the name label shares that
        // cell, so the label's 20-unit left margin moves its text past the icon.
        result.Children.Add(new CachedImageView(false)
        {
            ImageKind = image,
            HeightRequest = 25.0,
            VerticalOptions = LayoutOptions.Start,
            HorizontalOptions = LayoutOptions.Start
        }, 2, 2);

        ThemedLabel element;

        // Add(view, left, right, top, bottom) takes exclusive right and bottom values, so the name
        // spans columns 2 and 3 of row 2, and the badge below spans column 1 in rows 2 and 3.
        result.Children.Add(element = new ThemedLabel
        {
            Text = name,
            NamedFontSize = NamedSize.Medium,
            ForegroundTheme = SkinColors.Primary1,
            LineBreakMode = LineBreakMode.NoWrap,
            Margin = new Thickness(20.0, 0.0, 0.0, 0.0),
            AutoSizing = Device.RuntimePlatform == StringTable.GetString(27352)
        }, 2, 4, 2, 3);

        result.Children.Add(new StatusBadge(50)
        {
            VerticalOptions = LayoutOptions.Start,
            ImageSource = tokenUrl,
            IsGold = isBlueToken,
            IsGoldStarVisible = isSpecOps
        }, 1, 2, 2, 4);

        // The player's own card, where name equals hud.Codename, gets no profile button. The
        // button's CommandParameter is numBots, which PresentProfileMenu casts to int.
        if (!name.Equals(hud.Codename))
        {
            result.Children.Add(new ActionButton
            {
                Content = new CachedImageView(false)
                {
                    ImageKind = ImageEnum.ICN_PROFILE,
                    Margin = new Thickness(3.0)
                },
                HeightRequest = 25.0,
                WidthRequest = 25.0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                ClickCommand = new RelayCommand(StringTable.GetString(27344), new Action<object>(PresentProfileMenu), null, null),
                CommandParameter = numBots
            }, 4, 2);
        }

        // An empty formation list sums to 0 and takes the knockout branch, as do formations whose
        // EndingBots are all 0. In that case the totals row stays empty.
        int totalBots = formations.Sum(m => m.EndingBots);

        if (totalBots <= 0)
        {
            if (!name.Equals(hud.Codename))
            {
                // The knockout image uses the badge's exact span, so it is drawn over the badge.
                // The player's own card never gets it.
                result.Children.Add(new CachedImageView(true)
                {
                    ImageKind = ImageEnum.ICN_KNOCKOUT
                }, 1, 2, 2, 4);
            }
        }
        else
        {
            result.Children.Add(new ThemedLabel
            {
                Text = SettingsStore.Instance.SettingText364,
                ForegroundTheme = SkinColors.Primary1,
                VerticalTextAlignment = TextAlignment.Center
            }, 2, 3);

            result.Children.Add(element = new ThemedLabel
            {
                Text = NumberFormatter.FormatOrDefault(totalBots, 1, StringTable.GetString(27351)),
                ForegroundTheme = SkinColors.Primary1,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.NoWrap
            }, 3, 3);
        }

        // j starts at 3 and is incremented before use, so the first formation lands in row 4, just
        // below the totals. Three formations fill rows 4, 5 and 6.
        var j = 3;

        foreach (var qr in formations)
        {
            j++;

            result.Children.Add(new CachedImageView(false)
            {
                ImageKind = FormationIcons2.GetIcon(FormationConverter.GetFormationFamilyEnum(qr.FormationFamilyId), FormationIconStatusEnum.LaunchResult),
                HeightRequest = 25.0,
                WidthRequest = 25.0,
                Margin = new Thickness(0.0, 4.0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            }, 1, j);

            result.Children.Add(element = new ThemedLabel
            {
                Text = FormationConverter.GetFormationFamilyName(qr.FormationFamilyId),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            }, 2, j);

            result.Children.Add(new ThemedLabel
            {
                Text = qr.EndingBotsText,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            }, 3, j);

            // A zero destroyed count leaves column 4 empty. A negative count is coloured Primary6
            // and a positive one SuccessLight, so -3 shows in Primary6.
            if (qr.BotsDestroyed == 0)
            {
                continue;
            }

            result.Children.Add(new ThemedLabel
            {
                Text = StringTable.GetString(27369) + qr.BotsDestroyedText + StringTable.GetString(27371),
                VerticalTextAlignment = TextAlignment.Center,
                ForegroundTheme = ((qr.BotsDestroyed < 0) ? SkinColors.Primary6 : SkinColors.SuccessLight)
            }, 4, j);
        }

        return result;
    }

    /// <summary>
    /// Opens the profile of the player whose card was tapped; the command parameter is that
    /// player's id.
    /// </summary>
    private void PresentProfileMenu(object parameter)
    {
        // The cast throws InvalidCastException unless parameter is a boxed int. From
        // BuildFormationGrid it is numBots.
        AppContext.Services.Navigation.SelectTab((int)parameter);
    }

    /// <summary>
    /// Opens the SyncLock weapon panel against the player of the tapped influence row; the command
    /// parameter is that player's id. Codename and picture come from the row's impact entry, the
    /// faction from the same player's enemy entry when the launch result lists one.
    /// </summary>
    private void AttackSyncLock(object parameter)
    {
        int playerId = (int)parameter;
        // First throws InvalidOperationException when no impact matches the id. A missing enemy
        // entry makes the faction fall back to 0.
        SyncLockImpact impact = launchState.LaunchResult.SyncLockImpacts.First(p => p.PlayerId == playerId);
        EnemyDto enemy = launchState.LaunchResult.Enemies.FirstOrDefault(p => p.PlayerId == playerId);
        AppContext.Services.Navigation.SetContext(new WeaponPanel(playerId, impact.Codename, impact.ImageUrl, enemy?.FactionId ?? 0));
    }

    private void SendLeaderMessage()
    {
        // Both social messages send the target zone's id, so launchState.TargetZone must be set.
        AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Leader, launchState.TargetZone.ZoneId);
    }

    private void SendCaptureMessage()
    {
        AppContext.Services.Navigation.SendSocialMessage(SocialMessageTypeEnum.Capture, launchState.TargetZone.ZoneId);
    }

    private void ScheduleRefresh()
    {
        // StartLoading is handed to the property notifier rather than called directly.
        // UpdateTutorial reaches this only when pageTitle is non-empty.
        AppContext.Services.PropertyNotifier.Notify(StartLoading, StringTable.GetString(27373));
    }

    private void UpdateResultText()
    {
        // A null pageTitle leaves both labels untouched, even if pageKey has changed.
        if (pageTitle == null)
        {
            return;
        }

        // Both fields get the longer of the two text lengths. A 12-character title with a
        // 30-character key gives 30 for each.
        pageIndex = Math.Max(pageTitle.Length, pageKey.Length);
        pageCount = Math.Max(pageTitle.Length, pageKey.Length);

        errorLabel.Text = pageKey;
        captionLabel.Text = pageTitle;
    }

    private void HandleLaunchPress()
    {
        // The password check comes first, so a pending password change opens the reset view even
        // when a launch is possible.
        if (launchState.MustChangePasswordBeforeLaunch)
        {
            AppContext.Services.Navigation.SetContext(new PasswordResetView());
            return;
        }

        if (launchState.IsLaunchPossible)
        {
            AppContext.Services.Animations.Glow();
            // ClearState runs before isReady is set and before launchState.Launch is called.
            ClearState();
            isReady = true;
            launchState.Launch();
        }
        else
        {
            // When a launch is not possible, the ready state is refreshed and the slide-out
            // animation plays instead.
            launchState.RefreshReadyState();
            AppContext.Services.Animations.SlideOut();
        }
    }

    private void ConfirmLaunch()
    {
        launchState.RefreshBots();
    }

    private void ConfirmOrder()
    {
        launchState.RechargeEnergy();
    }

    private void FadeIn()
    {
        // Opacity is set to 0 before the layer is made visible, so the layer does not flash at
        // full opacity before FadeInSecondaryAsync runs.
        fadeLayer.Opacity = 0.0;
        fadeLayer.IsVisible = true;
        SafeTaskRunner.RunSafelyWithCallback(FadeInSecondaryAsync, ResetRefreshMessageOpacity);
    }

    private void RunAsyncAction()
    {
        SafeTaskRunner.RunSafelyWithCallback(FadeOutThenHideSecondaryAsync, HideRefreshMessage);
    }

    private void Hide()
    {
        ShowLaunchResult(0);
    }

    internal void ShowLaunchResult(int executionIndex)
    {
        // The view hides itself and picks a default formation, then opens the panel keyed by this
        // instance's hash code. Hide passes 0 here.
        IsVisible = false;

        launchState.SelectDefaultFormation();
        AppContext.Services.Navigation.OpenPanel(GetHashCode());
        AppContext.Services.Animations.Glow();
        AppContext.Tutorial.Walkthrough.MarkStepDone(WalkthroughEnum.PurchaseRefreshGoToLaunch);

        // The dialog appears only when launching is disabled and the game state holds a forced
        // formation, whose icon is shown in Ready status.
        if (!launchState.LaunchEnabled && AppContext.GameState.NewLaunch.ForcedToLaunch != null)
        {
            AppContext.Services.Navigation.ShowDialog(
                AppContext.GameState.NewLaunch.LaunchTutorialText,
                FormationIcons2.GetIcon(AppContext.GameState.NewLaunch.ForcedToLaunch.FormationFamily, FormationIconStatusEnum.Ready),
                true,
                null);
        }
    }

    public void Dispose()
    {
        // A null bindings skips Unbind. An exception from Unbind is logged as ignorable and not
        // propagated, and the debugger breaks only when one is attached.
        try
        {
            bindings?.Unbind();
        }
        catch (Exception ex)
        {
            TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(27400) + ex.Message);
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
    }

    private void SyncLaunchEnabled()
    {
        // The busy indicator's activity mirrors LaunchEnabled, and ResetLaunchPanel forces it off.
        busyIndicator.IsActive = launchState.LaunchEnabled;
    }

    private void Refresh()
    {
        RefreshZone();
    }

    private void ShowForcedPrompt()
    {
        // The forced prompt is refreshed only while the forced-to-launch formation is not
        // selected.
        if (!launchState.ForcedToLaunchSelected)
        {
            forcedPrompt.ScheduleRefresh();
        }
    }

    private void UpdateTutorial()
    {
        // Runs only when the tutorial flag is set and contentGrid2 exists. pageKey is always
        // refreshed here, but a null pageTitle skips the notify and ScheduleRefresh and makes
        // UpdateResultText return early.
        if (launchState.ShowLaunchTutorial && contentGrid2 != null)
        {
            pageKey = launchState.LaunchResultText;

            pageTitle = launchState.ForcedToLaunchSelected ? launchState.LaunchTutorialText : null;

            if (!string.IsNullOrEmpty(pageTitle))
            {
                AppContext.Services.PropertyNotifier.Notify(ShowAsync, StringTable.GetString(27420));

                ScheduleRefresh();
            }
        }
    }

    private void ResetLaunchPanel()
    {
        busyIndicator.IsActive = false;
        forcedPrompt.ScheduleRefresh();
    }

    private void UpdateSelectedFormation()
    {
        // SelectedToLaunch is read four times in this method and must be non-null.
        badgeTile.ImageKind = FormationIcons2.GetIcon(launchState.SelectedToLaunch.FormationFamily, FormationIconStatusEnum.Ready);

        nameLabel.Text = launchState.SelectedToLaunch.DisplayName;

        // The same string wraps both sides of each cost text.
        botsIndicator.Text = string.Concat(StringTable.GetString(27427), launchState.SelectedToLaunch.BotCostText, StringTable.GetString(27427));

        energyIndicator.Text = string.Concat(StringTable.GetString(27427), launchState.SelectedToLaunch.EnergyCostText, StringTable.GetString(27427));
    }

    private void ScheduleLaunchCheck()
    {
        AppContext.Services.PropertyNotifier.Notify(OnLaunchFinished, StringTable.GetString(27429));
    }

    private void OnLaunchFinished()
    {
        // On success the launch view is updated, and on failure the content is cleared.
        if (launchState.LaunchSuccess)
        {
            UpdateLaunchView();

            // PopStat runs when XP is below 2551 or a forced launch is pending, so 3000 XP with no
            // forced launch skips it.
            if (hud.CurrentXP < 2551 || AppContext.GameState.NewLaunch.ForcedToLaunch != null)
            {
                launchState.PopStat();
            }
        }
        else
        {
            ClearContent();
        }
    }

    private void UpdateLaunchButton()
    {
        if (launchState.IsLaunchPossible)
        {
            // The button fade is started only on the change from hidden to visible, so repeated
            // calls do not restart the animation. Opacity starts at 0 and ShowLaunchButton sets it
            // to 1 after ShowPrimaryAsync completes.
            if (!busyIndicator.IsVisible)
            {
                // Both overlays are hidden before the button starts fading in.
                fadeLayer.IsVisible = false;
                hiddenOverlay.IsVisible = false;
                busyIndicator.Opacity = 0.0;
                busyIndicator.IsVisible = true;
                SafeTaskRunner.RunSafelyWithCallback(ShowPrimaryAsync, ShowLaunchButton);
            }
        }
        else if (busyIndicator.IsVisible)
        {
            busyIndicator.IsVisible = false;
        }
    }

    private void ShowLaunchButton()
    {
        // This is the completion callback for the fade that UpdateLaunchButton starts.
        busyIndicator.Opacity = 1.0;
    }
}
