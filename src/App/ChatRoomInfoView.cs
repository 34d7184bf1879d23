/*
 * Shows details of the chat room selected in the messaging view model: its name, description,
 * moderator image and topic, with links in the topic turned into tappable labels or images.
 * OnAppearing builds the controls and a binding once, clears stale content when the selected
 * room's key differs from the one last shown, and asks the view model to refresh. Refreshed data
 * comes back through a binding on the room's last-updated time, which calls UpdateRoomInfo to fill
 * the controls and WritePage to split the topic. The back button returns to the chat page, and the
 * refresh button calls the same view-model refresh.
 */
using System;
using Xamarin.Forms;
using Zennorio.Client.Events;
using Zennorio.Client.Enums;

namespace App
{
    //chat room info page
    internal class ChatRoomInfoView : ContentView
    {
        private MessagingViewModel viewModel;
        private PropertyBinder binder;
        /// <summary>
        /// Key of the room whose info was last requested; it stays null until the first
        /// OnAppearing, so the first appearance always counts as a room change.
        /// </summary>
        private string currentRoomKey;
        private StackLayout mainLayout;
        private Label nameLabel;
        private Label descriptionLabel;
        private CachedImageView moderatorImage;
        private StackLayout topicLayout;
        /// <summary>
        /// Guards the one-time setup in OnAppearing, so the layout and the binding are created once
        /// however often the view appears.
        /// </summary>
        private bool isInitialized;

        internal ChatRoomInfoView()
        {
        }

        internal void OnAppearing()
        {
            // Set-up runs here, not in the constructor, so AppContext.GameState is read only when
            // the view first appears.
            if (!isInitialized)
            {
                isInitialized = true;

                viewModel = AppContext.GameState.CommCenter;
                binder = new PropertyBinder(viewModel);

                BuildLayout();

                // BuildLayout must run before SetBindings, because UpdateRoomInfo, which the
                // binding calls, writes to the labels, image and topic layout that BuildLayout
                // creates.
                SetBindings();
            }

            // Key comparison ignores case, so keys that differ only in letter case count as the
            // same room and keep the shown content; any other difference, or a first showing,
            // clears it.
            if (currentRoomKey == null || !currentRoomKey.Equals(viewModel.SelectedChatRoom.RoomKey, StringComparison.OrdinalIgnoreCase))
            {
                // Clearing before the refresh keeps the previous room's name, description, image
                // and topic from showing while the new room's info loads.
                nameLabel.Text = string.Empty;
                descriptionLabel.Text = string.Empty;
                moderatorImage.Source = null;
                topicLayout.Children.Clear();

                viewModel.refreshSelectedRoomInfo();
            }

            // Stored after the check, so the next OnAppearing compares against the room just
            // requested.
            currentRoomKey = viewModel.SelectedChatRoom.RoomKey;

            IsVisible = true;
            // OnAppearing makes the view visible again, undoing the hide done by GoBack.
            AppContext.Services.Navigation.ShowPage(NavPages.Chat_RoomInfo);
        }

        private void BuildLayout()
        {
            // The root is an AbsoluteLayout so the back button can be overlaid at the top-left
            // corner on top of the main content.
            AbsoluteLayout rootLayout = new AbsoluteLayout();
            this.BackgroundColor = Color.Black;
            this.Content = rootLayout;

            this.mainLayout = new StackLayout();
            // A top padding of 40 keeps the main content below the back button, which is 30 high
            // and placed at the origin.
            this.mainLayout.Padding = new Thickness(10, 40, 10, 30);
            // Rectangle (0,0,1,1) with AbsoluteLayoutFlags.All is proportional, so mainLayout
            // fills the whole view.
            rootLayout.Children.Add(this.mainLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            //back button
            ImageLabelRow backButton = new ImageLabelRow()
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                Text = SettingsStore.Instance.Value72.ToUpper(),
                ClickCommand = new RelayCommand(StringTable.GetString(4381), new Action(GoBack), null, null)
            };
            // Added after mainLayout, so it is drawn above it, at its own auto size with no
            // proportional flags.
            rootLayout.Children.Add(backButton, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.None);

            //top bar
            Grid grid =
            new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition(){ Height = new GridLength(25)}
                },

                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(25) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(40) }
                }
            };

            // Top bar columns: a 25-wide icon, the page title taking the remaining width, and a
            // 40-wide refresh button.
            grid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_COM_MESSAGE, false), 0, 0);

            Label pageLabel = LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue052.ToUpper(), NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            pageLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(pageLabel, 1, 0);

            //refresh button
            ActionButton refreshButton = new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_REFRESH },
                ClickCommand = new RelayCommand(StringTable.GetString(4356), new Action(RefreshRoom), null, null)
            };
            grid.Children.Add(refreshButton, 2, 0);

            this.mainLayout.Children.Add(grid);
            this.mainLayout.Children.Add(new CachedImageView(false) { ImageKind = ImageEnum.DIVIDER1, Aspect = Aspect.AspectFill });

            //room details
            StackLayout detailsLayout = new StackLayout() { Spacing = 0 };
            detailsLayout.Padding = new Thickness(0, 0, 0, 30);

            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            // Each of the four sections (name, description, moderator image, topic) repeats the
            // same pattern: an upper-cased settings text joined to a table string as heading, a
            // 1-high Primary1 line, a 10-high spacer, then the content control.
            detailsLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue072.ToUpper() + StringTable.GetString(4379), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            detailsLayout.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1 });

            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            nameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            detailsLayout.Children.Add(nameLabel);
            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            detailsLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue062.ToUpper() + StringTable.GetString(4379), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            detailsLayout.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1 });

            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            descriptionLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            detailsLayout.Children.Add(descriptionLabel);
            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            detailsLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue042.ToUpper() + StringTable.GetString(4379), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            detailsLayout.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1 });

            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            moderatorImage = new CachedImageView(false) { Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Start };
            detailsLayout.Children.Add(moderatorImage);
            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            detailsLayout.Children.Add(LabelFactory.CreateNamedLabel(SettingsStore.Instance.ConfigValue032.ToUpper() + StringTable.GetString(4379), NamedSize.Small, SkinColors.Foreground2, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start));
            detailsLayout.Children.Add(new BoxView() { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1), HeightRequest = 1 });

            detailsLayout.Children.Add(new ContentView() { HeightRequest = 10 });

            topicLayout = new StackLayout();
            detailsLayout.Children.Add(topicLayout);

            // The details sit in a ScrollView, so a long topic with many labels and images can
            // scroll while the top bar stays fixed.
            ScrollView scrollView = new ScrollView() { Content = detailsLayout };

            this.mainLayout.Children.Add(scrollView);
        }

        private void SetBindings()
        {
            // Any change of SelectedRoomLastUpdatedUtc calls UpdateRoomInfo, which is how the
            // result of refreshSelectedRoomInfo reaches the controls.
            binder.BindProperty(PropertyNames.NameOf<MessagingViewModel>(x => x.SelectedRoomLastUpdatedUtc), new Action(UpdateRoomInfo), true);
        }

        private void WritePage()
        {
            // The topic layout is rebuilt from scratch on every update, so repeated refreshes do
            // not stack duplicate labels.
            topicLayout.Children.Clear();

            // The two replacements run in order, so text produced by the first replacement is also
            // caught by the second.
            string topic = viewModel.SelectedChatRoom.Topic.Replace(StringTable.GetString(4375), StringTable.GetString(4392)).Replace(StringTable.GetString(4392), StringTable.GetString(4394));

            bool hasText = true;
            // Each pass cuts out the earliest link found and FormatTopic returns the text after
            // it; when neither search string is found, the rest becomes one wrapped label and the
            // loop ends.
            while (hasText)
            {
                int findUrlIndex = topic.IndexOf(StringTable.GetString(4398), 0, StringComparison.OrdinalIgnoreCase);
                int findHttpsUrlIndex = topic.IndexOf(StringTable.GetString(4390), 0, StringComparison.OrdinalIgnoreCase);

                // When both are present the smaller index wins: with one found at 8 and the other
                // at 3, FormatTopic gets 3, and the text left after that link is searched again on
                // the next pass.
                if (findUrlIndex > -1 && findHttpsUrlIndex > -1)
                {
                    if (findUrlIndex < findHttpsUrlIndex)
                    {
                        topic = FormatTopic(topic, findUrlIndex);
                    }
                    else
                    {
                        topic = FormatTopic(topic, findHttpsUrlIndex);
                    }
                }
                else if (findUrlIndex > -1)
                {
                    topic = FormatTopic(topic, findUrlIndex);
                }
                else if (findHttpsUrlIndex > -1)
                {
                    topic = FormatTopic(topic, findHttpsUrlIndex);
                }
                else
                {
                    Label label = LabelFactory.CreateNamedLabel(topic, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                    label.LineBreakMode = LineBreakMode.WordWrap;
                    topicLayout.Children.Add(label);
                    topic = string.Empty;
                }

                hasText = !string.IsNullOrEmpty(topic);
            }
        }

        /// <summary>
        /// Adds a label for the text before the link and a control for the link itself, then
        /// returns the unconsumed text after the link for WritePage to keep scanning.
        /// </summary>
        private string FormatTopic(string text, int urlIndex)
        {
            // A new handler for each link, so each tap target opens its own captured URL.
            RoomLinkHandler handler = new RoomLinkHandler();

            string prefix = text.Substring(0, urlIndex);
            // When the table string is found at the start of the prefix, three characters are cut
            // from the front, and likewise from the end when it ends the prefix.
            if (prefix.IndexOf(StringTable.GetString(4401)) == 0)
            {
                prefix = prefix.Remove(0, 3);
            }
            if (prefix.Length >= 3 && prefix.LastIndexOf(StringTable.GetString(4401)) == prefix.Length - 3)
            {
                prefix = prefix.Remove(prefix.Length - 3);
            }
            // An empty prefix, as when the link starts the text, adds no label.
            if (!string.IsNullOrEmpty(prefix))
            {
                Label label = LabelFactory.CreateNamedLabel(prefix, NamedSize.Default, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
                label.LineBreakMode = LineBreakMode.WordWrap;
                topicLayout.Children.Add(label);
            }

            text = text.Substring(urlIndex);

            // The link ends at the first occurrence of this table string; the returned text starts
            // at that occurrence, so it is kept for the next pass.
            int endIndex = text.IndexOf(StringTable.GetString(4405));
            if (endIndex > -1)
            {
                handler.Link = text.Substring(0, endIndex);
                text = text.Substring(endIndex);
            }
            else
            {
                handler.Link = text;
                text = string.Empty;
            }

            bool isImage = false;
            if (!string.IsNullOrEmpty(handler.Link))
            {
                // The last four characters of the link are compared, ignoring case, against three
                // table strings to decide between an image and a text link.
                string extension = handler.Link.Substring(handler.Link.Length - 4);
                isImage = extension.Equals(StringTable.GetString(4407), StringComparison.CurrentCultureIgnoreCase)
                    || extension.Equals(StringTable.GetString(4426), StringComparison.CurrentCultureIgnoreCase)
                    || extension.Equals(StringTable.GetString(4417), StringComparison.CurrentCultureIgnoreCase);
            }

            if (isImage)
            {
                // An image link is shown as the image itself, and tapping it opens the link.
                CachedImageView image = ImageFactory.CreateNamedImage(handler.Link, true);
                image.HorizontalOptions = LayoutOptions.Start;
                image.VerticalOptions = LayoutOptions.Start;
                image.Aspect = Aspect.AspectFit;
                image.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new RelayCommand(StringTable.GetString(4420), new Action(handler.OnTapped), null, null)
                });
                topicLayout.Children.Add(image);
            }
            else
            {
                // Any other link becomes a tappable Primary1-coloured label showing the link text.
                AnimatedTapView link = LabelFactory.CreateTappableLabel(handler.Link, NamedSize.Default, SkinColors.Primary1, new Action(handler.OnPressed), true, false);
                link.HorizontalOptions = LayoutOptions.Start;
                topicLayout.Children.Add(link);
            }

            return text;
        }

        private void RefreshRoom()
        {
            // Same refresh that OnAppearing requests; the new data arrives later through the
            // SelectedRoomLastUpdatedUtc binding, not from this call.
            viewModel.refreshSelectedRoomInfo();
        }

        //go back
        private void GoBack()
        {
            AppContext.Services.Navigation.ShowPage(NavPages.Chat);
            // Hiding here pairs with IsVisible = true in OnAppearing.
            this.IsVisible = false;
        }

        private void UpdateRoomInfo()
        {
            ChatRoom room = viewModel.SelectedChatRoom;
            // Null fields are skipped, so they keep whatever was shown before, which is empty
            // after OnAppearing has cleared for a new room.
            if (room != null)
            {
                if (viewModel.SelectedChatRoom.Name != null)
                {
                    nameLabel.Text = viewModel.SelectedChatRoom.Name;
                }

                if (viewModel.SelectedChatRoom.Description != null)
                {
                    descriptionLabel.Text = viewModel.SelectedChatRoom.Description;
                }
                // With a null topic the topic layout is not rebuilt, so its previous children
                // stay.
                if (viewModel.SelectedChatRoom.Topic != null)
                {
                    WritePage();
                }

                // The moderator image is set on every update, with no null check like the text
                // fields.
                moderatorImage.ImageKind = viewModel.SelectedChatRoom.ModeratorLabelImgEnum;
            }
        }

        /// <summary>
        /// Holds one link's URL for its tap handlers; OnTapped is wired to image taps and OnPressed
        /// to tappable labels, and both open the same URL.
        /// </summary>
        private sealed class RoomLinkHandler
        {
            public string Link;

            internal void OnTapped()
            {
                AppContext.Services.Navigation.NavigateToUrl(Link);
            }

            internal void OnPressed()
            {
                AppContext.Services.Navigation.NavigateToUrl(Link);
            }
        }
    }
}
