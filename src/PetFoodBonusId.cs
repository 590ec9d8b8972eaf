/// <summary>
/// The bonuses a pet gets from its food.
/// </summary>
public enum PetFoodBonusId
{
    DoubleDamage,
    AttacksTwice,
    AttackStunsFor1Second
}
