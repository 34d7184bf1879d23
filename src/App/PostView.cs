/*
 * Renders one chat message as a Grid with three rows: a header with the sender's codename and like
 * and abuse counters, a content grid with the message text, images, link previews, links and
 * icons, and a warning line. Header and override values come from bindings to a ChatMessage in the
 * binding context. The Tags property sends an array of message parts through RenderTags, which
 * sorts each part by its leading marker from the string table and rebuilds the rows of the content
 * grid. The property setters write straight into the labels that BuildLayout creates, so they
 * depend on it having run. Taps on images, previews and links go through small per-item context
 * objects that pass their stored URL to the navigation service.
 */
using Zennorio.Client.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xamarin.Forms;

namespace App
{
  /// <summary>
  /// Shows one chat message: the sender's codename, the message text, like and abuse counters and any images,
  /// link previews, links and icons embedded in the message
  /// </summary>
  class PostView : Grid
  {
    /// <summary>
    /// Static, so one value is shared by every PostView; RenderTags reads it each time it renders.
    /// </summary>
    private static bool debugMode;
    private const double SmallSpacing = 6.0;
    /// <summary>
    /// Left indent of the message content
    /// </summary>
    private const double Indent = 40.0;
    /// <summary>
    /// Width and height of the like and abuse icons
    /// </summary>
    private const double IconSize = 15.0;
    /// <summary>
    /// The name of the sender as it is rendered in this message
    /// </summary>
    private Label codenameLabel;
    /// <summary>
    /// Grid holding the message text, images, links and icons
    /// </summary>
    private Grid contentGrid;
    /// <summary>
    /// The message to be rendered
    /// </summary>
    private Label messageLabel;
    /// <summary>
    /// Untranslated text of the message; only created in chat mode
    /// </summary>
    private Label untranslatedLabel;
    /// <summary>
    /// The icon shown when the message has likes
    /// </summary>
    private CachedImageView likedIcon;
    /// <summary>
    /// The icon shown when the message has no likes
    /// </summary>
    private CachedImageView emptyLikeIcon;
    /// <summary>
    /// The number of likes this message has attained
    /// </summary>
    private Label likeCountLabel;
    /// <summary>
    /// The abuse report icon (a flag)
    /// </summary>
    private CachedImageView abuseIcon;
    /// <summary>
    /// The number of abuse reports this message has attained
    /// </summary>
    private Label abuseCountLabel;
    /// <summary>
    /// The override message of the message
    /// </summary>
    private Label overrideLabel;
    /// <summary>
    /// The warning line
    /// </summary>
    private Label warningLabel;
    /// <summary>
    /// The color code parsed from the message
    /// </summary>
    private int colorCode;
    /// <summary>
    /// Whether this view is used in chat, where untranslated text is shown separately
    /// </summary>
    private bool isChat;
    /// <summary>
    /// The last value assigned to Text
    /// </summary>
    private string lastText;
    /// <summary>
    /// [bindable] The name shown at the top of this view
    /// </summary>
    public static readonly BindableProperty TextProperty;
    /// <summary>
    /// [bindable] The color of the name, message and override text
    /// </summary>
    public static readonly BindableProperty TextColorProperty;
    /// <summary>
    /// [bindable] The text of the warning line
    /// </summary>
    public static readonly BindableProperty WarningTextProperty;
    /// <summary>
    /// [bindable] Whether the warning line is visible
    /// </summary>
    public static readonly BindableProperty ShowWarningProperty;
    /// <summary>
    /// [bindable] When set, the like and abuse icons are hidden
    /// </summary>
    public static readonly BindableProperty ShowIconsProperty;
    /// <summary>
    /// [bindable] The message parts (String[]) to parse and render
    /// </summary>
    public static readonly BindableProperty TagsProperty;
    /// <summary>
    /// A stack in which images and link previews are rendered
    /// </summary>
    private StackLayout imageStack;
    /// <summary>
    /// A stack in which links are rendered
    /// </summary>
    private StackLayout linkStack;
    /// <summary>
    /// A horizontal stack in which small icons are rendered
    /// </summary>
    private StackLayout iconStack;

    /// <summary>
    /// When set, images and link previews are listed as plain links instead of being rendered
    /// </summary>
    public static bool DebugMode
    {
      get
      {
        return PostView.debugMode;
      }
      set
      {
        // Changing this affects only renders that happen afterwards; views that are already
        // rendered keep their images until their Tags are set again.
        PostView.debugMode = value;
      }
    }

    /// <summary>
    /// The color code parsed from the last message; zero when none was given
    /// </summary>
    public int LikeCount
    {
      get
      {
        // Backed by colorCode. RenderTags resets it to zero on each render and stores the parsed
        // number only when the marker is followed by an integer.
        return this.colorCode;
      }
      set
      {
        this.colorCode = value;
      }
    }

    /// <summary>
    /// Constructor to instantiate and begin rendering a message
    /// </summary>
    public PostView(bool isChat = false)
    {
      // Set before BuildLayout, which reads it to decide whether to create the extra untranslated
      // row.
      this.isChat = isChat;
      // Paired with the Release call in the finalizer, so the logger sees both the creation and
      // the collection of each view.
      AppContext.Services.Logger.Track(this);
      try
      {
        // If building the layout throws, the catch block below replaces it with a single-cell grid
        // holding a fallback label, so the view still shows something.
        this.BuildLayout();
      }
      catch (Exception ex)
      {
        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(23381) + ex.Message);
        // Replaces the five-column, three-row layout with one star column and one auto row,
        // leaving room only for the fallback label.
        this.ColumnDefinitions = new ColumnDefinitionCollection()
        {
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Star) }
        };
        this.RowDefinitions = new RowDefinitionCollection()
        {
          new RowDefinition() { Height = GridLength.Auto }
        };
        this.Children.Add((View) new ContentView()
        {
          Content = new Label()
          {
            Text = StringTable.GetString(23417)
          }
        }, 0, 0);
      }
      // Chat views start with the warning line visible. This goes through the ShowWarning setter,
      // so it both sets warningLabel.IsVisible and stores the bindable value.
      if (isChat)
        this.ShowWarning = true;
    }

    ~PostView()
    {
      // Runs on the finalizer thread when the view is collected, not when it leaves the screen.
      AppContext.Services.Logger.Release(this);
    }

    /// <summary>
    /// Builds the header row with the codename and counters and the content grid below it
    /// </summary>
    private void BuildLayout()
    {
      // The margin has no left value but 6 on the right; the ShowIcons setter clears it to zero.
      this.Padding = new Thickness(3.0);
      this.Margin = new Thickness(0.0, 3.0, 6.0, 3.0);
      this.RowDefinitions = new RowDefinitionCollection()
      {
        new RowDefinition() { Height = GridLength.Auto },
        new RowDefinition() { Height = GridLength.Auto },
        new RowDefinition() { Height = GridLength.Auto }
      };
      // Column 0 takes the remaining width for the codename, and the four auto columns fit the
      // like icon, like count, abuse icon and abuse count.
      this.ColumnDefinitions = new ColumnDefinitionCollection()
      {
        new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Star) },
        new ColumnDefinition() { Width = GridLength.Auto },
        new ColumnDefinition() { Width = GridLength.Auto },
        new ColumnDefinition() { Width = GridLength.Auto },
        new ColumnDefinition() { Width = GridLength.Auto }
      };
      this.codenameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      // This binding resolves against the view's BindingContext, which is expected to be a
      // ChatMessage; the Text setter can overwrite the label's text later.
      this.codenameLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ChatMessage>(x => x.Codename));
      this.Children.Add((View) this.codenameLabel, 0, 0);
      // The liked and empty-like icons share cell (1,0). Their bindings to ShowLikeCount and
      // ShowEmptyLikeImage decide which one shows, so normally only one is visible at a time.
      this.likedIcon = new CachedImageView(false)
      {
        InputTransparent = true,
        ImageKind = ImageEnum.ICN_COM_STAR_LIKED,
        WidthRequest = IconSize,
        HeightRequest = IconSize
      };
      // The same ShowLikeCount flag also drives likeCountLabel below, so the filled star and the
      // count appear and disappear together.
      this.likedIcon.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowLikeCount));
      this.Children.Add((View) this.likedIcon, 1, 0);
      this.emptyLikeIcon = new CachedImageView(false)
      {
        InputTransparent = true,
        ImageKind = ImageEnum.ICN_COM_STAR_UNFILLED,
        WidthRequest = IconSize,
        HeightRequest = IconSize
      };
      this.emptyLikeIcon.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowEmptyLikeImage));
      this.Children.Add((View) this.emptyLikeIcon, 1, 0);
      this.likeCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.likeCountLabel.VerticalOptions = LayoutOptions.Center;
      this.likeCountLabel.VerticalTextAlignment = TextAlignment.Center;
      this.likeCountLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ChatMessage>(x => x.LikedCount));
      this.likeCountLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowLikeCount));
      this.Children.Add((View) this.likeCountLabel, 2, 0);
      this.abuseIcon = new CachedImageView(false)
      {
        InputTransparent = true,
        IsVisible = false,
        ImageKind = ImageEnum.ICN_FLAG_SM,
        WidthRequest = IconSize,
        HeightRequest = IconSize
      };
      // The binding replaces the IsVisible = false set in the initializer once a binding context
      // is present; until then the flag stays hidden.
      this.abuseIcon.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowAbuseCount));
      this.Children.Add((View) this.abuseIcon, 3, 0);
      this.abuseCountLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.abuseCountLabel.VerticalOptions = LayoutOptions.Center;
      this.abuseCountLabel.VerticalTextAlignment = TextAlignment.Center;
      this.abuseCountLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ChatMessage>(x => x.AbuseCount));
      this.abuseCountLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowAbuseCount));
      this.Children.Add((View) this.abuseCountLabel, 4, 0);
      // The content grid has four auto rows: 0 message text, 1 images and previews, 2 links, 3
      // icons. RenderTags depends on these row numbers.
      this.contentGrid = new Grid()
      {
        Padding = new Thickness(40.0, 0.0, IconSize, 5.0),
        RowSpacing = 0.0,
        ColumnDefinitions = new ColumnDefinitionCollection()
        {
          new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Star) }
        },
        RowDefinitions = new RowDefinitionCollection()
        {
          new RowDefinition() { Height = GridLength.Auto },
          new RowDefinition() { Height = GridLength.Auto },
          new RowDefinition() { Height = GridLength.Auto },
          new RowDefinition() { Height = GridLength.Auto }
        }
      };
      if (this.isChat)
      {
        // The fifth row, index 4, exists only in chat mode and holds the untranslated text.
        this.contentGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        this.untranslatedLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
        this.contentGrid.Children.Add((View) this.untranslatedLabel, 0, 4);
      }
      // Visibility passes through BindingConverter on the same ShowOverrideMessage flag that shows
      // overrideLabel, which shares this grid's cell.
      this.contentGrid.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowOverrideMessage), BindingMode.Default, new BindingConverter());
      this.messageLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.contentGrid.Children.Add((View) this.messageLabel, 0, 0);
      // Grid.Children.Add(view, left, right, top, bottom) is used here: columns 0 to 4 of row 1,
      // so the content spans the whole width under the header.
      this.Children.Add((View) this.contentGrid, 0, 5, 1, 2);
      this.overrideLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.overrideLabel.SetBinding(VisualElement.IsVisibleProperty, PropertyNames.NameOf<ChatMessage>(x => x.ShowOverrideMessage));
      this.overrideLabel.SetBinding(Label.TextProperty, PropertyNames.NameOf<ChatMessage>(x => x.OverrideMessage));
      // Placed in the same cell as contentGrid, so the override text and the message content
      // overlap unless the bindings hide one of them.
      this.Children.Add((View) this.overrideLabel, 0, 5, 1, 2);
      this.warningLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
      this.warningLabel.HorizontalTextAlignment = TextAlignment.Center;
      this.warningLabel.IsVisible = false;
      // Spans all five columns of row 2; it stays hidden until ShowWarning is set to true.
      this.Children.Add((View) this.warningLabel, 0, 5, 2, 3);
    }

    /// <summary>
    /// The name shown at the top of this view
    /// </summary>
    public string Text
    {
      get
      {
        return (string) this.GetValue(PostView.TextProperty);
      }
      set
      {
        // Setting TextProperty through SetValue or a binding does not run this setter, so
        // codenameLabel only changes when Text is assigned in code.
        this.lastText = value;
        this.codenameLabel.Text = value;
        this.SetValue(PostView.TextProperty, value);
      }
    }

    /// <summary>
    /// The color at which to render the name, the override message and the message text
    /// </summary>
    public Color TextColor
    {
      get
      {
        return (Color) this.GetValue(PostView.TextColorProperty);
      }
      set
      {
        // Pushed straight into the three labels. RenderTags also reads TextColor when it builds
        // the coloured spans, so the color should be set before Tags for those spans to match.
        this.codenameLabel.TextColor = value;
        this.overrideLabel.TextColor = value;
        this.messageLabel.TextColor = value;
        this.SetValue(PostView.TextColorProperty, value);
      }
    }

    /// <summary>
    /// The text of the warning line
    /// </summary>
    public string WarningText
    {
      get
      {
        return (string) this.GetValue(PostView.WarningTextProperty);
      }
      set
      {
        // As with the other properties, only an assignment in code updates warningLabel; a value
        // that arrives through a binding is only stored.
        this.warningLabel.Text = value;
        this.SetValue(PostView.WarningTextProperty, value);
      }
    }

    /// <summary>
    /// Shows or hides the warning line
    /// </summary>
    public bool ShowWarning
    {
      get
      {
        return (bool) this.GetValue(PostView.ShowWarningProperty);
      }
      set
      {
        // Both branches copy the value to warningLabel.IsVisible, so the label follows every
        // assignment made through this setter.
        if (value)
        {
          this.warningLabel.IsVisible = true;
        }
        else
        {
          this.warningLabel.IsVisible = false;
        }
        this.SetValue(PostView.ShowWarningProperty, value);
      }
    }

    /// <summary>
    /// When set, hides the like and abuse icons and removes the margin of this view
    /// </summary>
    public bool ShowIcons
    {
      get
      {
        return (bool) this.GetValue(PostView.ShowIconsProperty);
      }
      set
      {
        // Only a true value acts: it hides the abuse and like icons and zeroes the margin. False
        // changes nothing, and the ShowAbuseCount and like bindings can make the icons visible
        // again later.
        if (value)
        {
          this.abuseIcon.IsVisible = false;
          this.likedIcon.IsVisible = false;
          this.emptyLikeIcon.IsVisible = false;
          this.Margin = new Thickness(0.0);
        }
        this.SetValue(PostView.ShowIconsProperty, value);
      }
    }

    /// <summary>
    /// The message parts to render; setting them renders the message again
    /// </summary>
    public string[] Tags
    {
      get
      {
        return (string[]) this.GetValue(PostView.TagsProperty);
      }
      set
      {
        // The view renders before the value is stored, so the Tags getter still returns the old
        // array while RenderTags runs.
        this.RenderTags(value);
        this.SetValue(PostView.TagsProperty, value);
      }
    }

    /// <summary>
    /// Sorts the message parts into icons, images, link previews, links and text, picks a color code out of the
    /// text and renders the result. In chat mode, text from the untranslated marker on goes to its own label.
    /// </summary>
    /// <param name="parts">
    /// Array of Strings (string[])
    /// </param>
    private void RenderTags(string[] parts)
    {
      try
      {
        // Text parts are joined into currentMessage. In chat mode, text from the untranslated
        // marker on is collected in currentNotTranslatedMessage instead.
        string currentMessage = string.Empty;
        string currentNotTranslatedMessage = string.Empty;
        // Once set, it stays true for the rest of the array. Every later icon, image, preview or
        // link part is dropped, and every later text part goes to the untranslated text.
        bool notTranslated = false;
        List<string> urlList = new List<string>();
        List<string> linkList = new List<string>();
        List<string> imageList = new List<string>();
        List<LabelTexts> hyperLinkList = new List<LabelTexts>();
        // A null array or a null element throws here or in the IndexOf calls. The outer catch logs
        // it and leaves the view as it was.
        for (int index = 0; index < parts.Length; ++index)
        {
          int num = parts[index].IndexOf(StringTable.GetString(23438));
          // Parts that start with this marker become icons. The marker and a second table string
          // are removed from the text before it is kept.
          if (num == 0)
          {
            if (!notTranslated)
            {
              string str = parts[index].Replace(StringTable.GetString(23438), "").Replace(StringTable.GetString(23427), "");
              urlList.Add(str);
            }
          }
          else if (parts[index].IndexOf(StringTable.GetString(23429)) == 0 && parts[index].Length >= 7)
          {
            // Parts that start with this second marker and are at least 7 characters long become
            // either images or links. Shorter parts fall through to the text branch below.
            if (!notTranslated)
            {
              // Checks the last five characters, lowercased, against three table strings. A match
              // makes the part an image; anything else becomes a link.
              if (parts[index].Substring(parts[index].Length - 5).ToLower() == StringTable.GetString(23449) || parts[index].Substring(parts[index].Length - 5).ToLower() == StringTable.GetString(23455) || parts[index].Substring(parts[index].Length - 5).ToLower() == StringTable.GetString(23445))
              {
                string uri = parts[index].Replace(StringTable.GetString(23429), "").Replace(StringTable.GetString(23427), "");
                imageList.Add(uri);
              }
              else
              {
                string str = parts[index].Replace(StringTable.GetString(23429), "").Replace(StringTable.GetString(23427), "");
                linkList.Add(str);
              }
            }
          }
          else if (parts[index].IndexOf(StringTable.GetString(23467)) == 0 && parts[index].Length >= 7)
          {
            if (!notTranslated)
            {
              if (parts[index].Substring(parts[index].Length - 5).ToLower() == StringTable.GetString(23449) || parts[index].Substring(parts[index].Length - 5).ToLower() == StringTable.GetString(23455) || parts[index].Substring(parts[index].Length - 5).ToLower() == StringTable.GetString(23445))
              {
                // After the markers are stripped and three substitutions are made, the part is
                // split on '~' into title, subtitle and image address.
                string[] strArray = parts[index].Replace(StringTable.GetString(23467), "").Replace(StringTable.GetString(23427), "").Replace(StringTable.GetString(23470), StringTable.GetString(23481)).Replace(StringTable.GetString(23472), StringTable.GetString(23496)).Replace(StringTable.GetString(23488), StringTable.GetString(23492)).Split('~');
                // With exactly three pieces, e.g. "a~b~c", the result is a preview with Title "a",
                // Subtitle "b" and Footer "c", while " ~ ~c" has a blank title and subtitle and
                // becomes image "c". Any other count becomes an image: four pieces use piece 2,
                // and a single piece "x" uses "x".
                if (strArray.Length == 3)
                {
                  if (strArray[0].Trim().Length > 0 || strArray[1].Trim().Length > 0)
                  {
                    hyperLinkList.Add(new LabelTexts()
                    {
                      Title = strArray[0].Trim(),
                      Subtitle = strArray[1].Trim(),
                      Footer = strArray[2]
                    });
                  }
                  else
                    imageList.Add(strArray[2]);
                }
                else
                  imageList.Add(strArray.Length > 2 ? strArray[2] : strArray[strArray.Length - 1]);
              }
              else
              {
                // A preview-marked part that does not end in one of the three image strings is
                // shown as a plain link, with its markers removed.
                string str = parts[index].Replace(StringTable.GetString(23467), "").Replace(StringTable.GetString(23427), "");
                linkList.Add(str);
              }
            }
          }
          else if (!string.IsNullOrWhiteSpace(parts[index]))
          {
            // Finds where the untranslated marker starts inside a text part; -1 when absent.
            int startIndex = parts[index].IndexOf(StringTable.GetString(23494));
            if (this.isChat && startIndex > 0)
            {
              // With the marker in the middle, e.g. at index 5, characters 0 to 4 are added to the
              // translated text and the rest, marker included, is added to the untranslated text.
              string str3 = parts[index].Substring(0, startIndex);
              string str4 = parts[index].Substring(startIndex, parts[index].Length - startIndex);
              notTranslated = true;
              currentMessage += str3;
              currentNotTranslatedMessage += str4;
            }
            else if (this.isChat && startIndex == 0 | notTranslated)
            {
              // Reached in chat mode when the part starts with the marker or an earlier part
              // already switched on notTranslated. The `|` binds tighter than `&&`, so the test
              // reads isChat && (startIndex == 0 | notTranslated). Outside chat mode every text
              // part goes to currentMessage.
              notTranslated = true;
              currentNotTranslatedMessage += parts[index];
            }
            else
              currentMessage += parts[index];
          }
        }
        // Reset first, so a message without a parsable color code leaves LikeCount at zero.
        this.LikeCount = 0;
        // The Contains test is ordinal, while the IndexOf below ignores case.
        if (currentMessage.Contains(StringTable.GetString(23514)))
        {
          int num1 = currentMessage.IndexOf(StringTable.GetString(23514), 0, StringComparison.OrdinalIgnoreCase);
          // Skips the single character at the marker position and takes the rest. The first
          // space-separated token of that rest is the candidate number.
          string str = currentMessage.Substring(num1 + 1);
          string s = str.Split(' ')[0];
          int result;
          // Example: with the marker at index 3 and "12 rest" following it, s is "12". The middle
          // span then covers 3 characters from index 3, and the last span starts at index 6.
          if (int.TryParse(s, out result))
          {
            this.LikeCount = result;
            // Three spans: the text before the marker in TextColor, the marker and number in
            // Primary1, and the rest in TextColor again.
            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(new Span()
            {
              ForegroundColor = this.TextColor,
              FontFamily = StringTable.GetString(23516),
              Text = currentMessage.Substring(0, num1),
              FontSize = LabelFactory.GetNamedSize(NamedSize.Default)
            });
            formattedString.Spans.Add(new Span()
            {
              ForegroundColor = SkinColorPalette.GetSkinColor(SkinColors.Primary1),
              FontFamily = StringTable.GetString(23516),
              Text = currentMessage.Substring(num1, s.Length + 1),
              FontSize = LabelFactory.GetNamedSize(NamedSize.Default)
            });
            formattedString.Spans.Add(new Span()
            {
              ForegroundColor = this.TextColor,
              FontFamily = StringTable.GetString(23516),
              Text = currentMessage.Substring(num1 + s.Length + 1),
              FontSize = LabelFactory.GetNamedSize(NamedSize.Default)
            });
            this.messageLabel.FormattedText = formattedString;
            this.messageLabel.IsVisible = true;
          }
          else
          {
            // The marker is present but not followed by an integer, so the text is shown unchanged
            // and LikeCount stays zero.
            this.messageLabel.Text = currentMessage;
            this.messageLabel.IsVisible = true;
          }
        }
        else if (!string.IsNullOrEmpty(currentMessage))
        {
          // Plain text with no marker. When currentMessage is empty the label is hidden, so an
          // image-only message leaves no blank row.
          this.messageLabel.Text = currentMessage;
          this.messageLabel.IsVisible = true;
        }
        else
          this.messageLabel.IsVisible = false;
        // untranslatedLabel exists only in chat mode, which is why this check must guard any
        // access to it.
        if (this.isChat)
        {
          if (!string.IsNullOrEmpty(currentNotTranslatedMessage))
          {
            this.untranslatedLabel.Text = currentNotTranslatedMessage;
            this.untranslatedLabel.IsVisible = true;
          }
          else
            this.untranslatedLabel.IsVisible = false;
        }
        // The three stacks are created on the first render and reused after that. On a later
        // render each is taken out of the content grid and emptied, then added back only if it
        // receives content.
        if (this.imageStack == null)
          this.imageStack = new StackLayout();
        else
        {
          this.contentGrid.Children.Remove((View) this.imageStack);
          this.imageStack.Children.Clear();
        }
        if (this.linkStack == null)
          this.linkStack = new StackLayout();
        else
        {
          this.contentGrid.Children.Remove((View) this.linkStack);
          this.linkStack.Children.Clear();
        }
        if (this.iconStack == null)
          this.iconStack = new StackLayout()
          {
            Orientation = StackOrientation.Horizontal
          };
        else
        {
          this.contentGrid.Children.Remove((View) this.iconStack);
          this.iconStack.Children.Clear();
        }
        if (imageList.Count > 0)
        {
          foreach (string str in imageList)
          {
            TagCommandContext context = new TagCommandContext();
            context.tagName = str;
            // In debug mode the image address is added to linkList instead. This works only
            // because images and previews are handled before the link loop below.
            if (PostView.DebugMode)
            {
              linkList.Add(context.tagName);
            }
            else
            {
              // Each image gets its own TagCommandContext, so every tap opens that image's own
              // address rather than the last one in the list.
              CachedImageView image = ImageFactory.CreateNamedImage(context.tagName, true);
              image.Aspect = Aspect.AspectFit;
              image.HorizontalOptions = LayoutOptions.Center;
              image.VerticalOptions = LayoutOptions.Center;
              image.GestureRecognizers.Add(new TapGestureRecognizer()
              {
                Command = new RelayCommand(StringTable.GetString(23535), context.OpenTag, null, null)
              });
              this.imageStack.Children.Add((View) image);
            }
          }
          // Row 1 of the content grid.
          this.contentGrid.Children.Add((View) this.imageStack, 0, 1);
        }
        // Previews are added to the same imageStack as images, after them. Each one adds three
        // children: a title label, the image from Footer, and a subtitle label.
        if (hyperLinkList.Count > 0)
        {
          foreach (LabelTexts preview in hyperLinkList)
          {
            TaggedItemContext context = new TaggedItemContext();
            context.taggedItem = preview;
            // In debug mode only the preview's image address is listed as a link; its title and
            // subtitle are not shown.
            if (PostView.DebugMode)
            {
              linkList.Add(context.taggedItem.Footer);
            }
            else
            {
              this.imageStack.Children.Add((View) LabelFactory.CreateNamedLabel(context.taggedItem.Title, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
              CachedImageView image = ImageFactory.CreateNamedImage(context.taggedItem.Footer, true);
              image.Aspect = Aspect.AspectFit;
              image.HorizontalOptions = LayoutOptions.Center;
              image.VerticalOptions = LayoutOptions.Center;
              image.GestureRecognizers.Add(new TapGestureRecognizer()
              {
                Command = new RelayCommand(StringTable.GetString(23535), context.OpenTaggedItem, null, null)
              });
              this.imageStack.Children.Add((View) image);
              this.imageStack.Children.Add((View) LabelFactory.CreateNamedLabel(context.taggedItem.Subtitle, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Center, TextAlignment.Start));
            }
          }
          // The image loop may already have put imageStack into the grid, so this check keeps it
          // from being added a second time.
          if (!this.contentGrid.Children.Contains((View) this.imageStack))
            this.contentGrid.Children.Add((View) this.imageStack, 0, 1);
        }
        // Links hold the link parts plus, in debug mode, the image and preview addresses collected
        // above.
        if (linkList.Count > 0)
        {
          foreach (string str in linkList)
          {
            LinkContext context = new LinkContext();
            context.linkUrl = str;
            // LinkContext keeps the URL for this one label, so each tappable label opens its own
            // link.
            AnimatedTapView link = LabelFactory.CreateTappableLabel(context.linkUrl, NamedSize.Default, SkinColors.Primary1, context.OpenLink, true, false);
            this.linkStack.Children.Add((View) link);
          }
          // Row 2 of the content grid.
          this.contentGrid.Children.Add((View) this.linkStack, 0, 2);
        }
        if (urlList.Count > 0)
        {
          foreach (string str1 in urlList)
          {
            // Replaces one table string with another in the icon name before the image is loaded.
            string str2 = str1.Replace(StringTable.GetString(23527), StringTable.GetString(23540));
            CachedImageView icon = ImageFactory.CreateNamedImage(str2, true);
            // Icons are fixed at 25 by 25 and stack horizontally from the start edge.
            icon.HeightRequest = 25.0;
            icon.WidthRequest = 25.0;
            icon.HorizontalOptions = LayoutOptions.Start;
            icon.VerticalOptions = LayoutOptions.Center;
            this.iconStack.Children.Add((View) icon);
          }
          // Row 3 of the content grid.
          this.contentGrid.Children.Add((View) this.iconStack, 0, 3);
        }
      }
      catch (Exception ex)
      {
        // Any failure during rendering is logged and swallowed. Whatever stacks and labels were
        // already changed stay as they are.
        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(22559) + ex.Message);
        // A break happens only when a debugger is attached; otherwise the method returns after
        // logging.
        if (!Debugger.IsAttached)
          return;
        Debugger.Break();
      }
    }

    /// <summary>
    /// Creates the bindable properties of this view
    /// </summary>
    static PostView()
    {
      // Runs once, before any PostView is used. Every property defaults to OneWay binding, with
      // null, default(Color) or false as its default value.
      PostView.TextProperty = BindableProperty.Create(StringTable.GetString(22563), typeof (string), typeof (PostView), null, BindingMode.OneWay, null, null, null, null, null);
      PostView.TextColorProperty = BindableProperty.Create(StringTable.GetString(22612), typeof (Color), typeof (PostView), default (Color), BindingMode.OneWay, null, null, null, null, null);
      PostView.WarningTextProperty = BindableProperty.Create(StringTable.GetString(22600), typeof (string), typeof (PostView), null, BindingMode.OneWay, null, null, null, null, null);
      PostView.ShowWarningProperty = BindableProperty.Create(StringTable.GetString(22586), typeof (bool), typeof (PostView), false, BindingMode.OneWay, null, null, null, null, null);
      PostView.ShowIconsProperty = BindableProperty.Create(StringTable.GetString(22598), typeof (bool), typeof (PostView), false, BindingMode.OneWay, null, null, null, null, null);
      PostView.TagsProperty = BindableProperty.Create(StringTable.GetString(22638), typeof (string[]), typeof (PostView), null, BindingMode.OneWay, null, null, null, null, null);
    }

    /// <summary>
    /// Holds one image address for the tap command created in RenderTags.
    /// </summary>
    private sealed class TagCommandContext
    {
      public string tagName;

      /// <summary>
      /// Passes the stored address to the app's navigation service.
      /// </summary>
      internal void OpenTag()
      {
        AppContext.Services.Navigation.NavigateToUrl(this.tagName);
      }
    }

    /// <summary>
    /// Holds one preview so the tap on its image can open the preview's Footer address.
    /// </summary>
    private sealed class TaggedItemContext
    {
      public LabelTexts taggedItem;

      internal void OpenTaggedItem()
      {
        AppContext.Services.Navigation.NavigateToUrl(this.taggedItem.Footer);
      }
    }

    /// <summary>
    /// Holds one link URL for the tappable label created in RenderTags.
    /// </summary>
    private sealed class LinkContext
    {
      public string linkUrl;

      internal void OpenLink()
      {
        AppContext.Services.Navigation.NavigateToUrl(this.linkUrl);
      }
    }
  }
}
