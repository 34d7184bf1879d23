using System;
using System.Text.RegularExpressions;
using App;
using Xunit;
using Zennorio.Client.Models.Storage;
using Zennorio.Tests.Store;

namespace Zennorio.Tests.Settings
{
    /// <summary>
    /// Settings that need an app of their own: the sound and music switches and a removed
    /// skin, kept across a restart of the app with the same data folder, and the HUD's help right
    /// after sign-in, before any page has been closed.
    /// </summary>
    public class SoundSkinAndHelpTests
    {
        private static SettingsStore Text => SettingsStore.Instance;

        private static string Quoted(string text) => "\"" + text + "\"";

        /// <summary>The settings stored on the device.</summary>
        private static AppSettings Stored(SignedInApp app) =>
            app.Host.OnMain(() => new AppStorage(Android.App.Application.Context).LoadSettingsAsync()).GetAwaiter().GetResult();

        private static void OpenSettings(SignedInApp app)
        {
            Assert.True(app.Host.WaitUntil(() => global::App.AppContext.GameState.Hud.IsAuthenticated, 10000));
            app.Tap("icn_menu_settingss");
            Assert.Contains("\n      SettingsPage\n", app.Overlays);
        }

        /// <summary>The number of the first element of the kind (a Slider, a Switch) after the line holding the anchor.</summary>
        private static int After(SignedInApp app, string anchor, string kind)
        {
            var lines = app.Host.Screen.Split('\n');
            var from = Array.FindIndex(lines, line => line.Contains(anchor, StringComparison.Ordinal));
            var at = Array.FindIndex(lines, from, line => line.TrimStart().StartsWith(kind + " #", StringComparison.Ordinal));
            return int.Parse(Regex.Match(lines[at], " #(\\d+)").Groups[1].Value);
        }

        [Fact]
        public void Sound_and_music_switches_keep_the_sliders_volume_and_a_saved_volume_stays_the_same()
        {
            using var app = new SignedInApp();
            OpenSettings(app);
            var sound = Quoted(Text.CacheEntry41Text);
            var music = Quoted(Text.SettingValue70);

            // Sound off and on again, and music on: each switch takes its slider's volume.
            app.TapAfter(sound, "Switch");
            app.TapAfter(sound, "Switch");
            app.TapAfter(music, "Switch");

            // After a restart both switches are on, each with its slider's volume.
            app.App.Restart();
            OpenSettings(app);
            Assert.Matches(music + "\n *Switch #\\d+ on\n *Slider #\\d+ value=1\n", app.Overlays);
            Assert.Matches(sound + "\n *Switch #\\d+ on\n *Slider #\\d+ value=1\n", app.Overlays);

            // The next save (a moved pin-width slider saves the volumes too) keeps the volumes loaded.
            app.Host.Type(After(app, Quoted(Text.SettingText774), "Slider"), "8");
            Assert.True(app.Host.WaitUntil(() => Stored(app).MapPinWidth == 10, 5000));
            Assert.Equal(1f, Stored(app).SoundVolume);
            Assert.Equal(1f, Stored(app).MusicVolume);
            Assert.Empty(app.Host.Crashes);
        }

        [Fact]
        public void Removing_a_skin_keeps_the_player_signed_in_after_a_restart()
        {
            using var app = new SignedInApp();
            OpenSettings(app);
            app.TapAfter("SettingsPage", Quoted(Text.Setting13Value3));
            app.Host.Type(app.Host.Find("LimitedEntry"), "Night");
            app.TapAfter("SkinPage", Quoted(Text.Setting06Value3));
            Assert.True(app.Host.WaitUntil(() => Stored(app).SelectedSkin == "Night", 5000));

            // Remove skin: the skin is gone, the rest of the stored settings stay.
            app.TapAfter("SkinPage", Quoted(Text.ConfigValue222));
            Assert.True(app.Host.WaitUntil(() => app.OnMain(() => global::App.AppContext.Services.Skins.SkinDefinition) == null, 5000));

            // The next start signs the player in with the stored account, without a skin.
            app.App.Restart();
            Assert.True(app.Host.WaitUntil(() => global::App.AppContext.GameState.Hud.IsAuthenticated, 10000));
            Assert.Equal(app.Codename, app.OnMain(() => global::App.AppContext.GameState.Hud.Codename));
            Assert.Null(Stored(app).SelectedSkin);
            Assert.Null(app.OnMain(() => global::App.AppContext.Services.Skins.SkinDefinition));
            Assert.Empty(app.Host.Crashes);
        }

        [Fact]
        public void The_HUD_help_shows_the_maps_steps_right_after_sign_in()
        {
            using var app = new SignedInApp();
            app.TapAfter("HudPanel", "image=icn_helps-");
            Assert.Contains("\n      TutorialHud\n", app.Overlays);
            Assert.Contains(Quoted(Text.Setting42Text), app.Overlays);
            Assert.Empty(app.Host.Crashes);
        }
    }
}
