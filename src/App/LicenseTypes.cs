namespace App
{
    /// <summary>
    /// How the build is distributed, compared with the session's build int (Session.RetryCount,
    /// which MainActivity sets to 2). The code treats 2 as the Play build (a Play Integrity token
    /// is asked for only when the int is 2); analytics stay on for 1 and 2, so App Center is 1.
    /// </summary>
    internal enum LicenseTypes
    {
        APP_CENTER = 1
    }
}
