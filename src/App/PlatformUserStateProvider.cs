/*
 * Uses the name of the device's first Google account as the platform user id, or returns a state
 * with no id when none is registered.
 */
using Android.Accounts;
using Android.App;
using Android.Util;
using Zennorio.Client.Models.Storage;
using System;
using System.Threading.Tasks;

namespace App
{
    internal class PlatformUserStateProvider : IPlatformUserProvider
    {
        public async Task<PlatformUserState> GetPlatformUserAsync()
        {
            await Task.Delay(1);

            var emailPattern = Patterns.EmailAddress;

            var accountManager = AccountManager.Get(Application.Context);
            var accounts = accountManager.GetAccountsByType("com.google");

            int accountNum = 0;
            while (accountNum < accounts.Length)
            {
                var acc = accounts[accountNum];
                // This repeats the type filter already applied above, ignoring case, so the first
                // listed account normally matches.
                if (acc.Type.Equals("com.google", StringComparison.InvariantCultureIgnoreCase))
                    return new PlatformUserState { Id = acc.Name };

                accountNum++;
            }

            // Reached when the account list is empty.
            return new PlatformUserState();
        }
    }
}
