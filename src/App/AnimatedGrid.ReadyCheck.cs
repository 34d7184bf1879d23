/*
 * Plays a timed ready-check alert on the grid. It fills the header and body text, scales the
 * content panel in and pulses the header, then flickers the bottom scroll area. It then applies
 * the faction theme, reveals description and body text, and finally hides the details and
 * refreshes. Every step is awaited, so the animations run strictly one after another while isBusy
 * stays true.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Zennorio.Client.Enums;
namespace App
{
	internal partial class AnimatedGrid : Grid
	{
        private async Task RunReadyCheck()
        {
            isBusy = true;
            checkLabel.Text = SettingsStore.Instance.Setting55Text2.ToUpper();
            checkLabel.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
            bodyLabel.HorizontalTextAlignment = TextAlignment.Center;
            bodyLabel.Text = SettingsStore.Instance.Value10.ToUpper();
            // Scale starts at zero so the ScaleTo below grows the panel from nothing over 250 ms.
            contentGrid.Scale = 0.0;
            contentGrid.IsVisible = true;
            await contentGrid.ScaleTo(1.0, 250u);
            // Three dim-and-restore pulses to half opacity; with the final 500 ms restore the
            // pulse lasts 1750 ms.
            await checkLabel.FadeTo(0.5, 250u);
            await checkLabel.FadeTo(1.00, 250u);
            await checkLabel.FadeTo(0.5, 250u);
            await checkLabel.FadeTo(1.00, 250u);
            await checkLabel.FadeTo(0.5, 250u);
            await checkLabel.FadeTo(1.00, 500u);
            // Collapses the panel instantly while IsVisible stays true, so the later ScaleTo grows
            // it back from zero.
            contentGrid.Scale = 0.0;
            bottomScroll.IsVisible = true;
            await Task.Delay(250);
            // Flicker whose fade times shrink from 250 to 100 to 50 ms.
            await bottomScroll.FadeTo(0.0, 250u);
            await bottomScroll.FadeTo(1.00, 100u);
            await Task.Delay(100);
            await bottomScroll.FadeTo(0.0, 100u);
            await bottomScroll.FadeTo(1.00, 50u);
            await Task.Delay(50);
            await bottomScroll.FadeTo(0.0, 50u);
            await bottomScroll.FadeTo(1.00, 50u);
            await Task.Delay(250);
            ApplyFactionTheme();
            pendingText = StringTable.GetString(31033);
            await RevealDescriptionTextAsync();
            contentGrid.IsVisible = true;
            await contentGrid.ScaleTo(1.0, 250u);
            await checkLabel.FadeTo(0.5, 250u);
            await checkLabel.FadeTo(1.00, 250u);
            await checkLabel.FadeTo(0.5, 250u);
            await checkLabel.FadeTo(1.00, 250u);
            await checkLabel.FadeTo(0.5, 250u);
            await checkLabel.FadeTo(1.00, 250u);
            await backgroundImage2.FadeTo(1.00, 250u);
            await RevealBodyTextAsync();
            await checkLabel.FadeTo(0.0, 250u);
            // Holds the finished state for two seconds before the details are hidden.
            await Task.Delay(2000);
            await HideDetails();
            Refresh();
            isBusy = false;
        }
	}
}
