/*
 * Builds the list cells and the button used to show zones. A header cell draws a zone's pin icon
 * and list name between two thin rules, with a chevron on the right. An item cell draws a bordered
 * card with a background image, icon, name, id text and a pin toggle, and recolours itself
 * whenever its binding context becomes a Zone. Both cells fill their fields during construction
 * and read them again on each rebind. A construction failure is traced and the cell shows an error
 * label instead. The close button is an icon-only button that sits at the top right.
 */
using System;
using Xamarin.Forms;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// One header row per zone: it shows the zone's pin image and list display name, with a chevron
    /// at the right.
    /// </summary>
    class ZoneHeaderCell : ViewCell
    {
        ContentView iconWrapper;
        Label zoneListNameLbl;

        /// <summary>
        /// Track here is paired with Release in the finalizer. If the layout throws, the cell still
        /// appears, with an error label as its View, so the list can keep loading.
        /// </summary>
        public ZoneHeaderCell()
        {
            AppContext.Services.Logger.Track(this);

            try
            {
                this.SetupPageLayout();  //may fail - catch to prevent crash on return
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ERROR - " + (ex.Message ?? "Unable to setup page layout."));
                this.View = new ContentView { Content = new Label { Text = "ERROR: Unable to load cell." } };
            }
        }
        /// <summary>
        /// Runs only when the garbage collector finalizes the cell, so the Release call has no set
        /// time.
        /// </summary>
        ~ZoneHeaderCell() => AppContext.Services.Logger.Release(this);

        void SetupPageLayout()
        {
            // The rows are 1 + 38 + 1 = 40 units, and the padding adds 5 + 5, for a 50-unit cell.
            // The columns give 50 units to the icon, the rest to the name and 25 to the chevron.
            Grid g = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),

                ColumnSpacing = 0,

                RowSpacing = 0,

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(38, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) },
                }
            };

            // Rows 0 and 2 are each 1 unit high and span all three columns, so these two boxes
            // draw the top and bottom rule lines.
            g.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);
            g.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);

            // The wrapper stays empty until a Zone is bound. Each bind then replaces its content
            // with a new icon.
            iconWrapper = new ContentView { Padding = 5 };
            g.Children.Add(iconWrapper, 0, 1);

            this.zoneListNameLbl = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            this.zoneListNameLbl.VerticalTextAlignment = TextAlignment.Center;
            this.zoneListNameLbl.LineBreakMode = LineBreakMode.TailTruncation;
            g.Children.Add(this.zoneListNameLbl, 1, 1);

            ContentView chevWrapper = new ContentView
            {
                Padding = 10,
                Content = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false),
                VerticalOptions = LayoutOptions.Center,
            };
            g.Children.Add(chevWrapper, 2, 1);

            this.View = g;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any context that is not a Zone, including null, leaves the previous icon and text in
            // place.
            Zone zone = this.BindingContext as Zone;
            if (zone != null)
            {
                CachedImageView icon = ImageFactory.CreateImage(PinImages.PinImageForZone(zone, false), false);
                icon.HorizontalOptions = LayoutOptions.Center;
                icon.VerticalOptions = LayoutOptions.Center;
                iconWrapper.Content = icon;

                this.zoneListNameLbl.Text = zone.ZoneListDisplayName;
            }
        }
    }


    /// <summary>
    /// One card per zone. ApplyZoneStyle sets its colours, background and text from the bound Zone,
    /// and the pin button adds or removes the zone through the game state's zone list.
    /// </summary>
    class ZoneItemCell : ViewCell
    {
        CachedImageView backgroundImg;
        CachedImageView zoneIcon;
        Label zoneName, zoneNumber;
        /// <summary>
        /// Holds all five border lines so that ApplyZoneStyle can recolour them together in one
        /// loop.
        /// </summary>
        List<BoxView> colorList;
        ActionButton pinnedBtn;

        public ZoneItemCell()
        {
            AppContext.Services.Logger.Track(this);

            try
            {
                SetupPageLayout();  //may fail - catch to prevent crash on return
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ERROR - " + (ex.Message ?? "Unable to setup page layout."));
                View = new ContentView { Content = new Label { Text = "ERROR: Unable to load cell." } };
            }
        }
        ~ZoneItemCell() => AppContext.Services.Logger.Release(this);

        void SetupPageLayout()
        {
            // The rows are 1 + 38 + 29 + 1 = 69 units. The columns are 1, 40, star, 40 and 1, so
            // the 1-unit outer rows and columns carry the border lines.
            Grid g = new Grid
            {
                Padding = 0,

                RowSpacing = 0,

                ColumnSpacing = 0,

                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(38, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(29, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Absolute) },
                }
            };

            // Zone Background
            this.backgroundImg = new CachedImageView(false) { ImageKind = ImageEnum.BG_BLUE_SM, Aspect = Aspect.Fill };
            // Spans columns 0–4 and rows 0–1, so it covers the top line and the 38-unit row but
            // not the row that holds the number.
            g.Children.Add(this.backgroundImg, 0, 5, 0, 2);

            // ZoneIcon
            this.zoneIcon = new CachedImageView(false) { Margin = new Thickness(10, 5, 5, 5) };
            g.Children.Add(this.zoneIcon, 1, 1);

            // Zone Name
            this.zoneName = new ThemedLabel
            {
                TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(5, 0),
            };
            g.Children.Add(this.zoneName, 2, 1);

            // Zone Number
            this.zoneNumber = new ThemedLabel
            {
                NamedFontSize = NamedSize.Small,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0),
            };
            // Spans columns 1–2 in row 2, which places the id text below both the icon and the
            // name.
            g.Children.Add(this.zoneNumber, 1, 3, 2, 3);

            // Zone Pinned
            this.pinnedBtn = new ActionButton
            {
                BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4),
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_PINNED },
                Opacity = 0.3,
                Padding = new Thickness(10),
                ClickCommand = new RelayCommand(StringTable.GetString(21874), () => this.Pinned_Clicked(), null, null),
            };
            // The Pinned path resolves against the cell's BindingContext, which the button
            // inherits. The starting opacity of 0.3 only holds until a Zone is bound.
            this.pinnedBtn.SetBinding(VisualElement.OpacityProperty, PropertyNames.NameOf<Zone>(x => x.Pinned), BindingMode.Default, new BoolToOpacityConverter(), null);
            g.Children.Add(this.pinnedBtn, 3, 1);

            Color lineColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);

            // Border Lines
            BoxView horizontalBV_Top = new BoxView { Color = lineColor };
            BoxView verticalBV_Bot = new BoxView { Color = lineColor };
            BoxView horizontalBV_Bot_Left = new BoxView { Color = lineColor };
            BoxView verticalBV_Top = new BoxView { Color = lineColor };
            // The box is 1 unit high, aligned to End, and spans rows 0–1, so it draws a line along
            // the bottom of the 38-unit row. That line separates the name area from the id row.
            BoxView horizontalBV_Bot_Right = new BoxView { Color = lineColor, VerticalOptions = LayoutOptions.End, HeightRequest = 1 };
            // The other four boxes fill the 1-unit edges: row 0 at the top, column 4 at the right,
            // row 3 at the bottom and column 0 at the left.
            g.Children.Add(horizontalBV_Top, 0, 5, 0, 1);
            g.Children.Add(verticalBV_Bot, 4, 5, 0, 4);
            g.Children.Add(horizontalBV_Bot_Left, 0, 5, 3, 4);
            g.Children.Add(verticalBV_Top, 0, 1, 0, 4);
            g.Children.Add(horizontalBV_Bot_Right, 0, 5, 1, 2);

            // Collections
            this.colorList = new List<BoxView>();
            this.colorList.Add(horizontalBV_Top);
            this.colorList.Add(verticalBV_Bot);
            this.colorList.Add(horizontalBV_Bot_Left);
            this.colorList.Add(verticalBV_Top);
            this.colorList.Add(horizontalBV_Bot_Right);

            this.View = g;
        }

        /// <summary>
        /// Toggles the bound zone's pin state through the game state's zone list. If no Zone is
        /// bound, it does nothing.
        /// </summary>
        void Pinned_Clicked()
        {
            Zone z = this.BindingContext as Zone;
            if (z != null)
            {
                // The trace text joins the zone name, a string-table entry and the Zone's hash
                // code.
                string content = z.ZoneName + StringTable.GetString(21902) + z.GetHashCode().ToString();
                TraceWriter.WriteTrace(ProgramTraceType.Diagnostics, content);

                // Any Pinned value other than true takes the second branch, which calls
                // LoadZoneFavorite.
                if (z.Pinned == true)
                {
                    // Opacity is set at once for feedback, before the zone list changes. The
                    // binding on Pinned is set again when the cell is next bound to a Zone.
                    this.pinnedBtn.Opacity = 0.3;
                    AppContext.GameState.ZoneList.UnpinZone(z.ZoneId);
                }
                else
                {
                    this.pinnedBtn.Opacity = 1.0;
                    AppContext.GameState.ZoneList.LoadZoneFavorite(z.ZoneId);
                }
            }
        }

        /// <summary>
        /// Restyles on every rebind, so a cell that is reused for another zone loses the previous
        /// zone's look.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            this.ApplyZoneStyle();
        }

        /// <summary>
        /// Public, so callers can restyle the cell without changing its binding context. A context
        /// that is not a Zone is ignored.
        /// </summary>
        public void ApplyZoneStyle()
        {
            Zone zone = this.BindingContext as Zone;
            if (zone != null)
            {
                Color zoneColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
                // The checks run in order, so a zone flagged both IsSwarm and IsLegion gets the
                // swarm styling. Each branch sets the background image and the pin-button colour,
                // which stops a reused cell from keeping the previous zone's look.
                if (zone.IsSwarm)
                {
                    backgroundImg.ImageKind = ImageEnum.BG_SWARM_SM;
                    zoneColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
                    this.pinnedBtn.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm2);
                }
                else if (zone.IsLegion)
                {
                    backgroundImg.ImageKind = ImageEnum.BG_LEGION_SM;
                    zoneColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
                    this.pinnedBtn.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Legion2);
                }
                else if (zone.IsFaceless)
                {
                    backgroundImg.ImageKind = ImageEnum.BG_FACELESS_SM;
                    zoneColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
                    this.pinnedBtn.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless2);
                }
                else
                {
                    backgroundImg.ImageKind = ImageEnum.BG_BLUE_SM;
                    this.pinnedBtn.BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary4);
                }

                foreach (BoxView bv in this.colorList)
                {
                    bv.Color = zoneColor;
                }

                // Setting the binding again restores the link between opacity and Pinned after
                // Pinned_Clicked has set Opacity directly.
                this.pinnedBtn.SetBinding(VisualElement.OpacityProperty, PropertyNames.NameOf<Zone>(x => x.Pinned), BindingMode.Default, new BoolToOpacityConverter(), null);

                // The icon changes through ImageKind on the existing view, unlike the header cell,
                // which builds a new image on each bind.
                this.zoneIcon.ImageKind = PinImages.PinImageForZone(zone, false);
                this.zoneName.Text = zone.ZoneFullName;
                this.zoneNumber.Text = zone.ZoneIdText;
            }
        }
    }

    /// <summary>
    /// An icon-only close button, 35 units high, aligned to the top right of its container, with
    /// borders hidden and a transparent overlay.
    /// </summary>
    class CloseButtonView : ActionButton
    {
        public CloseButtonView()
        {
            this.BordersVisible = false;
            this.Margin = 0;
            this.HorizontalOptions = LayoutOptions.End;
            this.VerticalOptions = LayoutOptions.Start;
            this.HeightRequest = 35;
            this.OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent);
            this.Content = new CachedImageView(false) { ImageKind = ImageEnum.ICN_CLOSE, HeightRequest = 35, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };
        }
    }
}
