/*
 * A mutable row and column pair; as a struct it is copied by value.
 */
namespace App
{
    internal struct GridPosition
    {
        public int Row;
        public int Column;
    }
}
