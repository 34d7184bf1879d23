// Stand-in for Mono.Android's Java.* namespaces (the Java runtime under Android). Only the members
// the app calls.
using System;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object; here a plain disposable managed object.</summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        private readonly Uri uri;

        public URL(string spec)
        {
            uri = new Uri(spec, UriKind.RelativeOrAbsolute);
        }

        public override string ToString() => uri.OriginalString;
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        private readonly System.Text.RegularExpressions.Regex regex;

        public Pattern(string expression)
        {
            regex = new System.Text.RegularExpressions.Regex(expression);
        }

        public override string ToString() => regex.ToString();
    }
}
