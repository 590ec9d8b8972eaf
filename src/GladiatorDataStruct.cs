using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gladiator as the profile keeps it: race, level and experience, the gear and items worn, the
/// amulet, the meal and the chosen skin parts.
/// </summary>
public class GladiatorDataStruct : IAbstractStorageDataClass
{
    /// <summary>
    /// The part chosen in one of the skin's groups of interchangeable parts.
    /// </summary>
    public class GroupSubskins : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public string GroupId;
        [AbstractStorageField]
        public int SkinIndex;
    }

    [AbstractStorageField]
    public GladiatorRaceId Race;
    [AbstractStorageField]
    public int Level = 1;
    /// <summary>
    /// All experience earned, never reset at a level-up.
    /// </summary>
    [AbstractStorageField]
    public int Experience;
    /// <summary>
    /// Skill points earned, one per level-up.
    /// </summary>
    [AbstractStorageField]
    public int StatPoints;
    [AbstractStorageField]
    public AssetId ArmorWearing;
    [AbstractStorageField]
    public AssetId ShieldNetUsing;
    [AbstractStorageField]
    public AssetId WeapongUsing;
    [AbstractStorageField]
    public AssetId UltimateAbility;
    [AbstractStorageField]
    public AssetId GeneralStoreItem;
    [AbstractStorageField]
    public int GeneralStoreItemCharges;
    [AbstractStorageField]
    public ArtifactAmuletOfEgyptId AmuletWearing;
    [AbstractStorageField]
    public UITavernMealSlot.MealId ActiveMeal;
    [AbstractStorageField]
    public List<UITavernMealSlot.MealId> Meals = new List<UITavernMealSlot.MealId>();
    [AbstractStorageField]
    public List<GroupSubskins> ActiveSkins2 = new List<GroupSubskins>();

    /// <summary>
    /// The total experience at which the level is completed: 100 for level 1, then 200 more for
    /// level 2, 300 more for level 3 and so on.
    /// </summary>
    public static int GetExperienceRequiredToCompleteLevelUp(int level)
    {
        return 50 * level * (level + 1);
    }

    /// <summary>
    /// How far the gladiator is through the current level, from 0 to 1.
    /// </summary>
    public float GetNormalizedExperienceRequiredToNextLevel()
    {
        int levelStart = GetExperienceRequiredToCompleteLevelUp(Level - 1);
        return Mathf.Clamp01((float)(Experience - levelStart) / (GetExperienceRequiredToCompleteLevelUp(Level) - levelStart));
    }
}
