/*
 * A Xamarin.Forms grid where the user types a search string, runs a player search through its view
 * model, and sees the results in a list; a tapped row is passed to a callback supplied by the
 * caller. Initialize builds the layout and bindings once, then shows the grid and focuses the
 * entry on every call. Search hides the list, shows the spinner and status label, and starts the
 * view model's search. OnSearchCompleted runs through the property binder when LastSearchUtc
 * changes; it chooses between the list and the no-results text and re-enables the send button.
 * Dispose drops the callback and unbinds.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Zennorio.Client.Models.Interfaces;
using Zennorio.Client.Models.Svc;

namespace App
{
    internal class PlayerSearchPage : Xamarin.Forms.Grid, System.IDisposable
    {

        private PlayerSearchViewModel vm;
        private PropertyBinder bindings;
        private ActionButton btn_send;
        private Xamarin.Forms.Label lbl_no_results;
        private SpinnerView list_server_ofline;
        private Xamarin.Forms.ListView list;
        private LimitedEntry input_search;
        /// <summary>
        /// Guards against building the layout and bindings a second time, so later Initialize calls
        /// only reshow the grid.
        /// </summary>
        private bool initialized = false;

        private System.Action<PlayerProfile> m_callback;

        /// <summary>
        /// When true, row 0 gets a clickable row that hides the grid through Close.
        /// </summary>
        private bool m_canClose = false;

        /// <summary>
        /// Only stores the callback and the close flag; no controls or view model exist until
        /// Initialize runs.
        /// </summary>
        internal PlayerSearchPage(System.Action<PlayerProfile> callback, bool cancel = false)
        {
            this.m_callback = callback;
            this.m_canClose = cancel;
        }

        /// <summary>
        /// Must run before Search, OnSearchCompleted or Dispose, because vm, bindings and every
        /// control are created here on the first call.
        /// </summary>
        internal void Initialize()
        {
            if (!initialized)
            {
                vm = new PlayerSearchViewModel();
                bindings = new PropertyBinder(vm);
                BuildLayout();
                BindViewModel();
                BindingContext = vm;
                initialized = true;
            }

            // Runs on every call, including after Close, so a hidden grid reopens with its earlier
            // search text and results still in place.
            IsVisible = true;
            input_search.Focus();
        }

        private void BuildLayout()
        {
            // One star column and six rows: 0 the optional close row, 1 the header, 2 the divider,
            // 3 the search bar, 4 the status label and spinner sharing one cell, and 5 the list,
            // which takes the remaining height.
            ColumnDefinitions = new ColumnDefinitionCollection()
            { 
                new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)}
            };

            RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition() { Height = Xamarin.Forms.GridLength.Auto},
                new RowDefinition() { Height = Xamarin.Forms.GridLength.Auto},
                new RowDefinition() { Height = Xamarin.Forms.GridLength.Auto},
                new RowDefinition() { Height = Xamarin.Forms.GridLength.Auto},
                new RowDefinition() { Height = Xamarin.Forms.GridLength.Auto},
                new RowDefinition() { Height = new GridLength(1f, GridUnitType.Star)}
            };

            if (m_canClose)
            {
                Children.Add(new ImageLabelRow()
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HeightRequest = 30f,
                    Image = Zennorio.Client.Enums.ImageEnum.ICN_DOUBLE_ARROW,
                    Text = SettingsStore.Instance.ConfigValue192.ToUpper(), 
                    ClickCommand = new RelayCommand(StringTable.GetString(23790), () => this.Close(), null, null)
                }, 0, 0);
            }

            Grid _head = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(25, GridUnitType.Absolute) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(25, GridUnitType.Absolute)},
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            Xamarin.Forms.Label lbl_head = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting70Text.ToUpper(), Xamarin.Forms.NamedSize.Large, Zennorio.Client.Enums.SkinColors.Primary1, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            lbl_head.VerticalOptions = LayoutOptions.Center;

            _head.Children.Add(ImageFactory.CreateImage(Zennorio.Client.Enums.ImageEnum.ICN_PROFILE, false), 0, 0);
            _head.Children.Add(lbl_head, 1, 0);
            Children.Add(_head, 0, 1);


            Children.Add(new CachedImageView(false)
            {
                ImageKind = Zennorio.Client.Enums.ImageEnum.DIVIDER1,
                Aspect = Aspect.AspectFill
            }, 0, 2);

            // Three rows by five columns: the one-unit outer rows and columns surround a 30-high
            // middle row. The icon sits at column 1, the entry fills the star column 2, and the
            // 54-wide column 3 holds the send button.
            Grid gn_search_bar = new Grid()
            {
                ColumnSpacing = .0,
                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition() { Height = new GridLength(30, GridUnitType.Absolute)},
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Absolute)},
                    new ColumnDefinition() { Width = new GridLength(30, GridUnitType.Absolute)},
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition() { Width = new GridLength(54, GridUnitType.Absolute)},
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Absolute)}
                }
            };

            DividerDecorator.AddDividers(Zennorio.Client.Enums.SkinColors.Primary1, gn_search_bar);

            ContentView _search_bar = new ContentView() { Padding = 5 };
            _search_bar.Content = new CachedImageView(false)
            {
                ImageKind = Zennorio.Client.Enums.ImageEnum.ICN_MENU_SEARCH,
                VerticalOptions = LayoutOptions.Center
            };


            gn_search_bar.Children.Add(_search_bar, 1, 1);

            input_search = new LimitedEntry()
            {
                TextColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
                Placeholder = SettingsStore.Instance.Text103,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };

            // The two-way binding keeps vm.SearchString in step with the typed text, and Search
            // reads that value to decide whether to run.
            input_search.SetBinding(Entry.TextProperty, PropertyNames.NameOf<PlayerSearchViewModel>(x => x.SearchString), BindingMode.TwoWay, null, null);
            // Pressing the keyboard's completion key runs the same Search as the send button.
            input_search.Completed += Input_search_Completed;
            
            gn_search_bar.Children.Add(input_search, 2, 1);

            btn_send = new ActionButton()
            {
                Margin = 1f,
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_SEND },
                ClickCommand = new RelayCommand(StringTable.GetString(23778), () => this.Search(), null, null)
            };

            // The left, right, top, bottom overload places the button in column 3 and spans rows 0
            // through 2.
            gn_search_bar.Children.Add(btn_send, 3, 4, 0, 3);

            Children.Add(gn_search_bar, 0, 3);

            lbl_no_results = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue462, Xamarin.Forms.NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground2, Zennorio.Client.Enums.SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            lbl_no_results.HorizontalOptions = LayoutOptions.End;
            lbl_no_results.IsVisible = false;

            Children.Add(lbl_no_results, 0, 4);

            list_server_ofline = new SpinnerView() 
            { 
                IsVisible = false
            };

            // Shares row 4 with lbl_no_results, so the spinner and the status text appear together
            // while a search is running.
            Children.Add(list_server_ofline, 0, 4);

        }

        /// <summary>
        /// Creates the list lazily on the first Search and adds it to row 5 once; the null check
        /// stops duplicate lists from being added on later searches.
        /// </summary>
        private void EnsureList()
        {
            if (list == null)
            {
                list = new Xamarin.Forms.ListView()
                {
                    IsVisible = false,
                    BackgroundColor = Xamarin.Forms.Color.Transparent,
                    SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None,
                    RowHeight = 62,
                    ItemsSource = vm.SearchResults,
                    ItemTemplate = new Xamarin.Forms.DataTemplate(typeof(PlayerProfileCell))
                };

                list.ItemTapped += List_ItemTapped;

                Children.Add(list, 0, 5);
            }
        }

        /// <summary>
        /// Clearing SelectedItem removes the highlight from the tapped row. Items that are not
        /// PlayerProfile are ignored, and so are taps after Dispose has set the callback to null.
        /// </summary>
        private void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            var item = e.Item as PlayerProfile;
            if (item != null && m_callback != null)
                m_callback(item);
        }

        private void Input_search_Completed(object sender, EventArgs e)
        {
            Search();
        }

        private void BindViewModel()
        {
            bindings.BindProperty(PropertyNames.NameOf<PlayerViewModel>(x => x.LastSearchUtc), () => OnSearchCompleted(), true);
        }

        /// <summary>
        /// EnsureList runs before the empty check so the list exists by the time OnSearchCompleted
        /// touches it. A null or empty search string returns before any control changes.
        /// </summary>
        private void Search()
        {
            EnsureList();

            if (string.IsNullOrEmpty(vm.SearchString))
                return;

            // The button stays disabled until OnSearchCompleted turns it back on, so a second
            // search cannot start from the button while one is pending.
            btn_send.IsActive = false;

            list.IsVisible = false;
            lbl_no_results.Text = SettingsStore.Instance.ConfigValue462;
            lbl_no_results.IsVisible = true;
            list_server_ofline.IsVisible = true;

            vm.RunSearch();
        }

        /// <summary>
        /// Hides the grid only; bindings and the callback stay live until Dispose is called.
        /// </summary>
        private void Close()
        { 
            IsVisible = false;
        }

        /// <summary>
        /// After this runs, taps no longer reach the caller and the view model changes no longer
        /// call OnSearchCompleted.
        /// </summary>
        public void Dispose()
        {
            this.m_callback = null;
            bindings.Unbind();
        }

        private void OnSearchCompleted()
        {
            list_server_ofline.IsVisible = false;

            // Count() enumerates the sequence. For example, three results hide the label and show
            // the list, while zero or null results switch the label text to ConfigValue56. The
            // label stays visible because Search already showed it.
            if (vm.SearchResults != null && vm.SearchResults.Count() > 0)
            {
                lbl_no_results.IsVisible = false;
                list.IsVisible = true;
            }
            else
            {
                lbl_no_results.Text = SettingsStore.Instance.ConfigValue56;
                list.IsVisible = false;
            }

            // Runs on both outcomes, so the button is usable again even when nothing was found.
            btn_send.IsActive = true;
        }
    }


}
