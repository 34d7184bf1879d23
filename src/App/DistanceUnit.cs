namespace App
{
    /// <summary>
    /// Miles is 0, so it is the default value.
    /// </summary>
    public enum DistanceUnit
    {
        Miles = 0,
        Kilometers = 1,
    }
}
