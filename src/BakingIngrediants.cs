/// <summary>
/// Lists the four baking ingredients: salt, sugar, flour and baking soda.
/// </summary>
public enum BakingIngrediants
{
   Salt,
   Sugar,
   Flour,
   BakingSoda
}
