/*
 * Holds the tokens, device id and expiry of a saved sign-in as plain settable properties with no
 * checks. An unset ExpiresAt stays default(DateTime), which is DateTime.MinValue.
 */
using System;

namespace App
{
    public class StoredSession
    {
        private string token;

        public string Token { get { return this.token; } set { this.token = value; } }

        private string refreshToken;

        public string RefreshToken { get { return this.refreshToken; } set { this.refreshToken = value; } }

        private string deviceId;

        public string DeviceId { get { return this.deviceId; } set { this.deviceId = value; } }

        private System.DateTime expiresAt;

        public System.DateTime ExpiresAt { get { return this.expiresAt; } set { this.expiresAt = value; } }
    }
}
