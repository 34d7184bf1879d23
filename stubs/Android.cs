// Stand-in for Mono.Android's Android.* namespaces (the Android framework), which can't be had off a
// device. Only the members the app calls; the Android host's part is played by stubs/Device.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    /// <summary>Marks code the Android linker must keep; nothing strips code here, so it only marks.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}

namespace Android.Content
{
    /// <summary>The application's environment: here, the process and its data folder.</summary>
    public class Context : Java.Lang.Object
    {
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        /// <summary>The application context, set by the host (stubs/Device) before the app starts.</summary>
        public static Android.Content.Context Context { get; set; } = new Android.Content.Context();
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public string Type { get; }
    }

    /// <summary>The device's accounts. This device has none unless its host adds one.</summary>
    public class AccountManager : Java.Lang.Object
    {
        private static readonly AccountManager Instance = new AccountManager();
        private readonly List<Account> accounts = new List<Account>();

        public static AccountManager Get(Android.Content.Context context) => Instance;

        public void AddAccountExplicitly(Account account) => accounts.Add(account);

        public Account[] GetAccounts() => accounts.ToArray();

        public Account[] GetAccountsByType(string type) => accounts.FindAll(a => a.Type == type).ToArray();
    }
}

namespace Android.Util
{
    public static class Patterns
    {
        public static Java.Util.Regex.Pattern EmailAddress { get; } =
            new Java.Util.Regex.Pattern(@"[a-zA-Z0-9\+\.\_\%\-\+]{1,256}\@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(\.[a-zA-Z0-9][a-zA-Z0-9\-]{0,25})+");
    }
}
