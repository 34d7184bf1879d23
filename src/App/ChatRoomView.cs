using System;
using Xamarin.Forms;
using Zennorio.Client.Enums;
using Zennorio.Client.Events;

namespace App
{
    /// <summary>
    /// The invitation to a chat room (NavPages.AcceptRoomInvite), laid over the com center by
    /// ChatHubLayout. Tapping an invited room in the room list selects it and sets
    /// TriggerChatInvitePopupUtc (ContactCell), which brings this view up for the selected room.
    /// Accept and decline answer the invite through the view model (enableRoomInvites /
    /// disableRoomInvites); the hub's invite status line shows the outcome.
    /// </summary>
    internal class ChatRoomView : ContentView
    {
        private MessagingViewModel viewModel;
        private Label nameLabel;
        private bool isInitialized;

        /// <summary>
        /// The layout is built on the first call only; every call shows the selected room and
        /// pushes the page, as DispatchesPage does for the wire inbox.
        /// </summary>
        internal void UpdateRoomView()
        {
            if (!isInitialized)
            {
                isInitialized = true;
                viewModel = AppContext.GameState.CommCenter;
                BuildLayout();
            }

            nameLabel.Text = viewModel.SelectedChatRoom.Name;

            IsVisible = true;
            AppContext.Services.Navigation.NavigateWithResult(NavPages.AcceptRoomInvite, this, new Action<int>(HideOnNavigate));
        }

        private void BuildLayout()
        {
            AbsoluteLayout rootLayout = new AbsoluteLayout();
            this.BackgroundColor = Color.Black;
            this.Content = rootLayout;

            StackLayout mainLayout = new StackLayout();
            mainLayout.Padding = new Thickness(10, 40, 10, 30);
            rootLayout.Children.Add(mainLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            //back button
            ImageLabelRow backButton = new ImageLabelRow()
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                Image = ImageEnum.ICN_DOUBLE_ARROW,
                Text = SettingsStore.Instance.Value72.ToUpper(),
                ClickCommand = new RelayCommand("chatRoomViewBack", new Action(GoBack), null, null)
            };
            rootLayout.Children.Add(backButton, new Rectangle(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.None);

            //room name
            Grid nameGrid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition(){ Height = new GridLength(25)}
                },

                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(25) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                }
            };
            nameGrid.Children.Add(ImageFactory.CreateImage(ImageEnum.ICN_COM_MESSAGE_SM, false), 0, 0);
            nameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Large, SkinColors.Primary1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            nameLabel.VerticalOptions = LayoutOptions.Center;
            nameGrid.Children.Add(nameLabel, 1, 0);
            mainLayout.Children.Add(nameGrid);

            //accept and decline
            Grid answerGrid = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            answerGrid.Children.Add(new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CONFIRM },
                ClickCommand = new RelayCommand("chatRoomViewAccept", new Action(AcceptInvite), null, null)
            }, 0, 0);
            answerGrid.Children.Add(new ActionButton()
            {
                BordersVisible = false,
                OverlayColor = SkinColorPalette.GetSkinColor(SkinColors.Transparent),
                Content = new CachedImageView(false) { ImageKind = ImageEnum.BTN_CANCEL },
                ClickCommand = new RelayCommand("chatRoomViewDecline", new Action(DeclineInvite), null, null)
            }, 1, 0);
            mainLayout.Children.Add(answerGrid);
        }

        private void AcceptInvite()
        {
            viewModel.enableRoomInvites();
            GoBack();
        }

        private void DeclineInvite()
        {
            viewModel.disableRoomInvites();
            GoBack();
        }

        private void GoBack()
        {
            AppContext.Services.Navigation.OpenPanel(this.GetHashCode());
            HideOnNavigate(0);
        }

        private void HideOnNavigate(int page)
        {
            this.IsVisible = false;
        }
    }
}
