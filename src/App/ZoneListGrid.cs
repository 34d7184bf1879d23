/*
 * Builds a zone list screen: a row of three sort buttons above a list of zones taken from the
 * shared game state's zone list view model. Each button's command writes a sort mode to that view
 * model and marks its own button as chosen, while the other two are reset. Tapping a zone row
 * clears the selection and asks the navigation service to show progress for that zone's id. The
 * layout must be built before the initial sort is applied, because the sort handlers and the
 * constructor both use the button fields that the layout creates.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace App
{
    internal class ZoneListGrid : Grid
    {

        #region -- Members --

        /// <summary>
        /// Shared view model from the game state; its ListSort drives the sort order and its
        /// sortedZones feeds the list.
        /// </summary>
        private ZoneListViewModel zoneList;

        private PropertyBinder binder;

        private FadingOverlay sortByNameButton;

        private FadingOverlay sortByDistanceButton;

        private FadingOverlay sortByFactionButton;

        private ListView listView;

        #endregion



        #region -- Constructors --

        /// <summary>
        /// Assumes AppContext.GameState.ZoneList is already set, since the binder and the list's
        /// ItemsSource both read it right away.
        /// </summary>
        internal ZoneListGrid()
        {
            this.zoneList = AppContext.GameState.ZoneList;

            this.binder = new PropertyBinder(this.zoneList);

            this.InitializeLayout();

            // Sorts by name at start, which matches the layout showing the name button as the
            // chosen one.
            this.zoneList.ListSort = ZoneListSort.ABC;
            
        }

        #endregion



        #region -- Event Methods --

        /// <summary>
        /// Handles taps forwarded from the list; the sender is cast to ListView, so it must only be
        /// wired to a ListView.
        /// </summary>
        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView tappedList = (ListView)sender;

            // Clears the selection so the tapped row does not stay selected after navigation
            // starts.
            tappedList.SelectedItem = null;

            Zone zone = e.Item as Zone;

            // Items that are not a Zone are ignored without navigating.
            if (zone == null)
            {
                return;
            }

            AppContext.Services.Navigation.ShowProgress(zone.ZoneId, true);
        }

        /// <summary>
        /// The three sort handlers follow the same pattern: set the mode, call Show on the chosen
        /// button, and call InitializeLayout on the other two so only one appears chosen.
        /// </summary>
        private void SortByName()
        {
            this.zoneList.ListSort = ZoneListSort.ABC;

            this.sortByNameButton.Show();

            this.sortByDistanceButton.InitializeLayout();

            this.sortByFactionButton.InitializeLayout();
        }

        private void SortByDistance()
        {
            this.zoneList.ListSort = ZoneListSort.Dist;

            this.sortByNameButton.InitializeLayout();

            this.sortByDistanceButton.Show();

            this.sortByFactionButton.InitializeLayout();
        }

        private void SortByFaction()
        {
            this.zoneList.ListSort = ZoneListSort.Faction;

            this.sortByNameButton.InitializeLayout();

            this.sortByDistanceButton.InitializeLayout();

            this.sortByFactionButton.Show();
        }

        #endregion




        #region -- Private Helpers --

        private void InitializeLayout()
        {
            // A single star column spans the full width of the screen.
            this.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                }
            };

            // Button bar: three equal star columns with 10 units between them, so on a width of
            // 330 each button gets (330 - 20) / 3, about 103.3 units.
            var grid_co = new Grid
            {
                ColumnSpacing = 10,

                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = new GridLength(30, GridUnitType.Absolute)
                    }
                },

                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0 / 3, GridUnitType.Star),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0 / 3, GridUnitType.Star),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(1.0 / 3, GridUnitType.Star),
                    }
                }
            };



            this.sortByNameButton = new FadingOverlay
            {
                HeightRequest = 30,

                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),

                Content = SettingsStore.Instance.Value38.ToUpper(),

                HorizontalOptions = LayoutOptions.Fill,

                ClickCommand = new RelayCommand(StringTable.GetString(28811), this.SortByName, null, null)

            };

            // Shown as the chosen button from the start, matching the ABC sort set in the
            // constructor.
            this.sortByNameButton.Show();


            // Content of the faction button: three 15 unit icons in auto sized columns, 2 units
            // apart, centered inside the button.
            Grid grid_1 = new Grid
            {
                Children =
                {
                    {
                        new CachedImageView(false)
                        {
                            // Each tuple here uses the Grid child Add overload with column and
                            // row, placing the icons in columns 0, 1 and 2 of the only row.
                            ImageKind = ImageEnum.ICN_L_SM,

                            HeightRequest = 15,

                            VerticalOptions = LayoutOptions.Center

                        },
                        0, 0
                    },

                    {
                        new CachedImageView(false)
                        {
                            ImageKind = ImageEnum.ICN_S_SM,

                            HeightRequest = 15,

                            VerticalOptions = LayoutOptions.Center

                        },
                        1, 0
                    },

                    {
                        new CachedImageView(false)
                        {
                            ImageKind = ImageEnum.ICN_F_SM,

                            HeightRequest = 15,

                            VerticalOptions = LayoutOptions.Center

                        },
                        2, 0
                    }
                },
                VerticalOptions = LayoutOptions.Center,

                HorizontalOptions = LayoutOptions.Center,

                Padding = 0d,

                ColumnSpacing = 2,

                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition
                    {
                        Height = new GridLength(15, GridUnitType.Absolute)
                    }
                },

                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    }
                }
            };

            this.sortByDistanceButton = new FadingOverlay
            {
                HeightRequest = 30,

                ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Foreground1),

                Content = SettingsStore.Instance.Setting60Value3,

                HorizontalOptions = LayoutOptions.Fill,

                ClickCommand = new RelayCommand(StringTable.GetString(28811), this.SortByDistance, null, null)

            };


            // Unlike the other two buttons it has no text color, because its content is the icon
            // grid rather than text.
            this.sortByFactionButton = new FadingOverlay
            {
                HeightRequest = 30,

                Content = grid_1,

                ClickCommand = new RelayCommand(StringTable.GetString(28811), this.SortByFaction, null, null)
            };

            
            // ItemsSource is set once to sortedZones, so later sort changes reach the list only
            // through that same collection object.
            this.listView = new ListView
            {
                RowHeight = 50,

                SeparatorVisibility = SeparatorVisibility.None,

                ItemTemplate = new DataTemplate(typeof(ZoneHeaderCell)),

                BackgroundColor = Color.Transparent,

                ItemsSource = this.zoneList.sortedZones
            };



            // Forwards every tap to OnItemTapped with the ListView as sender, which the handler
            // relies on for its cast.
            this.listView.ItemTapped += ((sender, e) => this.OnItemTapped(sender, e));




            // Add order does not matter here; each button's column is given explicitly.
            grid_co.Children.Add(sortByFactionButton, 2, 0);

            grid_co.Children.Add(sortByDistanceButton, 1, 0);

            grid_co.Children.Add(sortByNameButton, 0, 0);

            this.Children.Add(grid_co, 0, 0);
            
            this.Children.Add(this.listView, 0, 1);

            
            // Row 0 is fixed at 30 units to match the buttons' 30 unit height, and row 1 gives the
            // list all remaining height.
            this.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(30, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                }
            };
        }

        #endregion
    }
}
