/*
 * A mutable pair of double coordinates, copied by value.
 */
namespace App
{
    public struct Vector2D
    {
        public double X;
        public double Y;
    }
}
