/*
 * Builds a profile header as a one-row grid with three columns: a 100-by-100 image inside a
 * one-unit border, a fixed 15-unit gap, and a stretching column. The stretching column holds a
 * divider line, the given text as a large label, and a row of two small uppercase labels read from
 * the shared settings store. The settings values are read once, in the constructor.
 */
using Zennorio.Client.Enums;

namespace App
{
    public class ProfileHeaderView : Xamarin.Forms.Grid
    {
        public ProfileHeaderView(ImageEnum image, string text)
        {
            Padding = new Xamarin.Forms.Thickness(0, 0, 0, 10);

            // The Auto row height lets the row grow to fit the taller of the framed image and the
            // details stack.
            var rows = new Xamarin.Forms.RowDefinitionCollection();
            rows.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            RowDefinitions = rows;

            var columns = new Xamarin.Forms.ColumnDefinitionCollection();
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(15, Xamarin.Forms.GridUnitType.Absolute) });
            // The star column takes whatever width is left after the image and the 15-unit gap.
            columns.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star) });
            ColumnDefinitions = columns;

            // The inner 3x3 grid draws the border: its outer rows and columns are one unit thick,
            // and the centre cell holds the image.
            var frame = new Xamarin.Forms.Grid();
            frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) });
            frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
            frame.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) });
            frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) });
            frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Auto });
            frame.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Absolute) });

            // The arguments are left, right, top and bottom, with the right and bottom indices
            // exclusive. Columns 0 to 3 in row 0 therefore cover the top edge, and the next three
            // calls draw the bottom, left and right edges, which overlap at the corners.
            frame.Children.Add(new Xamarin.Forms.BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 0, 1);
            frame.Children.Add(new Xamarin.Forms.BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 3, 2, 3);
            frame.Children.Add(new Xamarin.Forms.BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 0, 1, 0, 3);
            frame.Children.Add(new Xamarin.Forms.BoxView
            {
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
            }, 2, 3, 0, 3);

            // The fixed width and height requests give the Auto centre cell a 100-by-100 size to
            // measure.
            var imageView = new Xamarin.Forms.ContentView();
            imageView.WidthRequest = 100;
            imageView.HeightRequest = 100;
            imageView.Content = ImageFactory.CreateImage(image, false);
            frame.Children.Add(imageView, 1, 1);

            Children.Add(frame, 0, 0);

            var details = new Xamarin.Forms.StackLayout();
            // The one-unit-high BoxView draws a thin divider above the text.
            details.Children.Add(new Xamarin.Forms.BoxView
            {
                HeightRequest = 1,
                Color = SkinColorPalette.GetSkinColor(SkinColors.Primary2)
            });
            details.Children.Add(LabelFactory.CreateNamedLabel(text, Xamarin.Forms.NamedSize.Large, SkinColors.Foreground1, SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start));

            var tags = new Xamarin.Forms.StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal
            };
            tags.Padding = new Xamarin.Forms.Thickness(0, 0, 0, 5);
            // ToUpper is called directly on both settings values, so they must not be null. The
            // second tag swaps colours, drawing Background1 text on a Primary1 fill.
            tags.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value18.ToUpper(), Xamarin.Forms.NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start));
            tags.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.Value16.ToUpper(), Xamarin.Forms.NamedSize.Small, SkinColors.Background1, SkinColors.Primary1, Xamarin.Forms.TextAlignment.Start, Xamarin.Forms.TextAlignment.Start));
            details.Children.Add(tags);

            Children.Add(details, 2, 0);
        }
    }
}
