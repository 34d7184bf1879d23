/*
 * Renders one chat room as a tappable list row with a thin top and bottom rule, a small avatar
 * slot, the room name and a chevron. The layout is built once in the constructor, and each
 * binding-context change fills it from the bound ChatRoom. A tap plays a shrink-and-grow animation
 * and tells the shared messaging view model which room was chosen. Invite rooms and other rooms
 * stamp different trigger times on that view model, so code watching it can tell an invite popup
 * from a plain room selection. The cell is registered with the logger on construction and released
 * in the finalizer.
 */
using Zennorio.Client.Enums;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    class ContactCell : ViewCell
    {
        #region Properties & Fields
        private MessagingViewModel commCenter;
        private ChatRoom chatRoom;
        private Grid grid;
        private CachedImageView ibAvatar;
        private Label nameLabel;
        /// <summary>
        /// Guards DoAnimatedClickAsync so that a tap during a running animation does not start a
        /// second one.
        /// </summary>
        protected bool IsAnimating;
        #endregion Properties
        /// <summary>
        /// If building the layout throws, the error is traced and a plain label replaces the row as
        /// the cell's view.
        /// </summary>
        public ContactCell()
        {
            AppContext.Services.Logger.Track(this);
            try
            {
                ConstructSelf();
            }
            catch(Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ContactCell.ConstructSelf ex=" + (ex.Message ?? "ex without message"));
                View = new ContentView()
                {
                    Content = new Label()
                    {
                        Text = "There is no photo available for your user???"
                    }
                };
                return;
            }
        }
        ~ContactCell()
        {
            AppContext.Services.Logger.Release(this);
        }
        private void ConstructSelf()
        {
            commCenter = AppContext.GameState.CommCenter;
            grid = new Grid();
            grid.Padding = new Thickness(0, 5);
            grid.ColumnSpacing = 0;
            grid.RowSpacing = 0;
            // Rows are 1, 38 and 1 units high, so with the 5-unit top and bottom padding the row
            // is 50 units tall; the two 1-unit rows hold the rule lines.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            // Columns are 50 units for the avatar, the remaining width for the name and 30 units
            // for the chevron.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            // Spans columns 0 to 3, which is all three columns, in row 0 to draw the top rule; the
            // next line does the same in row 2.
            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 0, 1);
            grid.Children.Add(new BoxView { Color = SkinColorPalette.GetSkinColor(SkinColors.Primary1) }, 0, 3, 2, 3);

            // Starts with no image; OnBindingContextChanged sets an icon only for invite rooms.
            ibAvatar = new CachedImageView(false) { ImageKind = ImageEnum.None };
            grid.Children.Add(new ContentView
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = ibAvatar
            }, 0, 1);

            nameLabel = LabelFactory.CreateNamedLabel(string.Empty, NamedSize.Medium, SkinColors.Foreground1, SkinColors.Transparent, TextAlignment.Start, TextAlignment.Start);
            nameLabel.VerticalOptions = LayoutOptions.Center;
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            grid.Children.Add(nameLabel, 1, 1);

            var imgArrow = ImageFactory.CreateImage(ImageEnum.ICN_CHEV_SM, false);
            imgArrow.WidthRequest = 5;
            imgArrow.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(imgArrow, 2, 1);
            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context that is not a ChatRoom leaves chatRoom null, so the label keeps its
            // previous text and a tap only animates.
            chatRoom = BindingContext as ChatRoom;
            if (chatRoom != null)
            {
                nameLabel.Text = chatRoom.Name;
                if (chatRoom.IsPublic)
                    nameLabel.TextColor = SkinColorPalette.GetSkinColor(SkinColors.Primary2);
                if (chatRoom.IsInvite)
                    ibAvatar.ImageKind = ImageEnum.ICN_COM_MESSAGE_SM;
            }
        }

        protected override void OnTapped()
        {
            try
            {
                // Starts the tap animation; OnTapped does not await it, so the selection below
                // does not wait for the animation to finish.
                SafeTaskRunner.RunSafely(DoAnimatedClickAsync);
                if (chatRoom != null)
                {
                    // The room is selected before a trigger timestamp changes, so it is already
                    // current when the trigger is seen.
                    commCenter.selectChatRoom(chatRoom);
                    if (chatRoom.IsInvite)
                    {
                        commCenter.TriggerChatInvitePopupUtc = DateTime.UtcNow;
                    }
                    else
                    {
                        commCenter.TriggerChatRoomSelectUtc = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "CitizenListCell.OnTapped ex=" + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }
        protected virtual async Task DoAnimatedClickAsync()
        {
            if (!IsAnimating)
            {
                try
                {
                    IsAnimating = true;
                    // Snaps to 90% size, then ScaleTo grows the row back to full size over 200 ms.
                    this.grid.ScaleX = .9;
                    this.grid.ScaleY = .9;
                    await this.grid.ScaleTo(1, 200, Easing.CubicInOut);
                }
                catch (Exception)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
                // Reset after the try block so that a failed animation does not leave the guard
                // stuck at true.
                IsAnimating = false;
            }
        }
    }
}
