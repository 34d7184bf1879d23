/*
 * Holds five double and two int values in private fields, each exposed as an internal read-write
 * property with no validation, so any value, including negative or NaN, is stored as given.
 */
namespace App
{
  internal class TraceMetrics
  {
    private double ratio;

    internal double Ratio { get => this.ratio; set => this.ratio = value; }

    private int priority;

    internal int Priority { get => this.priority; set => this.priority = value; }

    private int depth;

    internal int Depth { get => this.depth; set => this.depth = value; }

    private double weight;

    internal double Weight { get => this.weight; set => this.weight = value; }

    private double score;

    internal double Score { get => this.score; set => this.score = value; }

    private double margin;

    internal double Margin { get => this.margin; set => this.margin = value; }

    private double limit;

    internal double Limit { get => this.limit; set => this.limit = value; }
  }
}
