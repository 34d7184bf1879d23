/*
 * Five ordered stages numbered 0 to 4; First is the default value.
 */
namespace App
{
    public enum ProgressStage
    {
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3,
        Fifth = 4,
    }
}
