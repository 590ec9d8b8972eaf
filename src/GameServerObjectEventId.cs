/// <summary>
/// The events a GameServerObject raises to its own handler and to its listeners.
/// </summary>
public enum GameServerObjectEventId
{
    Created,
    OnActorForSceneInitialized,
    OnAfterInitialize,
    StateJustChanged,
    OnHealthModified,
    OnBeforePerformBasicAttack,
    OnBeforeReceiveBasicAttackFromEnemy,
    OnBeforeIApplyDamageSourceToEnemy,
    OnAfterReceiveDamageSource,
    OnAfterReceiveBasicAttackFromEnemy,
    OnAfterPerformBasicAttack,
    OnBeforeDeath,
    OnAfterDeath,
    CreatureIsAboutToUseAbility,
    OnUseAbility,
    AbilityUpgraded,
    EnablePassive,
    DisablePassive,
    OnItemEquippedOnCharacter,
    OnItemUnEquippedFromCharacter,
    OnArrivedAtTargetLocation,
    ArenaBattleStart
}
