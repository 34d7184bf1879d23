/*
 * Draws a 40-unit busy indicator of six skin-colored bars laid out as a hexagon and pulses their
 * opacities in a repeating 750 ms cycle. The loop continues only while isAnimating is true,
 * because ShouldRepeat reports that flag after each pass. Hiding the view, ResetAnimation and
 * Dispose stop it by clearing the flag, and StartAnimation or becoming visible again restarts it.
 */
using Zennorio.Client.Enums;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace App
{
	internal class SpinnerView : AbsoluteLayout, IDisposable
	{
		private bool isAnimating;

		private Animation animation;

		private BoxView leftBar;

		private BoxView lowerLeftBar;

		private BoxView lowerRightBar;

		private BoxView rightBar;

		private BoxView upperRightBar;

		private BoxView upperLeftBar;

		internal SpinnerView()
		{
			base.HorizontalOptions = LayoutOptions.Center;
			base.VerticalOptions = LayoutOptions.Center;
			base.WidthRequest = 40;
			base.HeightRequest = 40;
			base.Margin = 10;

			this.leftBar = new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			};
			// Each bar uses a 4x20 rectangle in either the left column (x 4) or the right column
			// (x 36); the slanted bars are rotated ±120 degrees and shifted ±8, ±13 to close the
			// hexagon's top and bottom edges.
			base.Children.Add(this.leftBar, new Rectangle(4, 15, 4, 20), AbsoluteLayoutFlags.None);

			this.lowerLeftBar = new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				Rotation = 120,
				TranslationX = 8,
				TranslationY = 13
			};
			base.Children.Add(this.lowerLeftBar, new Rectangle(4, 15, 4, 20), AbsoluteLayoutFlags.None);

			this.lowerRightBar = new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				Rotation = -120,
				TranslationX = -8,
				TranslationY = 13
			};
			base.Children.Add(this.lowerRightBar, new Rectangle(36, 15, 4, 20), AbsoluteLayoutFlags.None);

			this.rightBar = new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
			};
			base.Children.Add(this.rightBar, new Rectangle(36, 15, 4, 20), AbsoluteLayoutFlags.None);

			this.upperRightBar = new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				Rotation = 120,
				TranslationX = -8,
				TranslationY = -13
			};
			base.Children.Add(this.upperRightBar, new Rectangle(36, 15, 4, 20), AbsoluteLayoutFlags.None);

			this.upperLeftBar = new BoxView
			{
				Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
				Rotation = -120,
				TranslationX = 8,
				TranslationY = -13
			};
			base.Children.Add(this.upperLeftBar, new Rectangle(4, 15, 4, 20), AbsoluteLayoutFlags.None);

			// Watching IsVisible lets hiding stop the loop and showing restart it.
			base.PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
			this.StartAnimation();
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(VisualElement.IsVisibleProperty.PropertyName, StringComparison.OrdinalIgnoreCase))
			{
				if (base.IsVisible)
				{
					this.StartAnimation();
				}
				else
				{
					// The current pass still finishes; ShouldRepeat then returns false and the
					// animation ends.
					this.isAnimating = false;
				}
			}
		}

		internal void StartAnimation()
		{
			// Phase sweeps linearly from 0 to 2π every 750 ms with 16 ms between frames, and
			// leftBar owns the animation.
			this.animation = new Animation(new Action<double>(this.UpdateOpacities), 0, 6.2831853071795862);
			this.isAnimating = true;
			this.animation.Commit(this.leftBar, StringTable.GetString(23601), 16, 750, Easing.Linear, null, new Func<bool>(this.ShouldRepeat));
		}

		internal void ResetAnimation()
		{
			// This only stops repetition after the running pass, and nothing restarts until
			// StartAnimation is called.
			this.isAnimating = false;
			this.animation = null;
		}

		public void Dispose()
		{
			this.isAnimating = false;
			this.animation = null;
		}

		private void UpdateOpacities(double phase)
		{
			// The offsets step by π/4, so the bars peak an eighth of a cycle apart, upper-left
			// first and left last. At phase 0, leftBar gets (1+1.3)/2 = 1.15 and upperRightBar
			// gets (−1+1.3)/2 = 0.15.
			this.upperLeftBar.Opacity = (Math.Cos(phase + 3.9269908169872414) + 1.3) / 2;
			this.upperRightBar.Opacity = (Math.Cos(phase + 3.141592653589793) + 1.3) / 2;
			this.rightBar.Opacity = (Math.Cos(phase + 2.356194490192345) + 1.3) / 2;
			this.lowerRightBar.Opacity = (Math.Cos(phase + 1.5707963267948966) + 1.3) / 2;
			this.lowerLeftBar.Opacity = (Math.Cos(phase + 0.7853981633974483) + 1.3) / 2;
			this.leftBar.Opacity = (Math.Cos(phase) + 1.3) / 2;
		}

		private bool ShouldRepeat()
		{
			return this.isAnimating;
		}
	}
}
