/*
 * Pairs two strings; the parameterless constructor leaves both null, and the other sets both in
 * one step.
 */
namespace App
{
    public class NamePair
    {
        public NamePair()
        {
        }

        public NamePair(string first, string second)
        {
            First = first;
            Second = second;
        }

        public string First { get; set; }
        public string Second { get; set; }
    }
}
