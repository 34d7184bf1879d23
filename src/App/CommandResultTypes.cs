namespace App
{
    /// <summary>
    /// Result types for the command results that the client makes up itself.
    /// </summary>
    internal static class CommandResultTypes
    {
        /// <summary>
        /// A failure reported by the client rather than by the server (MobileStore.HandleContentResponse).
        /// These results are failures, so the number is that of MessageTypes.Failure, the value the
        /// same initializer ends with once it sets MessageType.
        /// </summary>
        internal const int SystemResponses = (int)Zennorio.Client.Models.Svc.MessageTypes.Failure;
    }
}
