/*
 * Pairs a food asset with whether its check mark is shown.
 */
namespace Levels.Kitchen
{
    public class KitchenFoodWithCheckMark
    {
        public KitchenFoodSO Food = new KitchenFoodSO();
        public bool CheckMark = false;
    }
}
