/*
 * Builds a tappable, bordered button on a one-cell Grid whose children stack in the order they are
 * added: the content (a label or a view), a hidden highlight overlay, four 1-unit border lines,
 * and a nearly invisible tap target on top. Setting Content rebuilds that stack and re-raises the
 * tap target. A tap goes from OnTapped to DoClickAsync, which plays a sound, then either stops the
 * busy wobble or shows press feedback, and then runs ClickCommand when IsActive or DisabledCommand
 * when not. Paired enabled and disabled colors are bindable properties, and ApplyActiveState
 * applies the set chosen by IsActive to text, borders, images and background. ScheduleRefresh
 * starts a looping wobble that runs until IsBusy is cleared by ResetBusy, a tap or
 * ClearClickHandlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal class ActionButton : Grid
	{
		/// <summary>
		/// Non-null only while Content holds a string; setting a View as Content nulls it, and the
		/// FontSize setter forwards to it only while it exists.
		/// </summary>
		protected ThemedLabel TextLabel;
		private List<BoxView> borders;
		private RelayCommand clickCommand;
		private RelayCommand disabledCommand;
		/// <summary>
		/// Created once by SetupClick and then reused; each Content set removes it and adds it
		/// again so it stays the topmost child and catches the taps.
		/// </summary>
		private BoxView tapTarget;
		public const int DefaultHeight = 35;
		private string title;
		/// <summary>
		/// Size seen by the last OnSizeChanged pass, so that border margins are recomputed only
		/// when Width or Height has actually changed.
		/// </summary>
		private double lastWidth;
		private double lastHeight;
		/// <summary>
		/// Highlight overlay, kept at opacity 0 except during press feedback; Content fills it
		/// through CreateHighlight when it is null.
		/// </summary>
		private View contentView;
		private NamedSize fontSize;
		/// <summary>
		/// Last value passed to Content; the Content getter returns Children instead.
		/// </summary>
		private object content;
		public static readonly BindableProperty BordersVisibleProperty;
		/// <summary>
		/// True for the span of one DoClickAsync, so a tap that arrives while a click is still
		/// running returns at once.
		/// </summary>
		protected bool ClickInProgress;
		public static readonly BindableProperty CommandParameterProperty;
		public static readonly BindableProperty ClickSoundDisabledProperty;
		public static readonly BindableProperty ScaleFeedbackDisabledProperty;
		public static readonly BindableProperty ForegroundColorProperty;
		public static readonly BindableProperty DisabledForegroundColorProperty;
		public static readonly BindableProperty EnabledBackgroundColorProperty;
		public static readonly BindableProperty DisabledBackgroundColorProperty;
		public static readonly BindableProperty BorderColorProperty;
		public static readonly BindableProperty DisabledBorderColorProperty;
		public static readonly BindableProperty OverlayColorProperty;
		public static readonly BindableProperty IsInteractiveProperty;
		private bool isInitialized;
		public static readonly BindableProperty IsActiveProperty;
		/// <summary>
		/// Polled by the RefreshAsync loop after each animation step; clearing it ends the wobble.
		/// </summary>
		private bool isBusy;
		/// <summary>
		/// Resting rotation in degrees; the wobble swings 3 degrees each side of it and settles
		/// back on it.
		/// </summary>
		private double rotationOffset;

		private List<BoxView> Borders
		{
			get
			{
				return borders;
			}
			set
			{
				borders = value;
			}
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			// Acts only when the runtime platform equals that string-table entry and borders are
			// shown; on any other platform the End-aligned lines keep their default margins.
			if (Device.RuntimePlatform != StringTable.GetString(21915) || !BordersVisible)
			{
				return;
			}

			if (lastHeight == Height && lastWidth == Width)
			{
				return;
			}

			lastHeight = Height;
			lastWidth = Width;
			// The End-aligned lines are pushed into place with a leading margin, e.g. Width 120
			// gives a left margin of 119, so the right line covers x 119 to 120.
			foreach (BoxView border in Borders)
			{
				if (border.HorizontalOptions.Equals(LayoutOptions.End) && Width > 0d)
				{
					border.Margin = new Thickness(Width - 1d, 0d, 0d, 0d);
				}

				// Same idea for the bottom line: at the default height of 35 the top margin is 34.
				if (border.VerticalOptions.Equals(LayoutOptions.End) && Height > 0d)
				{
					border.Margin = new Thickness(0d, Height - 1d, 0d, 0d);
				}
			}
		}

		public ActionButton()
		{
			InitializeLayout();
		}

		/// <summary>
		/// Runs from the constructor: one star row and one star column, so every child laid out
		/// with the full span fills the button; then the default skin colors are applied.
		/// </summary>
		public void InitializeLayout()
		{
			ColumnSpacing = 0d;
			RowSpacing = 0d;
			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition
				{
					Width = new GridLength(1d, GridUnitType.Star)
				}
			};
			RowDefinitions = new RowDefinitionCollection
			{
				new RowDefinition
				{
					Height = new GridLength(1d, GridUnitType.Star)
				}
			};
			HeightRequest = DefaultHeight;
			Color primary = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
			Color disabled = SkinColorPalette.GetSkinColor(SkinColors.Disabled);
			Color transparent = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
			BordersVisible = true;
			EnabledBackgroundColor = transparent;
			DisabledBackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.DisabledBackground);
			ForegroundColor = primary;
			DisabledForegroundColor = disabled;
			BorderColor = primary;
			DisabledBorderColor = disabled;
			IsInteractive = true;
			// Set before any highlight exists, so the highlight later built by CreateHighlight
			// reads this value.
			OverlayColor = primary;
		}

		public View ContentView
		{
			get
			{
				return contentView;
			}
			set
			{
				try
				{
					// Failures while removing the old overlay are swallowed, with a break only
					// under a debugger, so the new view is still assigned and added.
					if (contentView != null && Children.Contains(contentView))
					{
						Children.Remove(contentView);
					}
				}
				catch (Exception)
				{
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}
				}

				contentView = value;
				if (contentView != null)
				{
					// Hidden on arrival; DoClickAsync makes it visible only while it plays press
					// feedback.
					contentView.Opacity = 0d;
					Children.Add(contentView, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
				}
			}
		}

		public virtual NamedSize FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				fontSize = value;
				if (TextLabel != null)
				{
					TextLabel.NamedFontSize = fontSize;
				}
			}
		}

		public virtual object Content
		{
			get
			{
				return Children;
			}
			set
			{
				// Children are placed at cell 0,0, so a grid with extra rows or columns stops here
				// under a debugger and then carries on.
				if (ColumnDefinitions.Count > 1 || RowDefinitions.Count > 1)
				{
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}
				}

				bool addHighlight = false;
				content = value;
				if (content != null)
				{
					// A string reuses the existing label and only swaps its text; the stack is
					// cleared and rebuilt only the first time a label is needed.
					if (content is string text)
					{
						if (TextLabel == null)
						{
							addHighlight = true;
							Children.Clear();
							TextLabel = CreateLabel();
							Children.Add(TextLabel, 0, 0);
						}

						TextLabel.Text = text;
					}
					else if (content is View view)
					{
						// A View replaces everything, so the highlight, borders and tap target
						// must all be put back further down.
						addHighlight = true;
						Children.Clear();
						Children.Add(view, 0, 0);
						TextLabel = null;
					}
					else if (Debugger.IsAttached)
					{
						Debugger.Break();
					}
				}

				// The highlight is created only once; after that it is re-added only when the
				// children were cleared.
				if (contentView == null)
				{
					addHighlight = true;
					contentView = CreateHighlight();
				}

				contentView.Opacity = 0d;
				// addHighlight is true only when the children were cleared or a new highlight was
				// made, which keeps the overlay from being added twice.
				if (addHighlight)
				{
					Children.Add(contentView, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
				}

				// BuildBorders and SetupClick run on every Content set. BuildBorders only re-adds
				// missing lines once borders exist. SetupClick reuses the tap target and puts it on top.
				BuildBorders();
				SetupClick();
			}
		}

		/// <summary>
		/// 15-unit side margins and NoWrap keep the title on one line, with its color taken from
		/// ForegroundColor as it stands at creation time.
		/// </summary>
		protected ThemedLabel CreateLabel() => new ThemedLabel
		{
			NamedFontSize = fontSize,
			HorizontalTextAlignment = TextAlignment.Center,
			VerticalTextAlignment = TextAlignment.Center,
			Margin = new Thickness(15d, 0d),
			TextColor = ForegroundColor,
			LineBreakMode = LineBreakMode.NoWrap
		};

		protected BoxView CreateHighlight() => new BoxView
		{
			Opacity = 0d,
			Color = OverlayColor
		};

		/// <summary>
		/// Moving the tap target to the end of Children puts it above content, highlight and
		/// borders, so taps reach its recognizer and not the views below it.
		/// </summary>
		protected virtual void SetupClick()
		{
			if (tapTarget != null)
			{
				Children.Remove(tapTarget);
				Children.Add(tapTarget, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
				return;
			}

			// Alpha 0.001 leaves the target close to invisible; its recognizer runs OnTapped.
			tapTarget = new BoxView
			{
				Color = Color.FromRgba(0d, 0d, 0d, 0.001)
			};
			tapTarget.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new RelayCommand(StringTable.GetString(21907), new Action(OnTapped), null, null)
			});
			Children.Add(tapTarget, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
		}

		/// <summary>
		/// Border color is transparent when BordersVisible is false; otherwise BorderColor or
		/// DisabledBorderColor is picked by IsActive.
		/// </summary>
		protected virtual void BuildBorders()
		{
			Color color = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
			if (BordersVisible)
			{
				color = IsActive ? BorderColor : DisabledBorderColor;
			}

			// Once the lines exist they are only re-added where missing, and their color is not
			// recomputed here; the color callbacks and SetIsEnabledOnBorders keep it current.
			if ((Borders?.Count ?? 0) != 0)
			{
				foreach (BoxView border in Borders)
				{
					if (!Children.Contains(border))
					{
						Children.Add(border, 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
					}
				}

				return;
			}

			// Four 1-unit lines, top and bottom by vertical alignment and left and right by
			// horizontal alignment, each spanning the whole cell.
			Borders = new List<BoxView>();
			Borders.Add(new BoxView
			{
				Color = color,
				IsVisible = BordersVisible,
				HeightRequest = 1d,
				VerticalOptions = LayoutOptions.Start
			});
			Borders.Add(new BoxView
			{
				Color = color,
				IsVisible = BordersVisible,
				HeightRequest = 1d,
				VerticalOptions = LayoutOptions.End
			});
			Borders.Add(new BoxView
			{
				Color = color,
				IsVisible = BordersVisible,
				WidthRequest = 1d,
				HorizontalOptions = LayoutOptions.Start
			});
			Borders.Add(new BoxView
			{
				Color = color,
				IsVisible = BordersVisible,
				WidthRequest = 1d,
				HorizontalOptions = LayoutOptions.End
			});
			Children.Add(Borders[0], 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
			Children.Add(Borders[1], 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
			Children.Add(Borders[2], 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
			Children.Add(Borders[3], 0, ColumnDefinitions.Count, 0, RowDefinitions.Count);
		}

		public bool BordersVisible
		{
			get
			{
				return (bool)GetValue(BordersVisibleProperty);
			}
			// Line visibility is synced only through this CLR setter; a binding or a direct
			// SetValue stores the value without touching existing lines, because the property has
			// no change callback.
			set
			{
				SetValue(BordersVisibleProperty, value);
				if (Borders != null)
				{
					foreach (BoxView border in Borders)
					{
						border.IsVisible = value;
					}
				}
			}
		}

		/// <summary>
		/// DoClickAsync calls this on active taps unless ClickSoundDisabled is set; inactive taps
		/// call PlayDisabledClickSound instead.
		/// </summary>
		protected virtual void PlayClickSound() => AppContext.Services.Animations.ResetPose();

		private void PlayDisabledClickSound() => AppContext.Services.Animations.FadeIn();

		/// <summary>
		/// Order: the reentry guard, then the sound, then either stopping the wobble or press
		/// feedback, then the command. Feedback errors are traced and swallowed, while command
		/// errors are reported and rethrown.
		/// </summary>
		protected virtual async Task DoClickAsync()
		{
			await Task.Delay(0);
			if (ClickInProgress)
			{
				return;
			}

			try
			{
				ClickInProgress = true;
				if (!ClickSoundDisabled)
				{
					if (IsActive)
					{
						PlayClickSound();
					}
					else
					{
						PlayDisabledClickSound();
					}
				}

				// A tap during the wobble only stops it; no scale or highlight feedback is shown
				// for that tap.
				if (IsBusy)
				{
					ResetBusy();
				}
				else if (!ScaleFeedbackDisabled)
				{
					// Shrinks to 0.9 and shows the highlight, then hands SafeTaskRunner the
					// animated 200 ms reset together with a direct reset after a 200 ms delay.
					if (ContentView != null)
					{
						ContentView.Opacity = 1d;
						Scale = 0.9d;
						SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(RunPressFadeAsync), new Func<Task>(RunDelayedResetAsync));
					}
					else
					{
						// Without a highlight only the scale dips and recovers.
						Scale = 0.9d;
						SafeTaskRunner.RunSafelyWithFallback(new Func<Task>(RunScaleResetAsync), new Func<Task>(RunDelayedScaleResetAsync));
					}
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(43676) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}

			try
			{
				// The active flag picks exactly one command; with no command for the current state
				// the tap has no action beyond its feedback.
				if (clickCommand != null && IsActive)
				{
					clickCommand.Execute(CommandParameter);
				}
				else if (disabledCommand != null && !IsActive)
				{
					disabledCommand.Execute(CommandParameter);
				}
			}
			catch (Exception ex)
			{
				AppContext.Services.Errors.ReportError(StringTable.GetString(43684), ex);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				// Rethrown after reporting; OnTapped hands this task to
				// SafeTaskRunner.FireAndForget, which receives the fault.
				throw;
			}
			finally
			{
				// Cleared here even when the command throws, so later taps are not blocked.
				ClickInProgress = false;
			}
		}

		public object CommandParameter
		{
			get
			{
				return GetValue(CommandParameterProperty);
			}
			set
			{
				SetValue(CommandParameterProperty, value);
			}
		}

		private static void OnCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
		{
		}

		public virtual RelayCommand ClickCommand
		{
			get
			{
				return clickCommand;
			}
			set
			{
				clickCommand = value;
			}
		}

		public RelayCommand DisabledCommand
		{
			get
			{
				return disabledCommand;
			}
			set
			{
				disabledCommand = value;
			}
		}

		public bool ClickSoundDisabled
		{
			get
			{
				return (bool)GetValue(ClickSoundDisabledProperty);
			}
			set
			{
				SetValue(ClickSoundDisabledProperty, value);
			}
		}

		public bool ScaleFeedbackDisabled
		{
			get
			{
				return (bool)GetValue(ScaleFeedbackDisabledProperty);
			}
			set
			{
				SetValue(ScaleFeedbackDisabledProperty, value);
			}
		}

		public Color ForegroundColor
		{
			get
			{
				return (Color)GetValue(ForegroundColorProperty);
			}
			set
			{
				SetValue(ForegroundColorProperty, value);
			}
		}

		/// <summary>
		/// Ignores its argument: SetIsEnabledOnText reads the ForegroundColor property, which is
		/// already stored when the change callback runs, and nothing happens while the button is
		/// inactive.
		/// </summary>
		public void ApplyForegroundColor(Color color)
		{
			if (IsActive)
			{
				SetIsEnabledOnText(IsActive);
			}
		}

		/// <summary>
		/// Each color callback forwards to its Apply method, which acts only when that color
		/// belongs to the current IsActive state.
		/// </summary>
		private static void OnForegroundColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is Color color)
			{
				button.ApplyForegroundColor(color);
			}
		}

		public Color DisabledForegroundColor
		{
			get
			{
				return (Color)GetValue(DisabledForegroundColorProperty);
			}
			set
			{
				SetValue(DisabledForegroundColorProperty, value);
			}
		}

		public void ApplyDisabledForegroundColor(Color color)
		{
			if (!IsActive)
			{
				SetIsEnabledOnText(IsActive);
			}
		}

		private static void OnDisabledForegroundColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is Color color)
			{
				button.ApplyDisabledForegroundColor(color);
			}
		}

		public Color EnabledBackgroundColor
		{
			get
			{
				return (Color)GetValue(EnabledBackgroundColorProperty);
			}
			set
			{
				SetValue(EnabledBackgroundColorProperty, value);
			}
		}

		/// <summary>
		/// Only the enabled background applies while active; e.g. setting DisabledBackgroundColor
		/// on an active button leaves BackgroundColor unchanged until IsActive turns false.
		/// </summary>
		public void ApplyEnabledBackgroundColor(Color color)
		{
			if (IsActive)
			{
				BackgroundColor = color;
			}
		}

		private static void OnEnabledBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is Color color)
			{
				button.ApplyEnabledBackgroundColor(color);
			}
		}

		public Color DisabledBackgroundColor
		{
			get
			{
				return (Color)GetValue(DisabledBackgroundColorProperty);
			}
			set
			{
				SetValue(DisabledBackgroundColorProperty, value);
			}
		}

		public void ApplyDisabledBackgroundColor(Color color)
		{
			if (!IsActive)
			{
				BackgroundColor = color;
			}
		}

		private static void OnDisabledBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is Color color)
			{
				button.ApplyDisabledBackgroundColor(color);
			}
		}

		public Color BorderColor
		{
			get
			{
				return (Color)GetValue(BorderColorProperty);
			}
			set
			{
				SetValue(BorderColorProperty, value);
			}
		}

		/// <summary>
		/// Recolors existing lines only while active; before BuildBorders has run there is nothing
		/// to color.
		/// </summary>
		public void ApplyBorderColor(Color color)
		{
			if (IsActive && Borders != null)
			{
				foreach (BoxView border in Borders)
				{
					border.Color = color;
				}
			}
		}

		private static void OnBorderColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is Color color)
			{
				button.ApplyBorderColor(color);
			}
		}

		public Color DisabledBorderColor
		{
			get
			{
				return (Color)GetValue(DisabledBorderColorProperty);
			}
			set
			{
				SetValue(DisabledBorderColorProperty, value);
			}
		}

		public void ApplyDisabledBorderColor(Color color)
		{
			if (!IsActive && Borders != null)
			{
				foreach (BoxView border in Borders)
				{
					border.Color = color;
				}
			}
		}

		private static void OnDisabledBorderColorChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is Color color)
			{
				button.ApplyDisabledBorderColor(color);
			}
		}

		public Color OverlayColor
		{
			get
			{
				return (Color)GetValue(OverlayColorProperty);
			}
			// The live highlight is recolored only through this CLR setter; a binding updates the
			// stored value alone, and that value is used only by a later CreateHighlight.
			set
			{
				if (ContentView is BoxView highlight)
				{
					highlight.Color = value;
				}

				SetValue(OverlayColorProperty, value);
			}
		}

		public bool IsInteractive
		{
			get
			{
				return (bool)GetValue(IsInteractiveProperty);
			}
			set
			{
				SetValue(IsInteractiveProperty, value);
			}
		}

		/// <summary>
		/// Has an effect only once IsInitialized is true; before that, text colors come only from
		/// CreateLabel.
		/// </summary>
		protected virtual void SetIsEnabledOnText(bool value)
		{
			if (IsInitialized)
			{
				ApplyEnabledToText(Children.ToList(), value);
			}
		}

		/// <summary>
		/// Recurses into Grid, AbsoluteLayout and StackLayout only; labels inside other containers
		/// keep their color.
		/// </summary>
		private void ApplyEnabledToText(List<View> views, bool enabled)
		{
			foreach (View view in views)
			{
				if (view is ThemedLabel label)
				{
					if (enabled)
					{
						label.TextColor = ForegroundColor;
					}
					else
					{
						label.TextColor = DisabledForegroundColor;
					}

					continue;
				}

				if (view is Grid grid)
				{
					ApplyEnabledToText(grid.Children.ToList(), enabled);
				}
				else if (view is AbsoluteLayout absoluteLayout)
				{
					ApplyEnabledToText(absoluteLayout.Children.ToList(), enabled);
				}
				else if (view is StackLayout stackLayout)
				{
					ApplyEnabledToText(stackLayout.Children.ToList(), enabled);
				}
			}
		}

		protected virtual void SetIsEnabledOnBorders(bool value)
		{
			if (!IsInitialized || Borders == null)
			{
				return;
			}

			foreach (BoxView border in Borders)
			{
				if (value)
				{
					border.Color = BorderColor;
				}
				else
				{
					border.Color = DisabledBorderColor;
				}

				// Stops under a debugger when a line is no longer among Children, which happens
				// after a child clear that BuildBorders has not yet repaired.
				List<View> children = Children.ToList();
				if (!children.Contains(border))
				{
					Debugger.Break();
				}
			}
		}

		protected bool IsInitialized
		{
			get
			{
				return isInitialized;
			}
			set
			{
				isInitialized = value;
			}
		}

		protected virtual void SetIsEnabledOnImages(bool value)
		{
			if (IsInitialized)
			{
				ApplyEnabledToImages(Children.ToList(), value);
			}
		}

		/// <summary>
		/// The highlight overlay is skipped so that its press-feedback opacity is not changed.
		/// </summary>
		private void ApplyEnabledToImages(List<View> views, bool enabled)
		{
			foreach (View view in views)
			{
				if (view == contentView)
				{
					continue;
				}

				if (view is CachedImageView image)
				{
					if (enabled)
					{
						image.Opacity = 1d;
					}
					else
					{
						// Inactive images are dimmed to 30 percent opacity, not hidden.
						image.Opacity = 0.3d;
					}

					continue;
				}

				if (view is Grid grid)
				{
					ApplyEnabledToImages(grid.Children.ToList(), enabled);
				}
				else if (view is AbsoluteLayout absoluteLayout)
				{
					ApplyEnabledToImages(absoluteLayout.Children.ToList(), enabled);
				}
				else if (view is StackLayout stackLayout)
				{
					ApplyEnabledToImages(stackLayout.Children.ToList(), enabled);
				}
			}
		}

		protected virtual void SetIsEnabledOnBackground(bool value)
		{
			BackgroundColor = value ? EnabledBackgroundColor : DisabledBackgroundColor;
		}

		/// <summary>
		/// ApplyActiveState runs here while the old value is still stored, and runs again from
		/// OnIsActiveChanged only when the value actually changes.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return (bool)GetValue(IsActiveProperty);
			}
			set
			{
				ApplyActiveState(value);
				SetValue(IsActiveProperty, value);
			}
		}

		/// <summary>
		/// Non-interactive buttons keep their current look whatever the state; the stored IsActive
		/// still controls which command a tap runs.
		/// </summary>
		public void ApplyActiveState(bool active)
		{
			if (!IsInteractive)
			{
				return;
			}

			SetIsEnabledOnText(active);
			SetIsEnabledOnBorders(active);
			SetIsEnabledOnImages(active);
			SetIsEnabledOnBackground(active);
		}

		private static void OnIsActiveChanged(BindableObject bindable, object oldValue, object newValue)
		{
			ActionButton button = (ActionButton)bindable;
			if (newValue is bool active)
			{
				button.ApplyActiveState(active);
			}
		}

		protected bool IsBusy
		{
			get
			{
				return isBusy;
			}
			private set
			{
				isBusy = value;
			}
		}

		/// <summary>
		/// Passes RunRefresh, which starts RefreshAsync under SafeTaskRunner.RunSafely, to the
		/// property notifier along with a string-table key.
		/// </summary>
		public void ScheduleRefresh()
		{
			AppContext.Services.PropertyNotifier.Notify(new Action(RunRefresh), StringTable.GetString(21930));
		}

		public double RotationOffset
		{
			get
			{
				return rotationOffset;
			}
			set
			{
				rotationOffset = value;
			}
		}

		/// <summary>
		/// Runs the attention wobble until IsBusy goes false. Each pass scales to 1.25 and back,
		/// then rotates to -3 and +3 degrees around RotationOffset, then settles on RotationOffset.
		/// Returns at once, leaving IsBusy unchanged, when animations are turned off in the settings
		/// or the device is in low-performance mode.
		/// </summary>
		public async Task RefreshAsync()
		{
			if (AppContext.Services.Profile.Settings.DisableAnimations || AppContext.Services.Session.IsTrial)
			{
				return;
			}

			IsBusy = true;
			try
			{
				while (IsBusy)
				{
					uint duration = 250u;
					await this.ScaleTo(1.25d, duration);
					if (!IsBusy)
					{
						// A zero duration makes each remaining step snap; e.g. ResetBusy during
						// the scale-up gives an instant scale to 1, skips both swings and snaps to
						// RotationOffset.
						duration = 0u;
					}

					await this.ScaleTo(1d, duration);
					if (!IsBusy)
					{
						duration = 0u;
					}
					else
					{
						await this.RotateTo(-3d + RotationOffset, duration);
						if (!IsBusy)
						{
							duration = 0u;
						}
						else
						{
							await this.RotateTo(3d + RotationOffset, duration);
						}
					}

					// Worked pass with RotationOffset 10: rotate to 7, then to 13, then back to
					// 10.
					await this.RotateTo(RotationOffset, duration);
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(43720) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}

				// A failed animation ends the loop with IsBusy cleared, so the next tap gets
				// normal feedback.
				IsBusy = false;
			}
		}

		public void ResetBusy()
		{
			IsBusy = false;
		}

		/// <summary>
		/// Clears only recognizers on the grid itself; the tap recognizer is on tapTarget, so after
		/// this a tap runs DisabledCommand when inactive and no command when active.
		/// </summary>
		public void ClearClickHandlers()
		{
			IsBusy = false;
			ClickCommand = null;
			GestureRecognizers.Clear();
		}

		/// <summary>
		/// Defaults: IsActive, IsInteractive and BordersVisible start true and both feedback
		/// switches start false; only the listed color properties and IsActive get change
		/// callbacks.
		/// </summary>
		static ActionButton()
		{
			BordersVisibleProperty = BindableProperty.Create(StringTable.GetString(21944), typeof(bool), typeof(ActionButton), true);
			CommandParameterProperty = BindableProperty.Create(StringTable.GetString(43660), typeof(object), typeof(ActionButton), null, BindingMode.OneWay, null, OnCommandParameterChanged);
			ClickSoundDisabledProperty = BindableProperty.Create(StringTable.GetString(43580), typeof(bool), typeof(ActionButton), false);
			ScaleFeedbackDisabledProperty = BindableProperty.Create(StringTable.GetString(43641), typeof(bool), typeof(ActionButton), false);
			ForegroundColorProperty = BindableProperty.Create(StringTable.GetString(43594), typeof(Color), typeof(ActionButton), SkinColorPalette.GetSkinColor(SkinColors.Foreground1), BindingMode.OneWay, null, OnForegroundColorChanged);
			DisabledForegroundColorProperty = BindableProperty.Create(StringTable.GetString(21970), typeof(Color), typeof(ActionButton), SkinColorPalette.GetSkinColor(SkinColors.Disabled), BindingMode.OneWay, null, OnDisabledForegroundColorChanged);
			EnabledBackgroundColorProperty = BindableProperty.Create(StringTable.GetString(43543), typeof(Color), typeof(ActionButton), Color.Transparent, BindingMode.OneWay, null, OnEnabledBackgroundColorChanged);
			DisabledBackgroundColorProperty = BindableProperty.Create(StringTable.GetString(21988), typeof(Color), typeof(ActionButton), default(Color), BindingMode.OneWay, null, OnDisabledBackgroundColorChanged);
			BorderColorProperty = BindableProperty.Create(StringTable.GetString(21940), typeof(Color), typeof(ActionButton), Color.Transparent, BindingMode.OneWay, null, OnBorderColorChanged);
			DisabledBorderColorProperty = BindableProperty.Create(StringTable.GetString(43605), typeof(Color), typeof(ActionButton), Color.Transparent, BindingMode.OneWay, null, OnDisabledBorderColorChanged);
			OverlayColorProperty = BindableProperty.Create(StringTable.GetString(21952), typeof(Color), typeof(ActionButton), Color.Transparent);
			IsInteractiveProperty = BindableProperty.Create(StringTable.GetString(43532), typeof(bool), typeof(ActionButton), true);
			IsActiveProperty = BindableProperty.Create(StringTable.GetString(43588), typeof(bool), typeof(ActionButton), true, BindingMode.OneWay, null, OnIsActiveChanged);
		}

		/// <summary>
		/// Runs the click as a background task so the gesture handler returns at once.
		/// </summary>
		private void OnTapped()
		{
			SafeTaskRunner.FireAndForget(new Func<Task>(DoClickAsync), null, LogSeverityEnum.Verbose);
		}

		/// <summary>
		/// Fades the highlight out and restores scale together, both over 200 ms.
		/// </summary>
		private async Task RunPressFadeAsync()
		{
			await Task.WhenAll(ContentView.FadeTo(0d, 200u, Easing.CubicOut), this.ScaleTo(1d, 200u, Easing.CubicInOut));
		}

		private async Task RunDelayedResetAsync()
		{
			await Task.Delay(200);
			ContentView.Opacity = 0d;
			Scale = 1d;
		}

		private async Task RunScaleResetAsync()
		{
			await this.ScaleTo(1d, 200u, Easing.CubicInOut);
		}

		private async Task RunDelayedScaleResetAsync()
		{
			await Task.Delay(200);
			Scale = 1d;
		}

		private void RunRefresh()
		{
			SafeTaskRunner.RunSafely(new Func<Task>(RefreshAsync));
		}
	}
}
