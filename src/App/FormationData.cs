/*
 * Stores a formation's level, id, bot cost and energy cost as integers, each behind a property
 * whose setter stores any value unchanged, negatives included.
 */
namespace App {
  public class FormationData {
    private int level;
    private int formationId;
    private int botCost;
    private int energyCost;

    public int Level {
      get => level;
      set => level = value;
     }

    public int FormationId
    {
      get => formationId;
      set => formationId = value;
    }

    public int BotCost
    {
      get => botCost;
      set => botCost = value;
    }

    public int EnergyCost {
      get => energyCost;
      set => energyCost = value;
     }
  }
}
