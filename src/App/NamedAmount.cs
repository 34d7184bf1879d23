/*
 * Pairs a name with an amount in an immutable object; both are fixed at construction, and ToString
 * returns only the name.
 */
namespace App
{
    public class NamedAmount
    {
        public NamedAmount(string name, double amount)
        {
            this.name = name;
            this.amount = amount;
        }

        public string Name => this.name;

        public double Amount => this.amount;

        public override string ToString()
        {
            return this.Name;
        }

        private readonly string name;

        private readonly double amount;
    }
}
