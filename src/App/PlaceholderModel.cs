/*
 * Empty class with only a parameterless constructor and no fields, properties or behavior.
 */
namespace App
{
    public class PlaceholderModel
    {
        public PlaceholderModel()
        {
        }
    }
}
