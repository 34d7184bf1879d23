using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App
{
    /// <summary>
    /// Row with an icon in an auto-sized left column and a caption filling the rest; it reacts to
    /// taps like any other action button.
    /// </summary>
    class ImageLabelRow : ActionButton
    {
        /// <summary>
        /// The icon.
        /// </summary>
        CachedImageView icon;

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>The label.</value>
        public ThemedLabel Caption => TextLabel;

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public CachedImageView Title
        {
            get
            {
                return icon;
            }
            private set
            {
                icon = value;
            }
        }

        /// <summary>
        /// Height in device-independent units; kept in step with the icon's HeightRequest by the
        /// ContentView setter.
        /// </summary>
        int rowHeight;

        /// <summary>
        /// Gets or sets the height of the row.
        /// </summary>
        /// <value>The height of the row.</value>
        public int ContentView
        {
            get
            {
                return rowHeight;
            }
            // Resizing the icon drives the row height, since the icon column is auto-sized and the
            // caption is centred against it.
            set
            {
                rowHeight = value;
                Title.HeightRequest = rowHeight;
            }
        }

        /// <summary>
        /// Gets or sets the image enum.
        /// </summary>
        /// <value>The image enum.</value>
        public ImageEnum Image
        {
            get
            {
                return Title.ImageKind;
            }
            set
            {
                Title.ImageKind = value;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return Caption.Text;
            }
            // Captions are kept to a single line; long text is cut rather than wrapping and
            // growing the row.
            set
            {
                Caption.Text = value;
                Caption.LineBreakMode = LineBreakMode.NoWrap;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelRow"/> class.
        /// </summary>
        public ImageLabelRow()
        {
            rowHeight = 20;

            // The caption must exist before Caption is read below, because Caption only forwards
            // TextLabel.
            TextLabel = new ThemedLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 15, 0),
                NamedFontSize = FontSize,
            };

            // The icon starts at the 20-unit default row height, so the row is 20 plus the 5 + 5
            // vertical margins, 30 units tall, until ContentView is set.
            Title = new CachedImageView(false)
            {
                HeightRequest = rowHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 5, 0, 5)
            };

            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition
                {
                    Width = GridLength.Auto
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
            };

            // Icon goes in column 0 and caption in column 1, matching the Auto and Star column
            // definitions above.
            Children.Add(Title, 0, 0);
            Children.Add(Caption, 1, 0);

            // The highlight, borders and click handling are set up last, after the children are
            // placed.
            base.ContentView = CreateHighlight();

            BuildBorders();

            SetupClick();
        }
    }
}
