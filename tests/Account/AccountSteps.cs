using System;
using App;
using Xunit;

namespace Zennorio.Tests.Account
{
    /// <summary>
    /// Shared steps of the account jobs, for every test that needs a signed-in app.
    /// </summary>
    public static class AccountSteps
    {
        /// <summary>The password SignIn gives its accounts.</summary>
        public const string Password = "secret1";

        private static int next;

        /// <summary>
        /// Signs a new player in as the sign-up form does: fills the registration view model the
        /// form binds (codename, password twice, the terms box, the faction; no e-mail, no referral
        /// code) and runs its RegisterAsync on the main thread, as the form's button does. The app
        /// creates the account on the game server (ServiceClient.CreateAccount), stores codename,
        /// password and JWT, marks the player signed in (Login.LoginSuccess, Hud.IsAuthenticated)
        /// and the map page closes its sign-up overlay. Returns the codename (a fresh one unless
        /// given); the password is Password. The server's record is GameServer.Current.FindAccount.
        /// </summary>
        public static string SignIn(RunningApp app, string codename = null, int factionId = 1)
        {
            var host = app.Host;
            codename ??= "Agent" + Environment.ProcessId % 1000 + "x" + (++next);
            host.OnMain(() =>
            {
                var form = global::App.AppContext.GameState.Registration2;
                form.Codename = codename;
                form.Password = Password;
                form.Confirm = Password;
                form.AgeVerified = true;
                form.TermsOfServiceVerified = true;
                form.SelectedFaction = factionId;
                form.Email = null;
                form.ReferralCode = null;
                _ = form.RegisterAsync();
            });
            Assert.True(
                host.WaitUntil(() => global::App.AppContext.GameState.Registration2.RegistrationSuccess && global::App.AppContext.GameState.Hud.IsAuthenticated, 10000),
                "Sign-up failed: " + host.OnMain(() => global::App.AppContext.GameState.Registration2.ValidationMessage));
            // The sign-in view model reads the stored codename and password once and keeps them; in
            // a test process it may hold an earlier test's (see RunningApp.Start), so it gets these.
            host.OnMain(() =>
            {
                global::App.AppContext.GameState.Login.Codename = codename;
                global::App.AppContext.GameState.Login.Password = Password;
            });
            Assert.True(host.WaitUntil(() => !host.Screen.Contains("OverlayLayer"), 5000), "The sign-up overlay stayed.");
            return codename;
        }
    }
}
