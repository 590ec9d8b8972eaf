using UnityEngine;

/// <summary>
/// The arena's sounds: fights, the crowd, abilities and the big moments of a match, played
/// through the AudioManager.
/// </summary>
public class ArenaAudioManager : SingletonMonoBehaviour<ArenaAudioManager>
{
    public AudioClip BattleBegin;
    public AudioClip BossWave;
    public AudioClip CastUltimate;

    public AudioClip[] CheerUp;
    public AudioClip[] CheerDown;
    public AudioClip[] RollDodge;
    public AudioClip[] ShieldBash;
    public AudioClip[] SwordHitFlesh;
    public AudioClip[] GladiatorHurtVocals;
    public AudioClip[] AnimalHurtVocals;

    public void PlayCheerUp()
    {
        AudioManager.Instance.PlayCrowdSource(CheerUp[Random.Range(0, CheerUp.Length)]);
    }

    public void PlayCheerDown()
    {
        AudioManager.Instance.PlayCrowdSource(CheerDown[Random.Range(0, CheerDown.Length)]);
    }

    public void PlayRollDodge()
    {
        AudioManager.Instance.PlaySfx(RollDodge);
    }

    public void PlayShieldBash()
    {
        AudioManager.Instance.PlaySfx(ShieldBash);
    }

    public void PlaySwordHitFlesh()
    {
        AudioManager.Instance.PlaySfx(SwordHitFlesh);
    }

    /// <summary>
    /// shieldMaterial holds the sounds of the shield that was hit.
    /// </summary>
    public void PlaySwordHitShield(AudioClip[] shieldMaterial)
    {
        AudioManager.Instance.PlaySfx(shieldMaterial);
    }

    public void PlayHurtVocals(AttackAudioType type)
    {
        AudioManager.Instance.PlaySfx(type == AttackAudioType.GenericAnimal ? AnimalHurtVocals : GladiatorHurtVocals);
    }
}
