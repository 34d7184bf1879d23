/*
 * Shows one mission as a bordered card: the action, title and description, three reward tiers, a
 * progress bar, the state and either an abandon or a debrief button. The constructor builds the
 * whole grid once and keeps references to the labels and images that change. Assigning Mission
 * fills those references from the record. The buttons start the cancel or collect calls using the
 * id given to the constructor, and show a status overlay over the button area that fades in. Each
 * refresh of Mission passes the matching fade-out to the property notifier.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
	/// <summary>
	/// The rows and columns set in BuildLayout are fixed, and every child is placed by index. Any
	/// change to the row or column lists shifts the placement of everything below it.
	/// </summary>
	public class MissionCard : Xamarin.Forms.Grid
	{
		private CachedImageView actionIcon;
		private Xamarin.Forms.Label actionLabel;
		private Xamarin.Forms.Label titleLabel;
		private Xamarin.Forms.Label descriptionLabel;
		private Xamarin.Forms.Label threeStarTimeLabel;
		private CachedImageView threeStarRewardIcon;
		private Xamarin.Forms.Label threeStarRewardLabel;
		private Xamarin.Forms.Label twoStarTimeLabel;
		private CachedImageView twoStarRewardIcon;
		private Xamarin.Forms.Label twoStarRewardLabel;
		private Label oneStarTimeLabel;
		private CachedImageView oneStarRewardIcon;
		private Label oneStarRewardLabel;
		private Label elapsedLabel;
		private SplitProgressBar progressBar;
		private ActionButton abandonButton;
		private ActionButton debriefButton;
		private Xamarin.Forms.Label statusLabel;
		private Xamarin.Forms.Label stateLabel;
		
		/// <summary>
		/// The bindable property defaults to null and binds one way. Its change callback writes the
		/// new value back through the Mission setter, and that second pass is what refreshes the
		/// labels.
		/// </summary>
		public static readonly BindableProperty MissionProperty = BindableProperty.Create(StringTable.GetString(23701), typeof (Zennorio.Client.Models.Svc.MissionRecord), typeof (MissionCard), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => ((MissionCard) bindable).Mission = (Zennorio.Client.Models.Svc.MissionRecord) newValue);
		public Zennorio.Client.Models.Svc.MissionRecord Mission
		{
			get
			{
				return (Zennorio.Client.Models.Svc.MissionRecord) GetValue(MissionCard.MissionProperty);
			}
			set
			{
				// The setter runs in two passes. On a new value it only stores it, which raises
				// the property-changed callback. That callback calls the setter again with the
				// now-equal value, and this time the code falls through to update the view.
				if (!Equals(GetValue(MissionCard.MissionProperty), value))
				{
					SetValue(MissionCard.MissionProperty, value);
					// Returning here keeps the labels from being filled twice. They are filled on
					// the re-entrant call instead.
					return;
				}
				// A null value leaves the labels as they are, so whatever was shown before stays on screen.
				Zennorio.Client.Models.Svc.MissionRecord mission = value;
				
				if (mission != null)
				{
					actionIcon.ImageKind = MissionIcons.GetMissionIcon(mission.Parameters.ActionEnum);
					actionLabel.Text = MissionActionLabels.GetActionLabel(mission.Parameters.ActionEnum);
					titleLabel.Text = mission.Parameters.Title;
					descriptionLabel.Text = mission.Parameters.Description;
					threeStarTimeLabel.Text = mission.Parameters.ThreeStarTimespanText;
					threeStarRewardIcon.ImageKind = mission.Parameters.ThreeStarRewardImageEnum;
					threeStarRewardLabel.Text = NumberFormatter.FormatOrDefault(mission.Parameters.ThreeStarRewardQty, 0, StringTable.GetString(23691));
					twoStarTimeLabel.Text = mission.Parameters.TwoStarTimespanText;
					twoStarRewardIcon.ImageKind = mission.Parameters.TwoStarRewardImageEnum;
					twoStarRewardLabel.Text = NumberFormatter.FormatOrDefault(mission.Parameters.TwoStarRewardQty, 0, StringTable.GetString(23691));
					oneStarTimeLabel.Text = mission.Parameters.OneStarTimespanText;
					oneStarRewardIcon.ImageKind = mission.Parameters.OneStarRewardImageEnum;
					oneStarRewardLabel.Text = NumberFormatter.FormatOrDefault(mission.Parameters.OneStarRewardQty, 0, StringTable.GetString(23691));
					progressBar.Progress = mission.MissionProgressPercent;
					progressBar.SecondaryText = NumberFormatter.FormatOrDefault(mission.CurrentCount, 1, StringTable.GetString(23691));
					progressBar.TertiaryText = NumberFormatter.FormatOrDefault(mission.Parameters.TargetCount, 1, StringTable.GetString(23691));
					elapsedLabel.Text = mission.TimeElapsedText;
					// Only CompletePendingDebrief shows the debrief button. Every other state
					// shows the abandon button, and the two buttons share the same grid cells.
					if (mission.MissionState != MissionStateEnum.CompletePendingDebrief)
					{
						abandonButton.IsVisible = true;
						
						debriefButton.IsVisible = false;
						
						// The state text is replaced on each refresh. Its prefix comes from
						// settings text chosen by the branch, followed by a fixed string-table
						// suffix.
						stateLabel.Text = SettingsStore.Instance.SettingText213 + StringTable.GetString(23693);
					}
					else
					{
						abandonButton.IsVisible = false;
						
						debriefButton.IsVisible = true;
						
						stateLabel.Text = SettingsStore.Instance.SettingText183 + StringTable.GetString(23693);
					}
					// HideStatus goes to the same property notifier that receives ShowStatus in
					// the click handlers. Showing and hiding the status overlay therefore both
					// pass through it.
					AppContext.Services.PropertyNotifier.Notify(new Action(this.HideStatus), StringTable.GetString(23695));
				}
			}
		}
		
		/// <summary>
		/// The id is kept separately from the bound Mission record. The cancel and collect calls
		/// use only this id, so it must match the record bound later.
		/// </summary>
		public MissionCard(int missionId)
		{
			this.missionId = missionId;
			this.BuildLayout();
		}
		
		private void BuildLayout()
		{
			// The vertical margin of 15 on each side separates stacked cards.
			base.Margin = new Thickness(0.0, 15.0);
			
			// There are five columns. Column 0 and column 4 are 1-unit strips that hold the side
			// borders. Columns 1 and 2 size to their content, and column 3 takes the remaining
			// width. The content spans columns 1 to 3.
			base.ColumnDefinitions = new ColumnDefinitionCollection
			{new ColumnDefinition
			{
				Width = new GridLength(1.0)
			}, new ColumnDefinition
			{
				Width = GridLength.Auto
			}, new ColumnDefinition
			{
				Width = GridLength.Auto
			}, new ColumnDefinition
			{
				Width = new GridLength(1.0, GridUnitType.Star)
			}, new ColumnDefinition
			{
				Width = new GridLength(1.0)
			}};
			// There are eleven rows: header, title, description, three reward tiers, progress
			// caption, progress bar, state, elapsed time, and a final 1-unit row for the bottom
			// border.
			base.RowDefinitions = new RowDefinitionCollection
				{new RowDefinition
				{
					Height = new GridLength(40.0)
				}, new RowDefinition
				{
					Height = new GridLength(30.0)
				}, new RowDefinition
				{
					Height = new GridLength(50.0)
				}, new RowDefinition
				{
					Height = new GridLength(30.0)
				}, new RowDefinition
				{
					Height = new GridLength(30.0)
				}, new RowDefinition
				{
					Height = new GridLength(30.0)
				}, new RowDefinition
				{
					Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default))
				}, new RowDefinition
				{
					Height = new GridLength(20.0)
				}, new RowDefinition
				{
					Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Default))
				}, new RowDefinition
				{
					Height = new GridLength(20.0)
				}, new RowDefinition
				{
					Height = new GridLength(1.0)
				}};
			// The grid's Children.Add takes left, right, top and bottom with the right and bottom
			// ends exclusive. Using the counts here spans every column in the last row only, which
			// draws the bottom border.
			base.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
			}, 0, base.ColumnDefinitions.Count, base.RowDefinitions.Count - 1, base.RowDefinitions.Count);
			base.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
			}, 0, 1, 0, base.RowDefinitions.Count);
			base.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1)
			}, base.ColumnDefinitions.Count - 1, base.ColumnDefinitions.Count, 0, base.RowDefinitions.Count);
			
			// On the platform matched by this string, the header is drawn as a filled box with
			// four 1-unit edge lines. On any other platform, a stretched image fills the header
			// row instead.
			if (Device.RuntimePlatform == StringTable.GetString(23625))
			{
				base.Children.Add(new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary4)
				}, 0, base.ColumnDefinitions.Count, 0, 1);
				base.Children.Add(new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
					WidthRequest = 1.0, HorizontalOptions = LayoutOptions.Start
				}, 0, base.ColumnDefinitions.Count, 0, 1);
				base.Children.Add(new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1),
					WidthRequest = 1.0, HorizontalOptions = LayoutOptions.End
				}, 0, base.ColumnDefinitions.Count, 0, 1);
				base.Children.Add(new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1), VerticalOptions = LayoutOptions.Start,
					HeightRequest = 1.0
				}, 0, base.ColumnDefinitions.Count, 0, 1);
				base.Children.Add(new BoxView
				{
					Color = SkinColorPalette.GetSkinColor(SkinColors.Secondary1), VerticalOptions = LayoutOptions.End,
					HeightRequest = 1.0
				}, 0, base.ColumnDefinitions.Count, 0, 1);
			}
			else
				base.Children.Add(new CachedImageView(false)
				{ImageKind = ImageEnum.BTN_PURCHASE, Aspect = Aspect.Fill}, 0, base.ColumnDefinitions.Count, 0, 1);
			
			// The icon is 30 wide and aligned to the start of columns 1 to 3.
			actionIcon = new CachedImageView(false)
			{
				Aspect = Aspect.AspectFit, WidthRequest = 30.0, HeightRequest = 30.0,
				HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center
			};
			base.Children.Add(actionIcon, 1, 4, 0, 1);
			actionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			actionLabel.VerticalTextAlignment = TextAlignment.Center;
			// The 40-unit left margin moves the action text past the 30-wide icon that shares its
			// cell.
			actionLabel.Margin = new Thickness(40.0, 0.0, 0.0, 0.0);
			base.Children.Add(actionLabel, 1, 4, 0, 1);
			
			titleLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			titleLabel.VerticalTextAlignment = TextAlignment.Center;
			// Tail truncation keeps a long title on its single 30-unit row.
			titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
			base.Children.Add(titleLabel, 1, 4, 1, 2);
			// The 1-unit line sits at the bottom of the title row and underlines the title.
			base.Children.Add(new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1.0,
				VerticalOptions = LayoutOptions.End
			}, 1, 4, 1, 2);
			
			descriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			base.Children.Add(descriptionLabel, 1, 4, 2, 3);
			
			threeStarTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
			// The two-argument Add places a child at column then row, so this is column 1, row 3
			// (the three-star tier).
			base.Children.Add(threeStarTimeLabel, 1, 3);
			base.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_COM_STAR_LIKED, HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 20.0, HeightRequest = 20.0
			}, 2, 3);
			// The stars share one cell and are spaced by left margins of 0, 25 and 50. With a
			// width of 20 each, this leaves 5 units between them.
			base.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_COM_STAR_LIKED, HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 20.0, HeightRequest = 20.0, Margin = new Thickness(25.0, 0.0, 0.0, 0.0)
			}, 2, 3);
			base.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_COM_STAR_LIKED, HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 20.0, HeightRequest = 20.0, Margin = new Thickness(50.0, 0.0, 0.0, 0.0)
			}, 2, 3);
			threeStarRewardLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
			// The 25-unit right margin leaves room for the 20-wide reward icon, which is aligned
			// to the end of the same cell.
			threeStarRewardLabel.Margin = new Thickness(0.0, 0.0, 25.0, 0.0);
			base.Children.Add(threeStarRewardLabel, 3, 3);
			threeStarRewardIcon = new CachedImageView(false)
			{
				WidthRequest = 20.0, HeightRequest = 20.0,
				HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center
			};
			base.Children.Add(threeStarRewardIcon, 3, 3);
			
			twoStarTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
			base.Children.Add(twoStarTimeLabel, 1, 4);
			base.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_COM_STAR_LIKED, HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 20.0, HeightRequest = 20.0
			}, 2, 4);
			base.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_COM_STAR_LIKED, HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 20.0, HeightRequest = 20.0, Margin = new Thickness(25.0, 0.0, 0.0, 0.0)
			}, 2, 4);
			twoStarRewardLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
			twoStarRewardLabel.Margin = new Thickness(0.0, 0.0, 25.0, 0.0);
			base.Children.Add(twoStarRewardLabel, 3, 4);
			twoStarRewardIcon = new CachedImageView(false)
			{
				WidthRequest = 20.0, HeightRequest = 20.0,
				HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center
			};
			base.Children.Add(twoStarRewardIcon, 3, 4);
			
			oneStarTimeLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Center);
			base.Children.Add(oneStarTimeLabel, 1, 5);
			base.Children.Add(new CachedImageView(false)
			{
				ImageKind = ImageEnum.ICN_COM_STAR_LIKED, HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 20.0, HeightRequest = 20.0
			}, 2, 5);
			oneStarRewardLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.End, TextAlignment.Center);
			oneStarRewardLabel.Margin = new Thickness(0.0, 0.0, 25.0, 0.0);
			base.Children.Add(oneStarRewardLabel, 3, 5);
			oneStarRewardIcon = new CachedImageView(false)
			{
				WidthRequest = 20.0, HeightRequest = 20.0,
				HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center
			};
			base.Children.Add(oneStarRewardIcon, 3, 5);
			
			// This caption is fixed when the card is built. The Mission setter never changes it.
			Label progressTitleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText193 + StringTable.GetString(23647),
				NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			base.Children.Add(progressTitleLabel, 1, 4, 6, 7);
			// Its fill and segment colours are the same skin colour.
			progressBar = new SplitProgressBar(SplitProgressBar.Placement.None)
			{
				FillColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3),
				SegmentColor = SkinColorPalette.GetSkinColor(SkinColors.Primary3)
			};
			base.Children.Add(progressBar, 1, 4, 7, 8);
			// This starting text matches the text for non-debrief states. A bound mission replaces
			// it.
			stateLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText213 + StringTable.GetString(23647),
				NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			base.Children.Add(stateLabel, 1, 4, 8, 9);
			elapsedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
			base.Children.Add(elapsedLabel, 1, 4, 9, 10);
			
			// The button's text is upper-cased settings text. It is drawn in the alert colour and
			// clicks go through a RelayCommand to OnAbandonClicked.
			abandonButton = new ActionButton
			{
				HeightRequest = 30.0, HorizontalOptions = LayoutOptions.End,
				Content = SettingsStore.Instance.SettingText592.ToUpper(),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
				BorderColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1),
				ClickCommand = new RelayCommand(StringTable.GetString(23623), new Action(this.OnAbandonClicked), null, null)
			};
			// It spans rows 8 and 9 and is aligned to the end, so it sits beside the state and
			// elapsed labels on their right.
			base.Children.Add(abandonButton, 1, 4, 8, 10);
			debriefButton = new ActionButton
			{
				HeightRequest = 30.0, HorizontalOptions = LayoutOptions.End,
				Content = SettingsStore.Instance.Text107.ToUpper(),
				ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				ClickCommand = new RelayCommand(StringTable.GetString(23617), new Action(this.OnDebriefClicked), null, null)
			};
			// It occupies the same cells as the abandon button. The Mission setter makes sure only
			// one of the two is visible.
			base.Children.Add(debriefButton, 1, 4, 8, 10);
			
			statusLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
				SkinColors.Background3, TextAlignment.Center, TextAlignment.Center);
			statusLabel.IsVisible = false;
			// The status label covers the same cells as the buttons and is added after them, so
			// when shown it covers them. It starts hidden until ShowStatus runs.
			base.Children.Add(statusLabel, 1, 4, 8, 10);
		}
		
		private void OnAbandonClicked()
		{
			// Abandoning never happens directly. A confirmation dialog is shown, and its answer is
			// passed to OnAbandonConfirmed.
			AppContext.Services.Navigation.SetContext(new ConfirmDialog(SettingsStore.Instance.SettingText163, SettingsStore.Instance.ConfirmText, SettingsStore.Instance.CancelText, new Action<bool>(this.OnAbandonConfirmed)));
		}
		
		private void OnAbandonConfirmed(bool confirmed)
		{
			// A launch check is scheduled whether the user confirmed or cancelled.
			AppContext.Services.Navigation.ScheduleLaunchCheck();
			if (confirmed)
			{
				// The status text is set before ShowStatus is passed to the notifier, so the
				// overlay fades in with the right text.
				this.statusLabel.Text = SettingsStore.Instance.SettingText153.ToUpper();
				AppContext.Services.PropertyNotifier.Notify(new Action(this.ShowStatus), StringTable.GetString(23633));
				
				// The cancel call uses the id from the constructor, not the bound Mission record.
				AppContext.GameState.Missions.CancelMission(this.missionId);
			}
		}
		
		private void OnDebriefClicked()
		{
			// The same pattern as a confirmed abandon applies: set the text, pass ShowStatus to
			// the notifier, then ask the mission collection to collect this id.
			this.statusLabel.Text = SettingsStore.Instance.SettingText173.ToUpper();
			AppContext.Services.PropertyNotifier.Notify(new Action(this.ShowStatus), StringTable.GetString(23652));
			
			AppContext.GameState.Missions.CollectMission(this.missionId);
		}
		
		private void ShowStatus()
		{
			// Opacity is set to zero before the label is made visible, so the fade starts from
			// fully transparent and does not flash.
			this.statusLabel.Opacity = 0.0;
			this.statusLabel.IsVisible = true;
			// The fade runs through SafeTaskRunner with OnStatusShown as its callback, which sets
			// the opacity to 1 once more.
			SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.FadeInStatusAsync), new Action(this.OnStatusShown));
		}
		
		private void HideStatus()
		{
			// This mirrors ShowStatus. It fades out with OnStatusHidden as the callback, which
			// sets the hidden state once more.
			SafeTaskRunner.RunSafelyWithCallback(new Func<Task>(this.FadeOutStatusAsync), new Action(this.OnStatusHidden));
		}
		
		private async Task FadeInStatusAsync()
		{
			// FadeTo animates the opacity to 1 over 250 milliseconds with cubic easing in and out.
			await this.statusLabel.FadeTo(1.0, 250, Easing.CubicInOut);
		}
		
		private void OnStatusShown()
		{
			this.statusLabel.Opacity = 1.0;
		}
		
		private async Task FadeOutStatusAsync()
		{
			await this.statusLabel.FadeTo(0.0, 250, Easing.CubicInOut);
			// The label is hidden only after the fade finishes, so it does not disappear in the
			// middle of the animation.
			this.statusLabel.IsVisible = false;
		}
		
		private void OnStatusHidden()
		{
			// This sets both opacity and visibility, so the next ShowStatus starts from the same
			// hidden state.
			this.statusLabel.Opacity = 0.0;
			this.statusLabel.IsVisible = false;
		}
		
		/// <summary>
		/// This field is set once in the constructor. It is read only by the cancel and collect
		/// calls.
		/// </summary>
		private int missionId;
	}
}
