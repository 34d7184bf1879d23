// Stand-in for Mono.Android's Java.* namespaces (the Java runtime under Android). Only the members
// the app calls.
using System;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object; here a plain disposable managed object.</summary>
    public class Object : IDisposable
    {
        /// <summary>A Java object handed back as a string (e.g. a task's result): its text.</summary>
        public static explicit operator string(Object value) => value?.ToString();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>Readable character text (java.lang.CharSequence).</summary>
    public interface ICharSequence
    {
    }

    /// <summary>A Java string: wraps a .NET string.</summary>
    public sealed class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;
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
