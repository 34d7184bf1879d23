using System;
using Firebase.Messaging;
namespace App
{
    /// <summary>
    /// Service for phone messaging
    /// </summary>
    /// <seealso cref="Firebase.Messaging.FirebaseMessagingService" />
    public class PushMessagingService : Firebase.Messaging.FirebaseMessagingService
    {
        /// <summary>
        /// Gets the implementation.
        /// </summary>
        /// <value>The implementation.</value>
        private IPurchaseService Implementation
        {
            get { return interfaceManager; }
        }
     
        public override void OnNewToken(string token)
        {
            // Runs on each new token. An exception rethrown here only faults the continuation
            // task, which nothing waits on.
            Implementation.LoadProductsAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    throw task.Exception;
                }
            });
        }

        /// <summary>
        /// Executed when the message is received
        /// </summary>
        /// <param name="message"></param>
        public override void OnMessageReceived(RemoteMessage message)
        {
            // nameof(message) is "message", so only data under that key is shown and other
            // messages are ignored.
            if (message.Data.TryGetValue(nameof(message), out var value))
            {
                AppContext.GameState.Overlay.SetNotice(null, value, null);
            }
        }

        /// <summary>
        /// Built with a null endpoint and a null token when the service is created.
        /// </summary>
        private IPurchaseService interfaceManager = new ApiClient(null, null);
    }
}
