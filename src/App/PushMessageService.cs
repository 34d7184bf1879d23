using Android.App;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Firebase.Messaging;

namespace App
{
    /// <summary>
    /// Not exported, so only the system's Firebase messaging event reaches this service, never
    /// other apps.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushMessageService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            AppContext.Services.Notifications.ShowNow(token);
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                string title, body;

                // A message carrying OverlayView only becomes a notice whose text is that value; its
                // notification text and other data are not passed on.
                if (message.Data.TryGetValue("OverlayView", out var overlayViewPath))
                {
                    AppContext.GameState.Overlay.SetNotice(null, overlayViewPath, null);
                    return;
                }

                // A data-only message has no notification part, so this can be null; title and
                // body then come only from the data payload.
                var notification = message.GetNotification();
                title = notification?.Title;
                body = notification?.Body;

                var messageData = new Dictionary<string, string>(message.Data);

                // Keys sent in the data payload win over the notification's own title and body.
                if (!messageData.ContainsKey("Title"))
                    messageData["Title"] = title;
                if (!messageData.ContainsKey("Body"))
                    messageData["Body"] = body;

                // Handed to a background task so this callback returns without waiting for
                // navigation.
                AppContext.Services.PropertyNotifier.Dispatch(() => AppContext.Services.Navigation.SetParameters(messageData), "Data");
            }
            catch (Exception)
            {
                if (Debugger.IsAttached) Debugger.Break();
            }
        }
    }
}
