/*
 * Shows a report for one referenced message. The constructor takes the shared messaging view
 * model, builds a bordered scrollable layout, subscribes to two of the model's properties, and
 * then asks the model to load the dispatch identified by refDispatchId. When the model's
 * ReferencedDispatch changes, OnReferencedDispatchRefresh fills in the message body. Depending on
 * the abuse state mapped from its AbuseTypeId, it then reveals the abuse category sections and the
 * appeal button, or an appeal status line. Pressing the appeal button hides it, shows a status
 * text and calls appealWireMessage with the same id; a later change to LastWireMessageAppealedUtc
 * closes the page.
 */
using System.Linq.Expressions;
using Zennorio.Client.Enums;
using Xamarin.Forms;

namespace App;

/// <summary>
/// A ScrollView whose content is a single Grid built in InitializeLayout. The category sections,
/// the status line and the appeal button start hidden until the refresh handler decides what to
/// show; the layout views are kept in fields for that reason.
/// </summary>
internal class MessageReportPage : ScrollView
{
    /// <summary>
    /// Shared messaging view model taken from AppContext.GameState. It is both the source of the
    /// dispatch data and the target of the request and appeal calls.
    /// </summary>
    private MessagingViewModel commCenter;

    /// <summary>
    /// Watches commCenter for property changes and runs the handlers registered in SetBindings.
    /// </summary>
    private PropertyBinder binder;

    private Label messageBodyLabel;

    private Grid languageValuesGrid;

    private Grid hateValuesGrid;

    private Grid threatValuesGrid;

    private Label languageDescriptionLabel;

    private Label hateDescriptionLabel;

    private Label threatDescriptionLabel;

    private Label appealStatusLabel;

    private ActionButton appealButton;

    private Label reasonsLabel;

    private Label noticeLabel;

    private Label appealHintLabel;

    /// <summary>
    /// Passed to both requestReferencedDispatch and appealWireMessage, so the loaded report and the
    /// appeal concern the same dispatch.
    /// </summary>
    private string refDispatchId;

    internal MessageReportPage(string refDispatchId)
    {
        this.refDispatchId = refDispatchId;
        
        // binder is constructed over this model, so commCenter must be assigned first.
        commCenter = AppContext.GameState.CommCenter;
        binder = new PropertyBinder(commCenter);
        
        // Layout comes before SetBindings because the handlers write to the label, grid and button
        // fields that InitializeLayout creates. The request is issued last so the
        // ReferencedDispatch binding is already registered when the model updates.
        InitializeLayout();
                
        SetBindings();

        commCenter.requestReferencedDispatch(refDispatchId);
    }

    private void InitializeLayout()
    {
        BackgroundColor = SkinColorPalette.GetSkinColor(SkinColors.Background3);

        // Outer frame with three columns (1 px, star, 1 px) and thirteen rows (1 px, one sized to
        // the large named font, ten auto rows, 1 px). The thin outer column and rows hold the
        // border boxes, and each content view starts in column 1, rows 1 to 11.
        var grid = new Grid
        {
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(10),
            ColumnSpacing = 10,
            RowSpacing = 0,
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Absolute)
                }
            },
            RowDefinitions =
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = new GridLength(LabelFactory.GetNamedSize(NamedSize.Large), GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Absolute)
                }
            }
        };

        var topBorder = new BoxView
        {
            Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
        };

        // Add(view, left, right, top, bottom) uses exclusive end indices, so this spans all three
        // columns of row 0. The other borders use the counts the same way; for example, the bottom
        // border takes rows 12 to 13 of 13 rows.
        grid.Children.Add(topBorder, 0, grid.ColumnDefinitions.Count, 0, 1);

        var bottomBorder = new BoxView
        {
            Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
        };

        grid.Children.Add(bottomBorder, 0, grid.ColumnDefinitions.Count, grid.RowDefinitions.Count - 1,
            grid.RowDefinitions.Count);

        var leftBorder = new BoxView
        {
            Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
        };

        // The left and right borders run the full height, rows 0 to 13, overlapping the ends of
        // the top and bottom borders.
        grid.Children.Add(leftBorder, 0, 1, 0, grid.RowDefinitions.Count);

        var rightBorder = new BoxView
        {
            Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1)
        };

        grid.Children.Add(rightBorder, grid.ColumnDefinitions.Count - 1, grid.ColumnDefinitions.Count, 0,
            grid.RowDefinitions.Count);

        var titleLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting23Text2.ToUpper(), NamedSize.Large,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
        // Overrides the Start horizontal alignment passed to the factory so the title is centred.
        titleLabel.HorizontalTextAlignment = TextAlignment.Center;
        grid.Children.Add(titleLabel, 1, 1);

        var divider = new CachedImageView(false)
        {
            ImageKind = ImageEnum.DIVIDER1,
            Aspect = Aspect.AspectFill,
            Margin = new Thickness(0, 4)
        };

        grid.Children.Add(divider, 1, 2);

        // The initial text comes from settings and is replaced with the dispatch's MessageBody
        // once it loads.
        messageBodyLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting29Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
        messageBodyLabel.Margin = new Thickness(1, 5);
        grid.Children.Add(messageBodyLabel, 1, 3);

        // Text is a settings string followed by a string-table entry. This label is hidden once
        // the dispatch is in appeal or its appeal is complete.
        reasonsLabel = LabelFactory.CreateNamedLabel(
            string.Concat(SettingsStore.Instance.Setting28Text2, StringTable.GetString(4880)), NamedSize.Medium,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
        reasonsLabel.Margin = new Thickness(1, 5);
        grid.Children.Add(reasonsLabel, 1, 4);

        // Language section with a 40 px header row holding the caption and a 25 px-wide help
        // button, plus an auto row whose description spans both columns. The whole grid stays
        // hidden unless the loaded dispatch is reported for language.
        languageValuesGrid = new Grid
        {
            IsVisible = false,
            Margin = new Thickness(0, 4),
            ColumnSpacing = 10,
            RowSpacing = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(25, GridUnitType.Absolute)
                }
            },
            RowDefinitions =
            {
                new RowDefinition
                {
                    Height = new GridLength(40, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            }
        };

        var languageLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting20Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        languageLabel.VerticalTextAlignment = TextAlignment.Center;

        languageValuesGrid.Children.Add(languageLabel, 0, 0);

        // The help button only toggles the description label in row 1; the section grid itself is
        // shown or hidden by the refresh handler.
        var languageHelpButton = new HelpIconButton
        {
            ClickCommand = new RelayCommand(StringTable.GetString(4912), ToggleExpand, null, null)
        };

        languageValuesGrid.Children.Add(languageHelpButton, 1, 0);

        languageDescriptionLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting19Text2,
            NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start,
            TextAlignment.Start);

        languageDescriptionLabel.IsVisible = false;

        // Column span 0 to 2 and row span 1 to 2 put the description under both the caption and
        // the help button.
        languageValuesGrid.Children.Add(languageDescriptionLabel, 0, 2, 1, 2);

        grid.Children.Add(languageValuesGrid, 1, 5);

        // Same structure as the language section, toggled by ToggleHateExpand and shown when the
        // reported dispatch is classed as hate.
        hateValuesGrid = new Grid
        {
            IsVisible = false,
            Margin = new Thickness(0, 4),
            ColumnSpacing = 10,
            RowSpacing = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(25, GridUnitType.Absolute)
                }
            },
            RowDefinitions =
            {
                new RowDefinition
                {
                    Height = new GridLength(40, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            }
        };

        var hateLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting18Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        hateLabel.VerticalTextAlignment = TextAlignment.Center;

        hateValuesGrid.Children.Add(hateLabel, 0, 0);

        var hateHelpButton = new HelpIconButton
        {
            ClickCommand = new RelayCommand(StringTable.GetString(4904), ToggleHateExpand, null, null)
        };

        hateValuesGrid.Children.Add(hateHelpButton, 1, 0);

        hateDescriptionLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting17Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        hateDescriptionLabel.IsVisible = false;

        hateValuesGrid.Children.Add(hateDescriptionLabel, 0, 2, 1, 2);

        grid.Children.Add(hateValuesGrid, 1, 6);

        // Same structure again, toggled by ToggleThreatExpand and shown when the reported dispatch
        // is classed as a threat.
        threatValuesGrid = new Grid
        {
            IsVisible = false,
            Margin = new Thickness(0, 4),
            ColumnSpacing = 10,
            RowSpacing = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                },
                new ColumnDefinition
                {
                    Width = new GridLength(25, GridUnitType.Absolute)
                }
            },
            RowDefinitions =
            {
                new RowDefinition
                {
                    Height = new GridLength(40, GridUnitType.Absolute)
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            }
        };

        var threatLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting22Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        threatLabel.VerticalTextAlignment = TextAlignment.Center;

        threatValuesGrid.Children.Add(threatLabel, 0, 0);

        var threatHelpButton = new HelpIconButton
        {
            ClickCommand = new RelayCommand(StringTable.GetString(4923), ToggleThreatExpand, null, null)
        };

        threatValuesGrid.Children.Add(threatHelpButton, 1, 0);

        threatDescriptionLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting21Text2,
            NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start,
            TextAlignment.Start);

        threatDescriptionLabel.IsVisible = false;

        threatValuesGrid.Children.Add(threatDescriptionLabel, 0, 2, 1, 2);

        grid.Children.Add(threatValuesGrid, 1, 7);

        // The notice and appeal hint are visible from the start and are hidden only by the refresh
        // handler in the two appeal states.
        noticeLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting27Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        grid.Children.Add(noticeLabel, 1, 8);

        appealHintLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.Setting26Text2, NamedSize.Default,
            SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        grid.Children.Add(appealHintLabel, 1, 9);

        // Starts empty and hidden; its text is set either by ClickAppealButton or by the refresh
        // handler for the appeal states.
        appealStatusLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1,
            SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);

        appealStatusLabel.IsVisible = false;

        appealStatusLabel.Margin = new Thickness(0, 4);

        appealStatusLabel.HorizontalTextAlignment = TextAlignment.Center;

        grid.Children.Add(appealStatusLabel, 1, 10);

        // Hidden until a reported dispatch loads; its command runs ClickAppealButton.
        appealButton = new ActionButton
        {
            HeightRequest = 30,
            IsVisible = false,
            Margin = new Thickness(0, 4),
            Content = SettingsStore.Instance.Setting24Text2.ToUpper(),
            ClickCommand = new RelayCommand(StringTable.GetString(4910), ClickAppealButton, null, null)
        };

        grid.Children.Add(appealButton, 1, 11);

        var closeButton = new CloseButtonView
        {
            ClickCommand = new RelayCommand(StringTable.GetString(4882), ClickCloseButton, null, null)
        };

        // Spans columns 1 to 2 and rows 1 to 9, so it shares those cells with the title and
        // content views.
        grid.Children.Add(closeButton, 1, 3, 1, 10);

        Content = grid;

    }

    private void SetBindings()
    {
        // A change to LastWireMessageAppealedUtc is treated as the appeal having been recorded,
        // which closes the page.
        binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.LastWireMessageAppealedUtc),
            OnWireMessageAppealed, true);

        // ReferencedDispatch drives all content updates. The handler returns early on null, so it
        // can run before any dispatch has loaded.
        binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.ReferencedDispatch),
            OnReferencedDispatchRefresh, true);
    }

    private void ClickAppealButton()
    {
        // The button is hidden before the call so it cannot be pressed again for the same
        // dispatch. A later refresh in the reported state would make it visible again.
        appealButton.IsVisible = false;

        appealStatusLabel.Text = SettingsStore.Instance.Setting54Text2.ToUpper();

        appealStatusLabel.IsVisible = true;

        // Completion is not handled here; the page closes when the model updates
        // LastWireMessageAppealedUtc.
        commCenter.appealWireMessage(refDispatchId);
    }

    /// <summary>
    /// Toggles only the language description; the language section's own visibility is set by the
    /// refresh handler.
    /// </summary>
    private void ToggleExpand()
    {
        languageDescriptionLabel.IsVisible = !languageDescriptionLabel.IsVisible;
    }

    private void ToggleHateExpand()
    {
        hateDescriptionLabel.IsVisible = !hateDescriptionLabel.IsVisible;
    }

    private void ToggleThreatExpand()
    {
        threatDescriptionLabel.IsVisible = !threatDescriptionLabel.IsVisible;
    }

    private void ClickCloseButton()
    {
        Close();
    }

    private void Close()
    {
        // Passes this page's GetHashCode value to the navigation service's SetPage. Both
        // ClickCloseButton and OnWireMessageAppealed end up here.
        AppContext.Services.Navigation.SetPage(GetHashCode());
    }

    private void OnWireMessageAppealed()
    {
        Close();
    }

    private void OnReferencedDispatchRefresh()
    {
        var referencedDispatch = commCenter.ReferencedDispatch;

        // Nothing is cleared on a null dispatch; the page keeps whatever text and visibility it
        // already has.
        if (referencedDispatch == null)
        {
            return;
        }

        messageBodyLabel.Text = referencedDispatch.MessageBody;
        // The abuse state comes from the numeric AbuseTypeId. The three checks below are tried in
        // order and the first match wins, so a state that counts as reported never reaches the
        // appeal branches.
        var messageAbuse = MessageAbuseConverter.GetMessageAbuse(referencedDispatch.AbuseTypeId);

        if (MessageAbuseConverter.IsInReported(messageAbuse))
        {
            // Each category section is set independently, so a reported dispatch can show one,
            // several or none of the three sections. False values also hide sections shown by an
            // earlier refresh.
            var isLanguage = MessageAbuseConverter.IsLanguage(messageAbuse);
            languageValuesGrid.IsVisible = isLanguage;

            bool isHate = MessageAbuseConverter.IsHate(messageAbuse);
            hateValuesGrid.IsVisible = isHate;

            bool isThreat = MessageAbuseConverter.IsThreat(messageAbuse);
            threatValuesGrid.IsVisible = isThreat;

            // Only the reported state shows the appeal button; the appeal branches leave its
            // visibility as it is.
            appealButton.IsVisible = true;

            return;
        }

        // In this state the reasons, notice and hint are hidden, and the status line shows the
        // in-appeal settings text.
        if (MessageAbuseConverter.IsInAppeal(messageAbuse))
        {
            appealStatusLabel.Text = SettingsStore.Instance.Setting43Text2.ToUpper();
            appealStatusLabel.IsVisible = true;
            appealHintLabel.IsVisible = false;
            reasonsLabel.IsVisible = false;
            noticeLabel.IsVisible = false;
            return;
        }

        // Same hiding as the in-appeal branch but with a different status text. If no branch
        // matches, only the message body is updated.
        if (MessageAbuseConverter.IsAppealComplete(messageAbuse))
        {
            appealStatusLabel.Text = SettingsStore.Instance.Setting45Text2.ToUpper();
            appealStatusLabel.IsVisible = true;
            appealHintLabel.IsVisible = false;
            reasonsLabel.IsVisible = false;
            noticeLabel.IsVisible = false;
        }
    }
}
