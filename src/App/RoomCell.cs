/*
 * Shows one chat message as a PostView whose text, timestamp banner, colours and tags come from
 * the bound ChatMessage. A tap gesture on the view runs a short scale animation and passes the
 * message to the shared messaging view model. Trace prefixes, the fallback text, the command name
 * and the colour pattern are all read from the string table by number.
 */
using Zennorio.Client.Enums;
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App
{
    class RoomCell : ViewCell
    {
        #region Properties & Fields
        private MessagingViewModel commCenter;
        private PostView postView;
        #endregion Properties
        /// <summary>
        /// If construction fails, the error is traced and a fallback label replaces the post view.
        /// </summary>
        public RoomCell()
        {
            AppContext.Services.Logger.Track(this);
            try
            {
                ConstructSelf();
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(22437) + (ex.Message ?? StringTable.GetString(22473)));
                View = new ContentView()
                {
                    Content = new Label()
                    {
                        Text = StringTable.GetString(22478)
                    }
                };
            }
        }
        ~RoomCell()
        {
            AppContext.Services.Logger.Release(this);
        }
        private void ConstructSelf()
        {
            commCenter = AppContext.GameState.CommCenter;
            postView = new PostView(false);
            View = postView;
            // Taps reach OnPostTapped through this command on the post view rather than through
            // the cell's own OnTapped.
            postView.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new RelayCommand(StringTable.GetString(22485), OnPostTapped, null, null)
            });
        }

        private void OnPostTapped()
        {
            try
            {
                // The animation is started first, and the message is selected without waiting for
                // it to finish.
                SafeTaskRunner.RunSafely(AnimateTapAsync);
                if (BindingContext != null)
                {
                    var message = BindingContext as ChatMessage;
                    if (message != null)
                        commCenter.selectChatMessage(message);
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(22509) + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        private async Task AnimateTapAsync()
        {
            // Uses the same shrink to 90% and 200 ms return as the contact cell, but with no
            // guard, so a rapid second tap restarts the animation from 90%.
            postView.ScaleX = .9;
            postView.ScaleY = .9;
            await postView.ScaleTo(1, 200, Easing.CubicInOut);
        }

        protected override void OnBindingContextChanged()
        {
            try
            {
                base.OnBindingContextChanged();
                var message = BindingContext as ChatMessage;
                if (message != null)
                {
                    postView.Text = message.Codename;
                    // WarningText changes only when a timestamp is shown, while ShowWarning always
                    // follows the flag, so a hidden timestamp keeps any earlier text but does not
                    // display it.
                    if (message.ShowTimestamp)
                        postView.WarningText = message.TimestampText;
                    postView.ShowWarning = message.ShowTimestamp;
                    // A colour that is missing or fails the pattern check leaves the post view's
                    // current colour unchanged.
                    if (IsHexColor(message.Foreground))
                        postView.TextColor = Color.FromHex(message.Foreground);
                    if (IsHexColor(message.Background))
                        postView.BackgroundColor = Color.FromHex(message.Background);
                    postView.Tags = message.Broken;
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(22513) + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

        /// <summary>
        /// Returns false for null or empty input before the string-table pattern is applied, so
        /// Regex.IsMatch is never handed null.
        /// </summary>
        public bool IsHexColor(string value)
        {
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, StringTable.GetString(21509));
        }
    }
}
