/*
 * Displays one formation as a list row. The constructor builds a fixed single-row grid holding an
 * icon and two labels. Each binding change copies a FormationInfo's family icon, name and quantity
 * text into those views.
 */
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    internal class FormationCell : ViewCell
    {
        private CachedImageView _iconCachedImage;
        private Label _leftLabel;
        private Label _rightLabel;
        public FormationCell()
        {
            // There is one 25-unit row. The icon column is fixed at 25, the quantity column sizes
            // to its text, and the name column takes whatever width is left, so a long name is
            // squeezed before the quantity is.
            var rootGrid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition(){Height = new GridLength(25, GridUnitType.Absolute)}
                },
                ColumnDefinitions = {
                    new ColumnDefinition(){Width = new GridLength(25, GridUnitType.Absolute)},
                    new ColumnDefinition(){Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition(){Width = GridLength.Auto},
                }
            };

            _iconCachedImage = new CachedImageView(false)
            {
                HeightRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, 
            };
            rootGrid.Children.Add(_iconCachedImage, 0, 0);

            _leftLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _leftLabel.VerticalTextAlignment = TextAlignment.Center;
            rootGrid.Children.Add(_leftLabel, 1, 0);

            _rightLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            _rightLabel.VerticalTextAlignment = TextAlignment.Center;
            rootGrid.Children.Add(_rightLabel, 2, 0);

            View = rootGrid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context of any other type, or null, leaves the icon and both labels
            // showing whatever they held before.
            var data = BindingContext as FormationInfo;
            if (data!= null)
            {
                // The family id is converted to a family enum, and the icon is always the
                // LaunchResult variant for that family.
                _iconCachedImage.Source = ImageFactory.ToImageSource(FormationIcons2.GetIcon(FormationConverter.GetFormationFamilyEnum(data.FamilyId), FormationIconStatusEnum.LaunchResult));
                _leftLabel.Text = data.FormationName;
                _rightLabel.Text = data.QuantityText;
            }
        }
    }
}
