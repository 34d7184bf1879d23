/*
 * Stores a list of ErrorMessage entries, each with an id, a LogSeverityEnum level, message text
 * and a stack trace; the list is null until assigned.
 */
using System.Collections.Generic;

using Zennorio.Client.Enums;
using Zennorio.Client.Resources;

namespace Zennorio.Client.Models.Storage
{
    public class ErrorQueue : StorageModelBase
    {
        public List<ErrorMessage> Errors { set; get; }
    }

    public class ErrorMessage
    {
        public string Id { set; get; }
        public LogSeverityEnum Severity { set; get; }
        public string Message { set; get; }
        public string Stacktrace { set; get; }
    }
}
