using System;
using System.Collections.Generic;
using Zennorio.Client.Enums;

namespace App
{
  public static class EnumerableExtra
  {
    /// <typeparam name="TSource">Type to return</typeparam>
    /// <param name="source">The source list to convert into our list</param>
    /// <returns>The newly created list, or null when the source is null or copying fails</returns>
    public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source)
    {
      // Ignore
      if (source == null) return null;
      try
      {
        return System.Linq.Enumerable.ToList(source);
      }
      catch (Exception ex)
      {
        TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "ToList threw an exception that was suppressed: " + ex.Message);
        return null;
      }
    }
  }
}
