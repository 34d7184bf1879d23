/*
 * Payment states numbered explicitly from None at 0 up to Settled at 10, so each keeps its integer
 * value wherever it is declared.
 */
using System;

namespace App
{
    public enum PaymentStatus
    {
        None = 0,
        Initiated = 1,
        Processing = 2,
        Completed = 3,
        Failed = 4,
        Cancelled = 5,
        Refunded = 6,
        Disputed = 7,
        Authorized = 8,
        [Obsolete("Please use PaymentPending")]
        LegacyPending = 9,
        Settled = 10,
    }
}
