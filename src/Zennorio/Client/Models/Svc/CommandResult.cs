/*
 * Result of a command: a numeric code, message, result type, image and title. MessageType and
 * CodeType are typed views over the ints ResultType and Code, reading and writing the same stored
 * values so either form can be used.
 */
using System;
using System.Diagnostics;

using App;
using Zennorio.Client.Enums;

using Zennorio.Client.Models.Storage;
using Zennorio.Client.Resources;
namespace Zennorio.Client.Models.Svc
{
    public class CommandResult
    {
        public int Code { get; set; }
        public string Message { get; set; }

        public int ResultType { get; set; }

        public string ImageURL { get; set; }
        public string Title { get; set; }
        // helpers
        public MessageTypes MessageType
        {
            get
            {
                try
                {
                    // A C# enum cast keeps any int, so a ResultType with no named MessageTypes
                    // member comes back as that bare number.
                    return (MessageTypes)ResultType;
                }
                catch (Exception exc)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, "provider type." + exc.Message);
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }

                return MessageTypes.Alert;
            }

            set
            {
                // Stores the enum's underlying int, so MessageType and ResultType always agree.
                this.ResultType = (int)value;
            }
        }

        public ResultCodes CodeType
        {
            get
            {
                try
                {
                    // Same rule as MessageType: codes outside ResultCodes pass through as plain
                    // numbers.
                    return (ResultCodes)Code;
                }
                catch (Exception exc)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, "force OK/Cancel" + exc.Message);
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }

                return ResultCodes.Unspecified;
            }

            set
            {
                this.Code = (int)value;
            }
        }
    }
}
