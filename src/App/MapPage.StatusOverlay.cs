/*
 * Builds the map page's overlay layer on rootLayout2: an empty large label near the top, then two
 * further build steps, then a bottom-anchored grid of four bold status labels, and finally a
 * status message label. The visibility of each status label, and the text of two of them, are
 * bound to MapViewModel properties, so they show, hide and update as the view model changes.
 * Children added later to an AbsoluteLayout are drawn above earlier ones, so the grid and status
 * label sit on top of anything the two build calls add to rootLayout2.
 */
using Xamarin.Forms;
using Zennorio.Client.Enums;

namespace App
{
    public partial class MapPage : ContentPage, IPopupHost
    {
        private void BuildLayout()
        {
            addPinButton = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start);
            // XProportional with x = 0.5 centres the label horizontally, while y stays absolute:
            // if LayoutExtraSize were 20, the top would sit 120 units down.
            rootLayout2.Children.Add(addPinButton, new Rectangle(0.5, (LayoutExtraSize + 100), AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional);
            BuildLayout3();
            BuildLayout2();

            // InputTransparent lets taps fall through to the map underneath. Auto rows holding
            // hidden labels shrink to nothing, so visible labels stack just above the fixed
            // FooterOffset row, which keeps them clear of the bottom edge.
            overlayGrid = new Grid
            {
                InputTransparent = true,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.End,
                ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(FooterOffset) }
                },
            };

            // The text is read once from SettingsStore here and never bound, so later changes to
            // that setting will not reach this label.
            notPinLayerLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.SecondaryEntryText, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            notPinLayerLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.IsNotPinLayerVisible));
            notPinLayerLabel.HorizontalTextAlignment = TextAlignment.Center;
            notPinLayerLabel.VerticalTextAlignment = TextAlignment.Center;
            notPinLayerLabel.FontAttributes = FontAttributes.Bold;
            overlayGrid.Children.Add(notPinLayerLabel, 0, 0);

            maxPinsLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.CacheEntry72Text, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            maxPinsLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.DisplayMaxPinsReached));
            maxPinsLabel.HorizontalTextAlignment = TextAlignment.Center;
            maxPinsLabel.VerticalTextAlignment = TextAlignment.Center;
            maxPinsLabel.FontAttributes = FontAttributes.Bold;
            overlayGrid.Children.Add(maxPinsLabel, 0, 1);

            downloadingLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value48, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            downloadingLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.DownloadingPins));
            downloadingLabel.HorizontalTextAlignment = TextAlignment.Center;
            downloadingLabel.VerticalTextAlignment = TextAlignment.Center;
            downloadingLabel.FontAttributes = FontAttributes.Bold;
            overlayGrid.Children.Add(downloadingLabel, 0, 2);

            // The constructor gets the current count text so the label is correct at once. The
            // binding below keeps it updated afterwards.
            drawingPinsLabel = LabelFactory.CreateNamedLabel(viewModel.AddingPinCountText, NamedSize.Micro, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            drawingPinsLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.AddingPinCountText));
            drawingPinsLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.DrawingPins));
            drawingPinsLabel.HorizontalTextAlignment = TextAlignment.Center;
            drawingPinsLabel.VerticalTextAlignment = TextAlignment.Center;
            drawingPinsLabel.FontAttributes = FontAttributes.Bold;
            overlayGrid.Children.Add(drawingPinsLabel, 0, 3);

            // Proportional y = 1 with full proportional width pins the grid's bottom edge to the
            // bottom of rootLayout2 across its whole width.
            rootLayout2.Children.Add(overlayGrid, new Rectangle(0, 1, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            // The label starts empty because its text comes only from the MapStatusMessage
            // binding.
            statusLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            statusLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.MapStatusMessage));
            statusLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<MapViewModel>(vm => vm.ShowMapStatusMessage));
            statusLabel.HorizontalTextAlignment = TextAlignment.Center;
            statusLabel.VerticalTextAlignment = TextAlignment.Center;
            statusLabel.FontAttributes = FontAttributes.Bold;
            // Proportional y places the label at 60% of the free height: with a parent of 1000 and
            // a label of 40, its top is (1000 − 40) × 0.6 = 576.
            rootLayout2.Children.Add(statusLabel, new Rectangle(0, 0.6, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
        }
    }
}
