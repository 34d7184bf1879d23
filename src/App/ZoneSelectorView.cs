/*
 * Shows a centered confirm/cancel popup with a title, a settable value line and three ways out.
 * The constructor captures the game state's zone list and builds the layout once, which also
 * creates the label behind LabelText. Close, cancel and confirm all end in ScheduleLaunchCheck,
 * and only confirm first asks the captured zone list to reload its favorites.
 */
namespace App;

public class ZoneSelectorView : Xamarin.Forms.AbsoluteLayout
{
    /// <summary>
    /// Captured once in the constructor from AppContext.GameState.ZoneList; ConfirmSelection acts
    /// on this reference, not on whatever the game state holds later.
    /// </summary>
    private ZoneListViewModel zoneList;
    
    /// <summary>
    /// Created with empty text by BuildLayout, which the constructor always runs, so LabelText
    /// never finds it null after construction.
    /// </summary>
    private Xamarin.Forms.Label valueLabel;
    
    public ZoneSelectorView()
    {
        this.zoneList = AppContext.GameState.ZoneList;
        this.BuildLayout();
    }
    
    private void BuildLayout()
    {
        CachedImageView topDivider = default(CachedImageView);
        CachedImageView bottomDivider = default(CachedImageView);
        CloseButtonView closeButton = default(CloseButtonView);
        ActionButton cancelButton = default(ActionButton);
        ActionButton confirmButton = default(ActionButton);
        // Eight rows and five columns. Rows 0 and 7 and columns 0 and 4 are one absolute unit,
        // filled below by border BoxViews. The star column 2 takes the width left over by auto
        // columns 1 and 3, which pushes cancel to the left and confirm to the right.
        Xamarin.Forms.Grid frame = new Xamarin.Forms.Grid {
                BackgroundColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Background3),
                ColumnSpacing = 15,
            };
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = Xamarin.Forms.GridLength.Auto,
                });
        frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition {
                    Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = Xamarin.Forms.GridLength.Auto,
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star),
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = Xamarin.Forms.GridLength.Auto,
                });
        frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition {
                    Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute),
                });
        Xamarin.Forms.Grid grid = frame;
        // Centered at 95% of this layout's width (380 of 400 units), with its height taken from
        // its auto rows. Children added afterwards still show, because the grid itself is what was
        // added.
        base.Children.Add(grid, new Xamarin.Forms.Rectangle(0.5D, 0.5D, 0.95D, Xamarin.Forms.AbsoluteLayout.AutoSize), Xamarin.Forms.AbsoluteLayoutFlags.XProportional | Xamarin.Forms.AbsoluteLayoutFlags.YProportional | Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
        Xamarin.Forms.Grid.IGridList<Xamarin.Forms.View> children = grid.Children;
        // Four one-unit frame lines: top (columns 0–4, row 0), bottom (row 7), left (column 0,
        // rows 0–7) and right (column 4, rows 0–7).
        Xamarin.Forms.BoxView topBorder = new Xamarin.Forms.BoxView {
                Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
            };
        children.Add(topBorder, 0, 5, 0, 1);
        grid.Children.Add(new Xamarin.Forms.BoxView {
                    Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
                }, 0, 5, 7, 8);
        grid.Children.Add(new Xamarin.Forms.BoxView {
                    Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
                }, 0, 1, 0, 8);
        grid.Children.Add(new Xamarin.Forms.BoxView {
                    Color = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Primary1),
                }, 4, 5, 0, 8);
        // Rows 1 to 4 each span the three inner columns and hold, in order, a divider, the
        // upper-cased title, a divider and the value label.
        topDivider = new CachedImageView(false) {
                ImageKind = Zennorio.Client.Enums.ImageEnum.DIVIDER1,
                Aspect = Xamarin.Forms.Aspect.Fill,
            };
        grid.Children.Add(topDivider, 1, 4, 1, 2);
        grid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.SettingText070.ToUpper(), Xamarin.Forms.NamedSize.Large, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start), 1, 4, 2, 3);
        bottomDivider = new CachedImageView(false) {
                ImageKind = Zennorio.Client.Enums.ImageEnum.DIVIDER1,
                Aspect = Xamarin.Forms.Aspect.Fill,
            };
        grid.Children.Add(bottomDivider, 1, 4, 3, 4);
        this.valueLabel = LabelFactory.CreateNamedLabel(string.Empty, Xamarin.Forms.NamedSize.Default, Zennorio.Client.Enums.SkinColors.Foreground1, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start);
        grid.Children.Add(this.valueLabel, 1, 4, 4, 5);
        // Spans columns 2–4 and rows 0–4, so it overlaps the right border and the header rows. It
        // is added after them, so it is drawn above them.
        closeButton = new CloseButtonView {
                ClickCommand = new RelayCommand(StringTable.GetString(5889), new System.Action(this.Close), null, null),
            };
        grid.Children.Add(closeButton, 2, 5, 0, 5);
        // Cancel and confirm are borderless 50×50 image buttons in row 5 of columns 1 and 3, each
        // with its caption directly beneath it in row 6.
        cancelButton = new ActionButton {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                Content = new CachedImageView(false) {
                    ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_CANCEL,
                },
                WidthRequest = 50,
                HeightRequest = 50,
                ClickCommand = new RelayCommand(StringTable.GetString(5913), new System.Action(this.Close), null, null),
            };
        grid.Children.Add(cancelButton, 1, 5);
        grid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.CancelText, Xamarin.Forms.NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground2, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Center, Xamarin.Forms.TextAlignment.Start), 1, 6);
        confirmButton = new ActionButton {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(Zennorio.Client.Enums.SkinColors.Transparent),
                Content = new CachedImageView(false) {
                    ImageKind = Zennorio.Client.Enums.ImageEnum.BTN_CONFIRM,
                },
                WidthRequest = 50,
                HeightRequest = 50,
                ClickCommand = new RelayCommand(StringTable.GetString(5905), new System.Action(this.ConfirmSelection), null, null),
            };
        grid.Children.Add(confirmButton, 3, 5);
        grid.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfirmText, Xamarin.Forms.NamedSize.Small, Zennorio.Client.Enums.SkinColors.Foreground2, Zennorio.Client.Enums.SkinColors.Transparent, Xamarin.Forms.TextAlignment.Center, Xamarin.Forms.TextAlignment.Start), 3, 6);
    }
    
    /// <summary>
    /// Reads and writes the value label's text directly. Nothing else in this class sets it, so the
    /// label stays empty until a caller assigns it.
    /// </summary>
    public System.String LabelText
    {
        get
        {
            return this.valueLabel.Text;
        }
        set
        {
            this.valueLabel.Text = value;
        }
    }
    
    /// <summary>
    /// Unlike Close, first calls ReloadFavorites on the zone list captured at construction, then
    /// makes the same ScheduleLaunchCheck call.
    /// </summary>
    private void ConfirmSelection()
    {
        this.zoneList.ReloadFavorites();
        AppContext.Services.Navigation.ScheduleLaunchCheck();
    }
    
    /// <summary>
    /// Shared by the close button and the cancel button; it changes no state here and only calls
    /// ScheduleLaunchCheck.
    /// </summary>
    private void Close()
    {
        AppContext.Services.Navigation.ScheduleLaunchCheck();
    }
}
