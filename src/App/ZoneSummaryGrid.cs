/*
 * Builds a fixed-height card for one zone: a faction-tinted background image inside a one-unit
 * colored frame, a pin image, the zone's full name, a chevron, and a row of three faction icons,
 * each followed by its count. The constructor lays everything out from the zone passed in and
 * keeps references to the parts that can change. Assigning a non-null ZoneInfo stores it and hands
 * RefreshDisplay to the property notifier. RefreshDisplay rereads the stored zone and updates the
 * background, frame color, pin, name and counts; icons, chevron and layout stay as built.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
  internal class ZoneSummaryGrid : Xamarin.Forms.Grid
  {
    public static readonly BindableProperty ZoneProperty = BindableProperty.Create(StringTable.GetString(23309), typeof (Zone), typeof (ZoneSummaryGrid), null, BindingMode.OneWay, null, null, null, null, null);
    /// <summary>
    /// Copied from the constructor's zone and never updated, so ZoneId keeps the first zone's id
    /// even if ZoneInfo later holds another.
    /// </summary>
    private int zoneId;
    private CachedImageView backgroundImage;
    /// <summary>
    /// Top, right, bottom and left frame boxes, recolored together by RefreshDisplay.
    /// </summary>
    private List<BoxView> borderBoxes;
    private CachedImageView pinImage;
    private Label zoneNameLabel;
    private Label legionCountLabel;
    private Label swarmCountLabel;
    private Label facelessCountLabel;

    public int ZoneId
    {
      get
      {
        return this.zoneId;
      }
    }

    public Zone ZoneInfo
    {
      get
      {
        return (Zone) this.GetValue(ZoneSummaryGrid.ZoneProperty);
      }
      set
      {
        // A null assignment is ignored: the old zone stays stored and no refresh is queued. Until
        // the first assignment, ZoneInfo returns the property's null default, because the
        // constructor never sets it.
        if (value != null)
        {
          this.SetValue(ZoneSummaryGrid.ZoneProperty, value);
          AppContext.Services.PropertyNotifier.Notify(new Action(this.RefreshDisplay), StringTable.GetString(23293));
        }
      }
    }

    internal ZoneSummaryGrid(Zone zone)
    {
      this.zoneId = zone.ZoneId;
      ImageEnum backgroundKind = ImageEnum.BG_BLUE_SM;
      Color factionColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
      // The checks run in order, so a zone with several flags set takes the first match (Swarm,
      // then Legion, then Faceless). A zone with none keeps the blue background and Primary1.
      if (zone.IsSwarm)
      {
        backgroundKind = ImageEnum.BG_SWARM_SM;
        factionColor = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
      }
      else if (zone.IsLegion)
      {
        backgroundKind = ImageEnum.BG_LEGION_SM;
        factionColor = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
      }
      else if (zone.IsFaceless)
      {
        backgroundKind = ImageEnum.BG_FACELESS_SM;
        factionColor = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
      }
      this.backgroundImage = new CachedImageView(false)
      {
        Aspect = Aspect.Fill,
        ImageKind = backgroundKind
      };
      this.borderBoxes = new List<BoxView>();
      BoxView topBorder = new BoxView() { Color = factionColor };
      BoxView rightBorder = new BoxView() { Color = factionColor };
      BoxView bottomBorder = new BoxView() { Color = factionColor };
      BoxView leftBorder = new BoxView() { Color = factionColor };
      // Rows are 1, 38, 29 and 1 units high with no row spacing, giving a 69-unit card whose first
      // and last rows are the frame edges.
      RowDefinitionCollection rows = new RowDefinitionCollection();
      rows.Add(new RowDefinition()
      {
        Height = new GridLength(1.0, GridUnitType.Absolute)
      });
      rows.Add(new RowDefinition()
      {
        Height = new GridLength(38.0, GridUnitType.Absolute)
      });
      rows.Add(new RowDefinition()
      {
        Height = new GridLength(29.0, GridUnitType.Absolute)
      });
      rows.Add(new RowDefinition()
      {
        Height = new GridLength(1.0, GridUnitType.Absolute)
      });
      this.RowDefinitions = rows;
      // Columns 0 and 8 are the one-unit frame edges. Columns 1, 3 and 5 (30 units) hold icons,
      // column 7 (20 units) holds the chevron, and the equal star columns 2, 4 and 6 share the
      // rest. At 428 wide, the fixed columns take 112 and the eight 2-unit gaps take 16, leaving
      // 300, so each star column gets 100.
      ColumnDefinitionCollection columns = new ColumnDefinitionCollection();
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(1.0, GridUnitType.Absolute)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(30.0, GridUnitType.Absolute)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(0.33, GridUnitType.Star)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(30.0, GridUnitType.Absolute)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(0.33, GridUnitType.Star)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(30.0, GridUnitType.Absolute)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(0.33, GridUnitType.Star)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(20.0, GridUnitType.Absolute)
      });
      columns.Add(new ColumnDefinition()
      {
        Width = new GridLength(1.0, GridUnitType.Absolute)
      });
      this.ColumnDefinitions = columns;
      this.ColumnSpacing = 2.0;
      this.RowSpacing = 0.0;
      // Spans are left, right, top, bottom with exclusive ends, so the background covers every
      // column but only rows 0 and 1, leaving the count row uncovered. It is added first so that
      // later children draw over it.
      this.Children.Add((View) this.backgroundImage, 0, 9, 0, 2);
      this.borderBoxes.Add(topBorder);
      this.borderBoxes.Add(rightBorder);
      this.borderBoxes.Add(bottomBorder);
      this.borderBoxes.Add(leftBorder);
      // Each border runs the full width or height along a one-unit row or column, and the four
      // together form the frame.
      this.Children.Add((View) topBorder, 0, 9, 0, 1);
      this.Children.Add((View) rightBorder, 8, 9, 0, 4);
      this.Children.Add((View) bottomBorder, 0, 9, 3, 4);
      this.Children.Add((View) leftBorder, 0, 1, 0, 4);
      // Row 2 reads legion icon and count in columns 1 and 2, swarm in 3 and 4, faceless in 5 and
      // 6, regardless of the order in which they are added.
      CachedImageView swarmIcon = ImageFactory.CreateImage(ImageEnum.ICN_S_SM, false);
      swarmIcon.HeightRequest = 15.0;
      swarmIcon.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) swarmIcon, 3, 2);
      CachedImageView legionIcon = ImageFactory.CreateImage(ImageEnum.ICN_L_SM, false);
      legionIcon.HeightRequest = 15.0;
      legionIcon.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) legionIcon, 1, 2);
      CachedImageView facelessIcon = ImageFactory.CreateImage(ImageEnum.ICN_F_SM, false);
      facelessIcon.HeightRequest = 15.0;
      facelessIcon.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) facelessIcon, 5, 2);
      CachedImageView chevron = new CachedImageView(false);
      chevron.ImageKind = ImageEnum.ICN_CHEV_SM;
      chevron.WidthRequest = 10.0;
      chevron.HorizontalOptions = LayoutOptions.Start;
      chevron.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) chevron, 7, 1);
      this.pinImage = new CachedImageView(false);
      this.pinImage.ImageKind = PinImages.PinImageForZone(zone, false);
      this.pinImage.HorizontalOptions = LayoutOptions.Center;
      this.pinImage.VerticalOptions = LayoutOptions.Center;
      this.pinImage.WidthRequest = 25.0;
      this.pinImage.HeightRequest = 25.0;
      this.Children.Add((View) this.pinImage, 1, 1);
      // The name spans columns 2 through 6 of the 38-unit row, between the pin in column 1 and the
      // chevron in column 7.
      this.zoneNameLabel = LabelFactory.CreateNamedLabel(zone.ZoneFullName, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.zoneNameLabel.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) this.zoneNameLabel, 2, 7, 1, 2);
      this.swarmCountLabel = LabelFactory.CreateNamedLabel(zone.SwarmCountString, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.swarmCountLabel.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) this.swarmCountLabel, 4, 2);
      this.legionCountLabel = LabelFactory.CreateNamedLabel(zone.LegionCountString, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.legionCountLabel.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) this.legionCountLabel, 2, 2);
      this.facelessCountLabel = LabelFactory.CreateNamedLabel(zone.FacelessCountString, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.facelessCountLabel.VerticalOptions = LayoutOptions.Center;
      this.Children.Add((View) this.facelessCountLabel, 6, 2);
    }

    private async void RefreshDisplay()
    {
      // Task.Delay(0) returns an already completed task, so the rest of the method runs
      // synchronously within the call.
      await Task.Delay(0);
      // Uses the same faction order and fallback as the constructor, so a zone whose faction
      // changed gets the matching background and frame color.
      ImageEnum img = ImageEnum.BG_BLUE_SM;
      Color color = SkinColorPalette.GetSkinColor(SkinColors.Primary1);
      if (this.ZoneInfo.IsSwarm)
      {
        img = ImageEnum.BG_SWARM_SM;
        color = SkinColorPalette.GetSkinColor(SkinColors.Swarm1);
      }
      else if (this.ZoneInfo.IsLegion)
      {
        img = ImageEnum.BG_LEGION_SM;
        color = SkinColorPalette.GetSkinColor(SkinColors.Legion1);
      }
      else if (this.ZoneInfo.IsFaceless)
      {
        img = ImageEnum.BG_FACELESS_SM;
        color = SkinColorPalette.GetSkinColor(SkinColors.Faceless1);
      }
      this.backgroundImage.ImageKind = img;
      foreach (BoxView box in this.borderBoxes)
        box.Color = color;
      this.pinImage.ImageKind = PinImages.PinImageForZone(this.ZoneInfo, false);
      this.swarmCountLabel.Text = this.ZoneInfo.SwarmCountString;
      this.facelessCountLabel.Text = this.ZoneInfo.FacelessCountString;
      this.legionCountLabel.Text = this.ZoneInfo.LegionCountString;
      this.zoneNameLabel.Text = this.ZoneInfo.ZoneFullName;
    }
  }
}
