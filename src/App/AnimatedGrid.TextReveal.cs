/*
 * Drives the timed text and motion effects of a grid. Two typewriter-style reveals grow a label's
 * text according to elapsed time, and each is wrapped in Rise and Glow calls. One routine resets
 * the panels and fades them in, a pair of helpers slide two labels in opposite directions, and
 * another routine restores the content and then refreshes after a pause.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
	internal partial class AnimatedGrid : Grid
	{
		private async Task RevealBodyTextAsync()
		{
			try
			{
				try
				{
					// Every Rise here is paired with Glow in the finally block, so it is undone even
					// when the reveal throws.
					AppContext.Services.Animations.Rise();
					pageCount = 0;
					int length = lastError.Length;
					DateTime utcNow = DateTime.UtcNow;
					while (pageCount < length)
					{
						// Progress comes from the clock, not the loop count: over 2 seconds, a
						// length of 100 at 0.5 s gives 25 characters, so slow frames skip ahead
						// instead of stretching the reveal.
						pageCount = (int)((double)length * ((DateTime.UtcNow - utcNow).TotalSeconds / 2.0));
						// Past 2 s the product exceeds length, and Substring would throw without
						// this clamp.
						if (pageCount > length)
						{
							pageCount = length;
						}
						bodyLabel.Text = lastError.Substring(0, pageCount);
						if (Device.RuntimePlatform != StringTable.GetString(29613))
						{
							await bodyScroll.ScrollToAsync(bodyLabel, ScrollToPosition.End, false);
						}
						await Task.Delay(Device.RuntimePlatform == StringTable.GetString(29601) ? 20 : 10);
					}
				}
				catch (Exception ex)
				{
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(29605) + ex.Message);
					// Any failure falls back to showing the whole text at once.
					bodyLabel.Text = lastError;
				}
			}
			finally
			{
				AppContext.Services.Animations.Glow();
			}
		}

		private async Task FadeCycleAsync()
		{
			// The content shrinks first, so the field resets below happen while it is hidden.
			await contentGrid.ScaleTo(0.0, 250u);
			backgroundImage2.Opacity = 0.0;
			bodyLabel.Text = StringTable.GetString(29641);
			footerGrid.Opacity = 0.0;
			footerGrid.IsVisible = false;
			cancelButton.Opacity = 0.0;
			cancelButton.IsVisible = false;
			descriptionLabel.Text = string.Empty;
			banner.IsVisible = true;
			footer.IsVisible = true;
			// The three fades run concurrently, so this step takes about 250 ms in total.
			await Task.WhenAll(new Task<bool>[3]
			{
				backdrop.FadeTo(1.0, 250u),
				banner.FadeTo(1.0, 250u),
				footer.FadeTo(1.0, 250u)
			});
			contentHost.IsVisible = true;
			await fifthSlotLabel.TranslateTo(0.0, 0.0, 1500u, Easing.CubicOut);
		}

		private async Task RevealDescriptionTextAsync()
		{
			try
			{
				try
				{
					AppContext.Services.Animations.Rise();
					retryCount = 0;
					int length = pendingText.Length;
					DateTime utcNow = DateTime.UtcNow;
					while (retryCount < pendingText.Length)
					{
						// Same time-based scheme over 3 seconds: length 60 at 1 s yields 20
						// characters.
						retryCount = (int)((double)length * ((DateTime.UtcNow - utcNow).TotalSeconds / 3.0));
						if (retryCount > length)
						{
							retryCount = length;
						}
						descriptionLabel.Text = pendingText.Substring(0, retryCount);
						if (Device.RuntimePlatform != StringTable.GetString(29643))
						{
							await bottomScroll.ScrollToAsync(descriptionLabel, ScrollToPosition.End, false);
						}
						await Task.Delay(5);
					}
				}
				catch (Exception ex)
				{
					if (Debugger.IsAttached)
					{
						Debugger.Break();
					}
					TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(29647) + ex.Message);
					descriptionLabel.Text = pendingText;
				}
			}
			finally
			{
				AppContext.Services.Animations.Glow();
			}
		}

		/// <summary>
		/// The second label starts one LayoutScale to the left and eases back to zero, only after
		/// the first label has finished moving right.
		/// </summary>
		private static async Task SlideInAsync(ThemedLabel first, ThemedLabel second)
		{
			if (first != null)
			{
				await first.TranslateTo(App2.LayoutScale, 0.0, 500u, Easing.CubicOut);
			}
			if (second != null)
			{
				second.TranslationX = -App2.LayoutScale;
				await second.TranslateTo(0.0, 0.0, 1000u, Easing.CubicIn);
			}
		}

		private static async Task SlideOutAsync(ThemedLabel first, ThemedLabel second)
		{
			if (first != null)
			{
				await first.TranslateTo(-App2.LayoutScale, 0.0, 500u, Easing.CubicIn);
			}
			if (second != null)
			{
				// Mirrors SlideInAsync: the second label enters from the right.
				second.TranslationX = App2.LayoutScale;
				await second.TranslateTo(0.0, 0.0, 1000u, Easing.CubicOut);
			}
		}

		private async Task RestartAfterDelayAsync()
		{
			ApplyFactionTheme();
			contentGrid.IsVisible = true;
			contentGrid.Scale = 1.0;
			backgroundImage2.Opacity = 1.0;
			bodyLabel.Text = lastError;
			// Refresh runs only after this 3-second hold on the restored content.
			await Task.Delay(3000);
			Refresh();
		}
	}
}
