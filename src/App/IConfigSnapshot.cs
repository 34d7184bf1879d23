/*
 * Getter-only title, identifier and flags, plus a string-keyed NamedAmount dictionary whose
 * contents callers can still change.
 */
using System.Collections.Generic;

namespace App
{
    public interface IConfigSnapshot
    {
        string Title { get; }
        string Description { get; }
        string Identifier { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        Dictionary<string, NamedAmount> Entries { get; }
    }
}
