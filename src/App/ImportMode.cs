namespace App
{
    /// <summary>
    /// Merge is 0, so it is the default value.
    /// </summary>
    public enum ImportMode
    {
        Merge = 0,
        Replace = 1,
    }
}
