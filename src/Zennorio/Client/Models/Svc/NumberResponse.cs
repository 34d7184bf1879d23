/*
 * Response carrying a single 64-bit integer result.
 */
using System;

namespace Zennorio.Client.Models.Svc
{
    public class NumberResponse : ResponseBase
    {
        public Int64 Number { get; set; }
    }
}
