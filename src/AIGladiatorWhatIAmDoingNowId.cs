/// <summary>
/// What a fighter's AI is busy with.
/// </summary>
public enum AIGladiatorWhatIAmDoingNowId
{
    Idle,
    EnteringArena,
    AttackingEnemy
}
