/*
 * Runs a chain of paired steps on the grid. Each Offset method moves one label or pane to negative
 * LayoutScale on the x axis, and the matching async step awaits SlideOutAsync on that element.
 * Most of these calls pass the next element in the chain as the second argument. Steps that start
 * several animations wait on Task.WhenAll, so isStepping is cleared only after the slowest
 * animation ends.
 */
using Zennorio.Client.Enums;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
	internal partial class AnimatedGrid : Grid
	{
		private async Task ShowAsync()
		{
			// Both tasks start at once: the slide and a 250 ms banner fade-in.
			Task[] obj = new Task[2]
			{
				SlideOutAsync(firstLabel, firstSlotLabel),
				banner.FadeTo(1.0, 250u, null)
			};
			Task[] tasks = obj;
			await Task.WhenAll(tasks);
			// Cleared only after every task ends, so isStepping stays true while any animation is
			// still running.
			isStepping = false;
		}

		private void ResetBusy()
		{
			ResetVisuals();
			isStepping = false;
		}

		private async Task ExitAsync()
		{
			// Waits 150 ms before rearranging the faction view.
			await Task.Delay(150);
			ArrangeFactionView();
		}

		private void ReloadLayout()
		{
			ArrangeFactionView();
		}

		private async Task EnterAsync()
		{
			// Runs before any animation starts, so the animations in the array below begin from
			// hidden, zero-opacity elements.
			UpdateLayout();
			Task[] obj = new Task[3]
			{
				SlideOutAsync(fifthSlotLabel, null),
				footer.FadeTo(0.0, 250u, null),
				RevealBodyTextAsync()
			};
			Task[] tasks = obj;
			await Task.WhenAll(tasks);
			isStepping = false;
		}

		private void UpdateLayout()
		{
			footer.IsVisible = false;
			banner.IsVisible = false;
			banner.Opacity = 0.0;
			contentHost.IsVisible = false;
			footer.Opacity = 0.0;
			bottomScroll.Opacity = 0.0;
			descriptionLabel.Text = string.Empty;
			bottomScroll.IsVisible = false;
			bodyLabel.Text = lastError;
			// A locked faction shows cancelButton; otherwise footerGrid is shown in its place.
			if (faction.FactionIsLocked)
			{
				cancelButton.IsVisible = true;
				cancelButton.Opacity = 1.0;
			}
			else
			{
				footerGrid.IsVisible = true;
				footerGrid.Opacity = 1.0;
			}

			backdrop.Opacity = 0.0;
		}

		private async Task SettleLeftPaneAsync()
		{
			SlideOutPanel(firstLabel, null);
			await RevealBodyTextAsync();
			isStepping = false;
		}

		private void OffsetLeftPane()
		{
			firstLabel.TranslationX = -App2.LayoutScale;
		}

		private async Task SettleRightPaneAsync()
		{
			Task[] obj = new Task[2]
			{
				SlideOutAsync(firstSlotLabel, secondSlotLabel),
				CrossFadeBackdropAsync(ImageEnum.IMG_ART_LEADERS)
			};
			Task[] tasks = obj;
			await Task.WhenAll(tasks);
			// The 500 ms backdrop fade-out starts only after the slide and the cross-fade have
			// both finished.
			await backdrop.FadeTo(0.0, 500u, Easing.CubicInOut);
			isStepping = false;
		}

		private void OffsetRightPane()
		{
			firstSlotLabel.TranslationX = -App2.LayoutScale;
		}

		private async Task SettleTopPaneAsync()
		{
			await SlideOutAsync(secondSlotLabel, bottomPane);
			isStepping = false;
		}

		private void OffsetTopPane()
		{
			secondSlotLabel.TranslationX = -App2.LayoutScale;
		}

		private async Task SettleBottomPaneAsync()
		{
			await SlideOutAsync(bottomPane, extraPane);
			isStepping = false;
		}

		private void OffsetBottomPane()
		{
			bottomPane.TranslationX = -App2.LayoutScale;
		}

		private async Task SettleExtraPaneAsync()
		{
			await SlideOutAsync(extraPane, fifthSlotLabel);
			isStepping = false;
		}

		private void OffsetExtraPane()
		{
			extraPane.TranslationX = -App2.LayoutScale;
		}

		private async Task CollapseAsync()
		{
			await SlideOutAsync(fifthSlotLabel, null);
			isStepping = false;
		}

		private void OffsetTitleBar()
		{
			fifthSlotLabel.TranslationX = -App2.LayoutScale;
		}

		private async Task RestoreAsync()
		{
			await SlideOutAsync(secondSlotLabel, bottomPane);
			// Called without await, after the awaited slide has finished.
			SlideOutPanel(footer, null);
			isStepping = false;
		}
	}
}
