/*
 * Hosts the welcome, registration, faction-selection and login screens as full-size children
 * stacked in one absolute layout, and switches between them by hiding one child and calling the
 * show method of the next. The child pages get callbacks from this class, so every transition
 * comes back through its handlers. A shared flag records whether registration was reached from
 * faction selection, so that going back returns to the right screen. When the login page closes
 * and no child is left visible, the whole layer hides itself.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class OverlayLayer : AbsoluteLayout, IDisposable
    {
        private AnimatedGrid welcomeGrid;

        private RegistrationPage3 registrationPage3;

        private FactionSelectionPage factionSelectionPage;

        private RegistrationPage2 registrationPage2;

        private LoginPage2 loginPage;

        /// <summary>
        /// Set to true only by OnFactionSelected and to false by OnWelcomeContinue and
        /// OnFactionBack. OnRegistrationBack reads it to choose between the faction page and the
        /// welcome grid.
        /// </summary>
        private bool returnToFactionSelection;

        internal OverlayLayer()
        {
            base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            welcomeGrid = new AnimatedGrid(ForceCommandOverlay, OnWelcomeContinue, OnWelcomeFactionSelection);
            // Proportional rectangle (0, 0, 1, 1) with AbsoluteLayoutFlags.All makes each page
            // fill the layer. Children added later are drawn above earlier ones, so the login page
            // added last sits on top.
            base.Children.Add(welcomeGrid, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            registrationPage3 = new RegistrationPage3(OnRegistrationBack, ShowToastOverlay, ForceCommandOverlay);
            base.Children.Add(registrationPage3, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            factionSelectionPage = new FactionSelectionPage(OnFactionBack, OnFactionSelected);
            base.Children.Add(factionSelectionPage, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            registrationPage2 = new RegistrationPage2(OnRegistration2Closed);
            base.Children.Add(registrationPage2, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
            loginPage = new LoginPage2(OnLoginClosed);
            base.Children.Add(loginPage, new Rectangle(0.0, 0.0, 1.0, 1.0), AbsoluteLayoutFlags.All);
        }

        public void ShowCommandOverlay()
        {
            loginPage.Initialize();
        }

        public void ShowHeaderOverlay()
        {
            welcomeGrid.ShowWelcome();
        }

        /// <summary>
        /// Only hides the layer. Any exception is swallowed, and it breaks into the debugger only
        /// when one is attached.
        /// </summary>
        public void Dispose()
        {
            try
            {
                base.IsVisible = false;
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Unlike ShowCommandOverlay, this also turns on the login page's icon before initializing
        /// it. It is handed to the welcome grid and to RegistrationPage3 as a callback.
        /// </summary>
        public void ForceCommandOverlay()
        {
            loginPage.IconVisible = true;
            loginPage.Initialize();
        }

        private void OnWelcomeContinue()
        {
            returnToFactionSelection = false;
            welcomeGrid.IsVisible = false;
            registrationPage3.ShowPage();
        }

        private void OnWelcomeFactionSelection()
        {
            welcomeGrid.IsVisible = false;
            factionSelectionPage.OnAppearing();
        }

        private void OnRegistrationBack()
        {
            registrationPage3.IsVisible = false;
            if (returnToFactionSelection)
            {
                factionSelectionPage.OnAppearing();
            }
            else
            {
                welcomeGrid.ShowWelcome();
            }
        }

        /// <summary>
        /// Passed to RegistrationPage3; when RegistrationPage2 closes, OnRegistration2Closed brings
        /// RegistrationPage3 back.
        /// </summary>
        public void ShowToastOverlay()
        {
            registrationPage3.IsVisible = false;
            registrationPage2.OnAppearing();
        }

        private void OnLoginClosed()
        {
            loginPage.IsVisible = false;
            AppContext.Services.Navigation.OpenPanel(loginPage.GetHashCode());
            // Checks all five stacked pages. The layer disposes only when every one of them is
            // hidden.
            var visibleViews = base.Children.Any(vw => vw.IsVisible);
            if (!visibleViews)
            {
                Dispose();
            }
        }

        private void OnFactionBack()
        {
            returnToFactionSelection = false;
            factionSelectionPage.IsVisible = false;
            welcomeGrid.ShowWelcome();
        }

        private void OnFactionSelected()
        {
            returnToFactionSelection = true;
            factionSelectionPage.IsVisible = false;
            registrationPage3.ShowPage();
        }

        private void OnRegistration2Closed()
        {
            registrationPage2.IsVisible = false;
            registrationPage3.ShowPage();
        }
    }
}
