/*
 * Nested helpers that drive WeaponPanel's timed image effects, with every wait scaled by
 * Owner.anchor.SpeedBoost. BlinkRunner flashes two image views in turn after an optional start
 * delay. AncimateDelay waits and then hides band8. AnimationContext2 only holds settings here.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App {
	public partial class WeaponPanel : Grid, IDisposable {
		private sealed partial class AnimationContext {
			async Task AncimateDelay() {
				// Convert.ToInt32 rounds the scaled wait rather than truncating it. For example, a
				// SpeedBoost of 0.5 gives 1500 ms before band8 is made fully transparent.
				await Task.Delay(Convert.ToInt32(3000 * Owner.anchor.SpeedBoost));
				Owner.band8.Opacity = 0;
			}
		}

		private sealed class BlinkRunner {
			/// <summary>
			/// Wait in milliseconds before blinking starts, scaled like the other waits. Zero or a
			/// negative value skips the wait.
			/// </summary>
			public int StartDelay;
			public WeaponPanel Owner;
			public CachedImageView Primary;
			public CachedImageView Secondary;

			internal async Task BlinkPrimary() {
				if (StartDelay > 0) {
					// The (int) cast truncates, unlike the Convert.ToInt32 calls below. For
					// example, 250 * 0.3 = 75.0 becomes 75, but 75.9 would also become 75.
					await Task.Delay((int)(StartDelay * Owner.anchor.SpeedBoost));
				}
				// Shows Primary four times and Secondary three times, for 100 ms each. Each view
				// is hidden before the other is shown, so at most one is visible, and both end
				// hidden. At a SpeedBoost of 1 this takes 700 ms after the start delay.
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
				Secondary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Secondary.IsVisible = false;
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
				Secondary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Secondary.IsVisible = false;
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
				Secondary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Secondary.IsVisible = false;
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
			}

			/// <summary>
			/// Runs the same Primary-first sequence, with the same timing, as BlinkPrimary.
			/// </summary>
			internal async Task BlinkSecondary() {
				if (StartDelay > 0) {
					await Task.Delay((int)(StartDelay * Owner.anchor.SpeedBoost));
				}
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
				Secondary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Secondary.IsVisible = false;
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
				Secondary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Secondary.IsVisible = false;
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
				Secondary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Secondary.IsVisible = false;
				Primary.IsVisible = true;
				await Task.Delay(Convert.ToInt32(100 * Owner.anchor.SpeedBoost));
				Primary.IsVisible = false;
			}
		}

		private sealed partial class AnimationContext2 {
			public int Cycles;
			public WeaponPanel Owner;
			public CachedImageView Primary;
			public bool Reverse;
			public double Duration;
			public CachedImageView Secondary;
		}
	}
}
