/*
 * Empty class with only a parameterless constructor; it carries no data or behavior.
 */
using Zennorio.Client.Enums;

namespace App
{
    public class NullRecord
    {
        public NullRecord()
        {
        }
    }
}
