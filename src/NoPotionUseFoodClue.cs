/// <summary>
/// Prevents the use of potions to show which animal the food has.
/// </summary>
public class NoPotionUseFoodClue : FoodClue
{
    /// <summary>
    /// Does nothing
    /// </summary>
    /// <param name="action">The animal id potion action</param>
    public override void Use(AnimalIDPotionAction action)
    {
        
    }
}
