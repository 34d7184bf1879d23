/*
 * A hidden grid panel for joining a faction that builds its layout once, on first activation, and
 * is shown again on every later activation. Activate reads the registration view model from the
 * shared game state, lays out the rows and binds SelectedFaction so an existing enlist panel
 * follows changes. When no faction is selected, an alert label fills the content row and no
 * confirm button is added. Back and confirm clicks, and any navigation result, go straight to the
 * callbacks passed to the constructor. Dispose releases disposable children and empties the grid.
 */
namespace App
{
    using Zennorio.Client.Enums;
    using Zennorio.Client.Events;
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;

    internal class FactionPanel : Xamarin.Forms.Grid, IDisposable
    {
        private RegistrationViewModel viewModel;
        private PropertyBinder binder;
        private EnlistPanel enlistPanel;
        private Action onBack;
        private Action onConfirm;
        /// <summary>
        /// Guards the one-time setup, so later Activate calls only show the panel and navigate
        /// again.
        /// </summary>
        private bool activated;

        internal FactionPanel(Action back, Action confirm)
        {
            this.onBack = back;
            this.onConfirm = confirm;
            // Stays hidden until Activate is called.
            this.IsVisible = false;
        }

        internal void Activate()
        {
            if (!this.activated)
            {
                this.activated = true;
                // The view model must be set before BuildLayout, which reads SelectedFaction, and
                // the binder must exist before BindProperties uses it.
                this.viewModel = AppContext.GameState.Registration2;
                this.binder = new PropertyBinder(viewModel);
                this.BuildLayout();
                this.BindProperties();
            }
            this.IsVisible = true;
            // Runs on every activation, not just the first, and passes OnNavigated as the result
            // handler.
            AppContext.Services.Navigation.NavigateWithResult(NavPages.JoinFaction, this, new Action<int>(this.OnNavigated));
        }

        private void OnNavigated(int page)
        {
            // Ignores the returned page number and always invokes the back callback.
            this.onBack();
        }

        private void BuildLayout()
        {
            base.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);
            base.Padding = new Thickness(20.0);
            // Five rows: two auto-sized header rows, a one-unit divider, a star row that takes the
            // remaining height for content, and a fixed 50-unit button row.
            RowDefinitionCollection rowDefinitionCollection = new RowDefinitionCollection();
            rowDefinitionCollection.Add(new RowDefinition {
                Height = GridLength.Auto
            });
            rowDefinitionCollection.Add(new RowDefinition {
                Height = GridLength.Auto
            });
            rowDefinitionCollection.Add(new RowDefinition {
                Height = new GridLength(1.0, GridUnitType.Absolute)
            });
            rowDefinitionCollection.Add(new RowDefinition {
                Height = new GridLength(1.0, GridUnitType.Star)
            });
            rowDefinitionCollection.Add(new RowDefinition {
                Height = new GridLength(50.0, GridUnitType.Absolute)
            });
            base.RowDefinitions = rowDefinitionCollection;
            base.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) } };
            View view = new ImageLabelRow {
                HeightRequest = 30.0,
                HorizontalOptions = LayoutOptions.Start,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                Text = SettingsStore.Instance.ConfigValue192.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(5590), this.onBack, null, null)
            };
            base.Children.Add(view, 0, 0);
            Label label = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingValue11.ToUpper(), NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            base.Children.Add(label, 0, 1);
            Label note = LabelFactory.CreateNamedLabel(StringTable.GetString(5614), NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            note.HorizontalOptions = LayoutOptions.End;
            // Placed in the same row as the title and aligned to the end, so the note sits at the
            // right of the heading.
            base.Children.Add(note, 0, 1);
            base.Children.Add(new BoxView {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                HeightRequest = 1.0
            }, 0, 2);
            // A selection of zero or less returns early, leaving enlistPanel null and the button
            // row empty.
            if (viewModel.SelectedFaction <= 0)
            {
                Label label2 = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting47Text, NamedSize.Small, SkinColors.Alert1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                label2.HorizontalOptions = LayoutOptions.Center;
                label2.VerticalOptions = LayoutOptions.Center;
                base.Children.Add(label2, 0, 3);
                return;
            }
            this.enlistPanel = new EnlistPanel(this.viewModel.SelectedFaction);
            base.Children.Add(this.enlistPanel, 0, 3);
            View view2 = new ActionButton {
                HeightRequest = 30.0,
                Content = SettingsStore.Instance.CacheEntry31Text.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(5602), new Action(this.OnConfirm), null, null)
            };
            base.Children.Add(view2, 0, 4);
        }

        private void BindProperties()
        {
            // Calls OnSelectedFactionChanged whenever the view model's SelectedFaction property
            // changes.
            this.binder.BindProperty(PropertyNames.NameOf<RegistrationViewModel>(vm => vm.SelectedFaction), new Action(this.OnSelectedFactionChanged), true);
        }

        private void OnConfirm()
        {
            this.onConfirm();
        }

        public void Dispose()
        {
            // Disposes each child that implements IDisposable before the collection is cleared.
            using (IEnumerator<View> enumerator = base.Children.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    View current = enumerator.Current;
                    if (current is IDisposable)
                    {
                        ((IDisposable) current).Dispose();
                    }
                }
            }
            base.Children.Clear();
        }

        private void OnSelectedFactionChanged()
        {
            // Changes only reach an existing enlist panel; if the alert layout was built instead,
            // it is not rebuilt when a faction is later selected.
            this.enlistPanel?.ApplyState(this.viewModel.SelectedFaction);
        }
    }
}
