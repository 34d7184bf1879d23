/*
 * Draws a list as a table with one 25-unit row per item: a formation icon, the family name, a text
 * column and, for bot lists, an optional destroyed-count column. Assigning Bots or Formations
 * through the property setter clears the grid's children and rebuilds the rows from the list, then
 * stores the list in the bindable property that the getter reads back. Both lists draw into the
 * same children and row definitions, so whichever is assigned last replaces what the other drew.
 * ShowDetails is only read while Bots is being built, so it has to be set before Bots to change
 * the destroyed-label color.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using Zennorio.Client.Enums;
using Zennorio.Client.Models.Svc;

namespace App
{
    #region FormationGrid
    internal class FormationGrid : Grid
    {
        internal FormationGrid()
        {
            // With no row spacing, the grid's height is the row count times the 25-unit row
            // height.
            RowSpacing = 0;
            Xamarin.Forms.ColumnDefinitionCollection columns = new Xamarin.Forms.ColumnDefinitionCollection();
            // Column 0 is fixed at the 25-unit icon width. Column 1 takes the remaining width, so
            // a long name is tail-truncated instead of pushing the text columns. Columns 2 and 3
            // size to their widest label.
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = new GridLength(25, GridUnitType.Absolute) });
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = GridLength.Auto });
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions = columns;
        }

        /// <summary>
        /// Plain field-backed flag, not a bindable property, so changing it does not recolor labels
        /// that are already built.
        /// </summary>
        public bool ShowDetails
        {
            get
            {
                return showDetails;
            }

            set
            {
                showDetails = value;
            }
        }

        public List<FormationBotsDto> Bots
        {
            get { return (List<FormationBotsDto>)GetValue(BotsProperty); }
            set
            {
                // Both children and row definitions are cleared, so no rows are left over from a
                // longer earlier list; for example, 5 old items followed by 2 new ones leaves
                // exactly rows 0 and 1.
                Children.Clear();
                RowDefinitions.Clear();
                if (value != null && value.Count > 0)
                {
                    for (int row = 0; row < value.Count; row++)
                    {
                        // Adds a row only when the index has no row yet; after the clear above,
                        // this adds exactly one row per item.
                        if (RowDefinitions.Count - 1 < row)
                        {
                            RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
                        }

                        // The icon is looked up from the family enum converted from the item's
                        // family id, using the LaunchResult icon status.
                        CachedImageView icon = new CachedImageView(false)
                        {
                            ImageKind = FormationIcons2.GetIcon(FormationConverter.GetFormationFamilyEnum(value[row].FormationFamilyId), FormationIconStatusEnum.LaunchResult),
                            HeightRequest = 25,
                            WidthRequest = 25,
                            Margin = new Thickness(0, 4),
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center
                        };
                        Children.Add(icon, 0, row);

                        Label nameLabel = LabelFactory.CreateNamedLabel(FormationConverter.GetFormationFamilyName(value[row].FormationFamilyId), NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                        nameLabel.VerticalTextAlignment = TextAlignment.Center;
                        nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                        Children.Add(nameLabel, 1, row);

                        Label botsLabel = LabelFactory.CreateNamedLabel(value[row].EndingBotsText, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                        botsLabel.VerticalTextAlignment = TextAlignment.Center;
                        Children.Add(botsLabel, 2, row);

                        // A row with zero destroyed bots gets no label in column 3; if no row has
                        // one, that auto-sized column has no content.
                        if (value[row].BotsDestroyed != 0)
                        {
                            // The text is the destroyed-count text placed between two table
                            // strings.
                            Label destroyedLabel = LabelFactory.CreateNamedLabel(string.Concat(StringTable.GetString(24301), value[row].BotsDestroyedText, StringTable.GetString(24303)), NamedSize.Default, SkinColors.Success, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                            destroyedLabel.VerticalTextAlignment = TextAlignment.Center;
                            // With ShowDetails on, the destroyed label switches from the Success
                            // color to Alert1.
                            if (ShowDetails)
                            {
                                destroyedLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Alert1);
                            }

                            Children.Add(destroyedLabel, 3, row);
                        }
                    }
                }

                // The list is stored after the rows are built. A binding on BotsProperty writes
                // through SetValue and skips this setter, so rows are built only when Bots is
                // assigned in code.
                SetValue(BotsProperty, value);
            }
        }

        /// <summary>
        /// Same row layout as Bots, but with medium-size text and a right-aligned quantity in
        /// column 2; column 3 stays empty.
        /// </summary>
        public List<FormationInfo> Formations
        {
            get { return (List<FormationInfo>)GetValue(FormationsProperty); }
            set
            {
                Children.Clear();
                if (value != null && value.Count > 0)
                {
                    for (int row = 0; row < value.Count; row++)
                    {
                        if (RowDefinitions.Count - 1 < row)
                        {
                            RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new GridLength(25, GridUnitType.Absolute) });
                        }

                        CachedImageView icon = new CachedImageView(false)
                        {
                            ImageKind = FormationIcons2.GetIcon(FormationConverter.GetFormationFamilyEnum(value[row].FamilyId), FormationIconStatusEnum.LaunchResult),
                            HeightRequest = 25,
                            WidthRequest = 25,
                            Margin = new Thickness(0, 4),
                            VerticalOptions = LayoutOptions.Center,
                        };
                        Children.Add(icon, 0, row);

                        Label nameLabel = LabelFactory.CreateNamedLabel(FormationConverter.GetFormationFamilyName(value[row].FamilyId), NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                        nameLabel.VerticalTextAlignment = TextAlignment.Center;
                        nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                        Children.Add(nameLabel, 1, row);

                        Label quantityLabel = LabelFactory.CreateNamedLabel(value[row].QuantityText, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                        quantityLabel.VerticalTextAlignment = TextAlignment.Center;
                        // End alignment right-aligns each quantity within column 2, which is sized
                        // to the widest quantity, so the values line up on the right.
                        quantityLabel.HorizontalTextAlignment = TextAlignment.End;
                        Children.Add(quantityLabel, 2, row);
                    }
                }

                SetValue(FormationsProperty, value);
            }
        }

        /// <summary>
        /// With the null default, the getter returns null until a list has been assigned.
        /// </summary>
        public static readonly BindableProperty BotsProperty = BindableProperty.Create(
            StringTable.GetString(24289),
            typeof(List<FormationBotsDto>),
            typeof(FormationGrid),
            defaultValue: null);

        public static readonly BindableProperty FormationsProperty = BindableProperty.Create(
            StringTable.GetString(24289),
            typeof(List<FormationInfo>),
            typeof(FormationGrid),
            defaultValue: null);

        private bool showDetails;
    }

    #endregion//FormationGrid
}
