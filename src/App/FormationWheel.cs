/*
 * Shows formation icons on a ring that the user can drag, fling, tap or step through, and keeps
 * the launch state's selected formation in step with the wheel's final rotation. Setup is deferred
 * to the first size change, because every size and position is derived from the control's width at
 * that moment. Drags change itemsLayer.Rotation directly. Flings, taps, steps and forced moves run
 * on one shared scheduled action that works through targetRotation, appliedRotation and
 * animationStartUtc. Each movement ends in AnimateRotation, which schedules OnRotationFinished to
 * turn the final angle back into a selection. NormalizeRotation keeps the rotation in [0, 360)
 * after every change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal class FormationWheel : AbsoluteLayout
	{
		private LaunchState launchState;
		private PropertyBinder binder;
		private bool hasWheelImage;
		private CachedImageView wheelCenterImage;
		private CachedImageView targetZoneImage;
		private double wheelSize;
		private double itemAngle;
		/// <summary>
		/// Makes item zero sit at the bottom of the ring (screen angle 270) while the layer's
		/// rotation is zero.
		/// </summary>
		private double startAngle = -90;
		private CustomAbsoluteLayout gestureLayer;
		private AbsoluteLayout itemsLayer;
		/// <summary>
		/// A single action runs either Fling or AnimateRotation, and the handlers reuse it by
		/// scheduling a new callback on it.
		/// </summary>
		private IScheduledAction animation;
		private double flingVelocity;
		private bool flingClockwise;
		private List<SpinnerSettings> items;
		private List<double> itemAngles;
		private int selectedIndex;
		/// <summary>
		/// Total signed degrees the current eased animation must turn; appliedRotation holds how
		/// much of it has been applied so far.
		/// </summary>
		private double targetRotation;
		private double appliedRotation;
		private double lastHeight;
		/// <summary>
		/// Degrees moved since the last Animations.Pause call; every full itemAngle of movement
		/// triggers another call.
		/// </summary>
		private double tickAccumulator;
		private bool isFlinging;
		private bool isAnimating;
		private DateTime animationStartUtc;
		/// <summary>
		/// Set only for programmatic absolute rotations, so that AnimateRotation skips the Pause
		/// and Resume calls; it is cleared when that animation ends.
		/// </summary>
		private bool suppressTick;
		private bool isLayoutReady;
		private double lastWidth;

		public bool IsLayoutReady
		{
			get => isLayoutReady;
			private set => isLayoutReady = value;
		}

		internal FormationWheel()
		{
			// Later size changes only record the new size and do not rebuild anything, so the
			// wheel keeps the geometry from its first layout.
			SizeChanged += (sender, args) =>
			{
				if (lastHeight == Height && lastWidth == Width) {
					return;
				}

				lastHeight = Height;
				lastWidth = Width;
				if (IsLayoutReady) {
					return;
				}

				IsLayoutReady = true;
				Initialize();

				// Turns the wheel without animation ticks to the formation already chosen in the
				// launch state, before a default is picked.
				SpinnerSettings selected = items.Where(item => item.Target.FormationFamily == launchState.SelectedToLaunch?.FormationFamily).FirstOrDefault();
				if (selected != null && itemsLayer.Rotation != selected.Delay) {
					suppressTick = true;
					RotateTo(selected, true);
				}

				launchState.SelectDefaultFormation();
			};
		}

		private void Initialize()
		{
			// Must come first, because HandleCombatHud and RebuildWheel both read launchState and
			// wheelSize.
			launchState = AppContext.GameState.NewLaunch;
			binder = new PropertyBinder(launchState);

			// Init size variables 
			wheelSize = Width;

			HandleCombatHud();
			itemsLayer = new AbsoluteLayout();
			items = new List<SpinnerSettings>();
			RebuildWheel();
			// Children added later are drawn above earlier ones, so the gesture layer added after
			// this sits on top and receives the touches.
			Children.Add(itemsLayer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			gestureLayer = new CustomAbsoluteLayout();
			animation = AppContext.Services.PropertyNotifier.CreateAction(0, 33, StringTable.GetString(23561));
			gestureLayer.Changed += OnChanged;
			gestureLayer.Selected += OnSelected;
			gestureLayer.Tapped += OnTapped;
			Children.Add(gestureLayer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			BindLaunchState();
		}

		private void BindLaunchState()
		{
			binder.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.TargetZone), UpdateTargetZoneImage, true);
			binder.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.LaunchWheelForceMoveTriggeredUtc), OnForceMoveTriggered, true);
			binder.BindProperty(PropertyNames.NameOf<LaunchState>(state => state.ForcedToLaunch), OnForcedToLaunchChanged, true);
		}

		internal void OnFormationIconChanged(FormationFamilyEnum family, FormationIconStatusEnum status)
		{
			SpinnerSettings item = items.Where(candidate => candidate.Target.FormationFamily == family).FirstOrDefault();
			if (item != null) {
				ImageEnum imageEnum = FormationIcons.GetFormationIcon(family, status);
				// Assigns only when the image kind differs, to avoid reloading an unchanged icon.
				if (imageEnum != item.Source.ImageKind) {
					item.Source.ImageKind = imageEnum;
				}
			}
		}

		private void HandleCombatHud()
		{
			// The result decides whether the centre image turns together with the items in each
			// rotation step.
			hasWheelImage = AppContext.Services.Skins.IsImageUnset(ImageFileNames.GetFileName(ImageEnum.ICN_LAUNCH_WHEEL), StringTable.GetString(23579));
			HandleLaunchWheelCenter();
			Children.Add(wheelCenterImage, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			// Vypocet rozmeru a pozicie
			int width = (int)(wheelSize * 0.15);
			// Example with wheelSize 400: width 60, x = 200 - 30 = 170, y = 220, which places a
			// square centred horizontally just below the middle. Note that width / 2 is integer
			// division.
			int x = (int)(wheelSize * 0.5 - width / 2);
			double y = wheelSize * 0.55;
			targetZoneImage = new CachedImageView(false)
			{
				ImageKind = PinImages.PinImageForTile(launchState.TargetZone, true),
				Aspect = Aspect.AspectFit
			};
			Children.Add(targetZoneImage, new Rectangle(x, y, width, width), AbsoluteLayoutFlags.None);
		}

		private void HandleLaunchWheelCenter()
		{
			wheelCenterImage = new CachedImageView(false) { ImageKind = ImageEnum.ICN_LAUNCH_WHEEL };
		}

		internal void RebuildWheel()
		{
			// Replaces the item list but does not remove icons already added to itemsLayer.
			items = launchState.FormationModels.Select(model => new SpinnerSettings() { Target = model }).ToList();
			if (items.Count <= 0) {
				return;
			}

			// The number of radar formations in the app is dynamic
			itemAngle = (double)360 / (double)items.Count;
			int ringInset = (int)(wheelSize * 0.0719014084507042);
			int radius = (int)(wheelSize / 2 - ringInset);
			int iconSize = (int)(wheelSize * 0.0985915492957746);
			// Positions are top-left corners, so subtracting half the icon size centres each icon
			// on the ring. Example with wheelSize 284: inset 20, radius 122, icon 28, center 128.
			int center = (int)(wheelSize / 2 - iconSize / 2);

			itemAngles = new List<double>();

			for (int index = 0; index < items.Count; index++) {
				double angle = itemAngle * index;
				itemAngles.Add(angle);

				SpinnerSettings item = items[index];
				// When itemsLayer.Rotation equals Delay, the clockwise layer rotation brings this
				// item back to the bottom of the ring. OnRotationFinished and absolute RotateTo
				// both depend on this.
				item.Delay = angle;
				item.Count = index;

				angle += startAngle;

				// Normalization of angle value (0-360)
				while (angle < 0) {
					angle += 360;
				}

				while (angle > 360) {
					angle -= 360;
				}

				item.Source = new CachedImageView(false)
				{
					ImageKind = FormationIcons2.GetIcon(item.Target.FormationFamily, item.Target.IconEnum),
					HeightRequest = iconSize,
					WidthRequest = iconSize,
					IsEnabled = false,
				};

				// For item i this works out to -(360 + Delay), which is the same as -Delay. The
				// icon is counter-rotated by its own Delay, so it looks upright once the wheel has
				// turned it to the bottom.
				item.Source.Rotation = -(angle + 90);
				item.Source.RotationAngle = item.Source.Rotation;
				double centerX = (float)(center + radius * Math.Cos(angle * 0.017453292519943295));
				// Y is subtracted because screen Y grows downward, so increasing angles run
				// counter-clockwise on screen. Index 0 (angle 270) ends at center + radius, at the
				// bottom.
				double centerY = (float)(center - radius * Math.Sin(angle * 0.017453292519943295));
				itemsLayer.Children.Add(item.Source, new Rectangle(centerX, centerY, iconSize, iconSize), AbsoluteLayoutFlags.None);
			}

			// The extra 360 lets SnapToNearest snap forward past the last item. A result of 360 is
			// then normalised back to 0.
			itemAngles.Add(360);

			launchState.FormationIconChangedCallback = OnFormationIconChanged;

			if (launchState.SelectedToLaunch == null && items != null && items.Count > 0) {
				launchState.SelectFormationModel(items.First().Target);
			}
		}

		private void OnTapped(object sender, CoordinatePair point)
		{
			if (isAnimating) {
				return;
			}

			SpinnerSettings tapped = items.Where(item => {
				Rectangle rectangle = item.Source.Bounds;
				// Strict comparisons mean a point exactly on an icon's edge hits nothing.
				return rectangle.Left < point.X && rectangle.Right > point.X && rectangle.Top < point.Y &&
				       rectangle.Bottom > point.Y;
			}).FirstOrDefault();
			if (tapped != null) {
				// Adds the tapped item's index to the current index and wraps it. Example with 5
				// items: 3 + 4 = 7, which becomes 2.
				selectedIndex = selectedIndex + tapped.Count;
				int index = selectedIndex;
				int count = items.Count;
				while (index >= count) {
					index -= count;
				}

				if (index >= 0 && index < count) {
					selectedIndex = index;
					SpinnerSettings selected = items[index];
					if (launchState.SelectedToLaunch != selected.Target) {
						launchState.SelectFormationModel(selected.Target);
					}
				}
			}

			// A miss passes null, which makes RotateTo snap to the nearest item instead.
			RotateTo(tapped);
		}

		private void HighlightForcedFormation()
		{
			FormationViewModel forced = launchState.ForcedToLaunch;
			if (forced == null)
				return;

			if ((launchState.SelectedToLaunch.CurrentFormationId != launchState.ForcedToLaunch.CurrentFormationId)) {
				SpinnerSettings item = items.Where(candidate => candidate.Target.Family == launchState.ForcedToLaunch.Family).FirstOrDefault();
				if (item != null)
					item.Source.ReloadImage();
			}
		}

		private void RotateTo(SpinnerSettings item, bool absolute = false)
		{
			if (item == null) {
				SnapToNearest();
				return;
			}

			double target;
			double forward;
			double backward;
			if (absolute) {
				target = item.Delay;
			} else {
				// A relative move turns the wheel by the item's Delay from where it stands now,
				// rather than to that Delay.
				target = item.Delay + itemsLayer.Rotation;
			}

			while (target >= 360) {
				target -= 360;
			}

			while (target < 0) {
				target += 360;
			}

			// Returning here leaves isAnimating false, because no animation is scheduled.
			if (target == itemsLayer.Rotation) {
				return;
			}

			isAnimating = true;
			if (target > itemsLayer.Rotation) {
				forward = target - itemsLayer.Rotation;
				backward = itemsLayer.Rotation + (360 - target);
			} else {
				// Example: rotation 300, target 20 gives forward 80 and backward 280, so the wheel
				// turns +80. A tie goes forward.
				forward = target + (360 - itemsLayer.Rotation);
				backward = itemsLayer.Rotation - target;
			}

			if (backward < forward) {
				targetRotation = -backward;
			} else {
				targetRotation = forward;
			}

			appliedRotation = 0;
			tickAccumulator = 0;
			animationStartUtc = DateTime.UtcNow;
			animation.Schedule(AnimateRotation);
		}

		private void OnChanged(object sender, MeasurementSet change)
		{
			// IsEnabled marks the end of a drag. At that point the wheel snaps, unless a fling or
			// animation will finish the movement itself.
			if (change.IsEnabled) {
				if (isFlinging || isAnimating) {
					return;
				}

				SnapToNearest();
				return;
			}

			if (!double.IsNaN(change.Ratio) && !double.IsInfinity(change.Ratio)) {
				itemsLayer.Rotation = itemsLayer.Rotation + change.Ratio;
				if (hasWheelImage) {
					wheelCenterImage.Rotation = itemsLayer.Rotation;
				}
			}

			InvalidateLayout();

			tickAccumulator += Math.Abs(change.Ratio);
			if (tickAccumulator >= itemAngle) {
				AppContext.Services.Animations.Pause();
				tickAccumulator = 0;
			}

			NormalizeRotation();
		}

		private void OnSelected(object sender, WeightedToggle fling)
		{
			flingVelocity = fling.Weight;
			flingClockwise = fling.IsActive;
			isFlinging = true;
			animation.Schedule(Fling);
		}

		private void Fling()
		{
			// Example: velocity 3000 gives 30, which is clamped to 15 degrees per tick. Dividing
			// by about 1.0666 each tick brings 3000 below 200 in roughly 42 ticks.
			double step = flingVelocity * 0.01;
			if (step > 15) {
				step = 15;
			}

			if (step < -15) {
				step = -15;
			}

			if (flingClockwise) {
				itemsLayer.Rotation = itemsLayer.Rotation + step;
			} else {
				itemsLayer.Rotation = itemsLayer.Rotation - step;
			}

			if (hasWheelImage) {
				wheelCenterImage.Rotation = itemsLayer.Rotation;
			}

			InvalidateLayout();

			flingVelocity /= 1.06659996509552;
			tickAccumulator += Math.Abs(step);
			if (tickAccumulator >= itemAngle) {
				AppContext.Services.Animations.Pause();
				tickAccumulator = 0;
			}

			NormalizeRotation();

			// Once the fling has slowed enough, snapping takes over, and the following Schedule
			// replaces Fling with AnimateRotation.
			if (Math.Abs(flingVelocity) < 200) {
				isFlinging = false;
				SnapToNearest();
			}
		}

		private void SnapToNearest()
		{
			// Ties go to the later angle. Example: at rotation 330 with angles 0,72,...,360, the
			// result is 360 (30 away rather than 42), so targetRotation becomes +30.
			double nearest = itemAngles.Aggregate((first, second) => {
				if (Math.Abs(first - itemsLayer.Rotation) < Math.Abs(second - itemsLayer.Rotation))
					return first;

				return second;
			});

			tickAccumulator = 0;
			appliedRotation = 0;

			targetRotation = nearest - itemsLayer.Rotation;

			animationStartUtc = DateTime.UtcNow;

			animation.Schedule(AnimateRotation);
		}

		private void AnimateRotation()
		{
			// Progress is measured in seconds and clamped at 1, so each eased animation lasts one
			// second however often the action ticks.
			double progress = (DateTime.UtcNow - animationStartUtc).TotalSeconds;
			if (progress > 1) {
				progress = 1;
			}

			double eased = Easing.CubicInOut.Ease(progress);
			// The step is the eased share of the target minus what has already been applied. The
			// rotation therefore follows the curve even when ticks arrive late.
			double step = targetRotation * eased - appliedRotation;
			itemsLayer.Rotation = itemsLayer.Rotation + step;
			if (hasWheelImage) {
				wheelCenterImage.Rotation = itemsLayer.Rotation;
			}

			InvalidateLayout();
			NormalizeRotation();

			appliedRotation += step;
			tickAccumulator += Math.Abs(step);
			if (tickAccumulator >= itemAngle) {
				if (!suppressTick) {
					AppContext.Services.Animations.Pause();
				}

				tickAccumulator = 0;
			}

			// The animation continues while more remains than the last step. At progress 1 the
			// remainder is zero, so it always finishes.
			if (Math.Abs(targetRotation - appliedRotation) > Math.Abs(step)) {
				return;
			}

			double remaining = targetRotation - appliedRotation;
			// Lands exactly on the target, so no rounding drift is left over.
			itemsLayer.Rotation = itemsLayer.Rotation + remaining;
			appliedRotation = targetRotation;
			if (hasWheelImage) {
				wheelCenterImage.Rotation = itemsLayer.Rotation;
			}

			InvalidateLayout();
			NormalizeRotation();
			animation.Cancel();

			if (!suppressTick) {
				AppContext.Services.Animations.Resume();
			}

			// The selection is resolved after a short scheduled delay rather than inside this
			// tick.
			AppContext.Services.PropertyNotifier.ScheduleAction(0, 100, OnRotationFinished, StringTable.GetString(23568), false);

			suppressTick = false;
			isAnimating = false;
		}

		private void OnRotationFinished()
		{
			SpinnerSettings current;
			double lastAngle = 360 - itemAngle;

			// Rotations past the last item lie between it and a full turn. They are resolved to
			// item zero or the last item, depending on which is closer.
			if (itemsLayer.Rotation > lastAngle) {
				if (Math.Abs(360 - itemsLayer.Rotation) < Math.Abs(lastAngle - itemsLayer.Rotation)) {
					current = items.Where(item => item.Delay == 0).FirstOrDefault();
				} else {
					current = items.Where(item => item.Delay == lastAngle).FirstOrDefault();
				}
			} else {
				current = items.Aggregate((first, second) => Math.Abs(first.Delay - itemsLayer.Rotation) < Math.Abs(second.Delay - itemsLayer.Rotation) ? first : second);
			}

			if (current == null) {
				return;
			}

			selectedIndex = current.Count;
			if (launchState.SelectedToLaunch != current.Target) {
				launchState.SelectFormationModel(current.Target);
			}

			// When another formation is forced, its icon is reloaded and the image refresh below
			// is skipped.
			if (launchState.ForcedToLaunch != null && current.Target.CurrentFormationId != launchState.ForcedToLaunch.CurrentFormationId) {
				this.HighlightForcedFormation();
				return;
			}

			if (AppContext.GameState.Hud.CurrentLevel < 6) {
				this.RefreshItemImages();
			}
		}

		private void NormalizeRotation()
		{
			while (itemsLayer.Rotation >= 360) {
				itemsLayer.Rotation = itemsLayer.Rotation - 360;
			}

			while (itemsLayer.Rotation < 0) {
				itemsLayer.Rotation = itemsLayer.Rotation + 360;
			}
		}

		internal void MoveNext()
		{
			int num = selectedIndex + 1;
			if (num >= items.Count) {
				num -= items.Count;
			}

			if (num >= 0 && num < items.Count) {
				selectedIndex = num;
				SpinnerSettings item = this.items[num];
				if (launchState.SelectedToLaunch != item.Target) {
					launchState.SelectFormationModel(item.Target);
				}
			}

			// A step always turns by exactly one itemAngle beyond the end of any unfinished
			// animation, without snapping first.
			targetRotation = this.itemAngle + (targetRotation - appliedRotation);
			tickAccumulator = 0;
			appliedRotation = 0;
			animationStartUtc = DateTime.UtcNow;
			this.animation.Schedule(this.AnimateRotation);
		}

		internal void MovePrevious()
		{
			int num = selectedIndex - 1;
			if (num < 0) {
				num += items.Count;
			}

			if (num >= 0 && num < items.Count) {
				selectedIndex = num;
				SpinnerSettings item = this.items[num];
				if (launchState.SelectedToLaunch != item.Target) {
					launchState.SelectFormationModel(item.Target);
				}
			}

			// Mirrors MoveNext in the other direction, keeping any unfinished part of the previous
			// animation.
			targetRotation = -itemAngle + (targetRotation - appliedRotation);
			appliedRotation = 0;
			tickAccumulator = 0;
			animationStartUtc = DateTime.UtcNow;
			animation.Schedule(AnimateRotation);
		}

		internal void RefreshItemImages()
		{
			foreach (SpinnerSettings item in items) {
				item.Source.StopAnimation();
			}
		}

		private void UpdateTargetZoneImage()
		{
			targetZoneImage.ImageKind = PinImages.PinImageForTile(launchState.TargetZone, true);
		}

		private void OnForceMoveTriggered()
		{
			SpinnerSettings item = items.Where(candidate => candidate.Target.FormationFamily == launchState.SelectedToLaunch?.FormationFamily).FirstOrDefault();

			if (item != null && itemsLayer.Rotation != item.Delay) {
				suppressTick = true;
				// Uses an absolute, tick-free rotation, the same as the initial alignment in the
				// constructor.
				RotateTo(item, true);
			}
		}

		private void OnForcedToLaunchChanged()
		{
			HighlightForcedFormation();
		}
	}
}
