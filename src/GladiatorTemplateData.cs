using UnityEngine;

/// <summary>
/// A kind of fighter the arena sends in, or a pet: its name and text, look, starting numbers,
/// attack animations and how its AI fights.
/// </summary>
public class GladiatorTemplateData : ScriptableObject
{
    public string DisplayName;

    [TextArea(3, 10)]
    public string Description;

    public Texture2D GeneratedTexture;

    public CreatureAttributes StartingAttributes = new CreatureAttributes();

    public string[] AttackAnimations;

    /// <summary>
    /// How the AI of a pet made from this template behaves.
    /// </summary>
    public AIGladiatorBehaviourSettings AIBehaviour = new AIGladiatorBehaviourSettings();

    /// <summary>
    /// How the AI of a gladiator spawned from this template fights.
    /// </summary>
    public AIGladiatorBehaviourSettings Tactics = new AIGladiatorBehaviourSettings();

    public PetAI.PetStrategyId PetStrategy;

    /// <summary>
    /// The template's own abilities, memorized by each gladiator spawned from it.
    /// </summary>
    public AbilityData[] Abilities = new AbilityData[0];
}
