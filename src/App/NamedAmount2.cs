/*
 * Associates a name with a double amount; both are settable properties.
 */
namespace App
{
    public class NamedAmount2
    {
        public string Name { get; set; }
        public double Amount { get; set; }
    }
}
