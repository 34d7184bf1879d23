/*
 * Plain holder for an X and Y pair of doubles, both public mutable fields.
 */
namespace App
{
    public class CoordinatePair
    {
        public double X;
        public double Y;
    }
}
