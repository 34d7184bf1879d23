/*
 * A two-value status, Open or Closed, numbered 0 and 1 by declaration order.
 */
namespace Zennorio.Client.Enums
{
    public enum AbuseOpenStatus
    {
        Open,
        Closed
    }
}
