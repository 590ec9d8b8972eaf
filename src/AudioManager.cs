/*
 * Central audio player holding separate sources for one-off effects, crowd sounds, footsteps and
 * music. Update reapplies the player's volume settings to every source each frame, so setting
 * changes take effect at once and music volume also follows the fade factor. Effect clips go
 * through PlayOneShot so they can overlap, while PlayMusic swaps tracks through a fade-out,
 * optional delay and fade-in coroutine.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{

    public AudioSource OneOffSourceForCrowds;
    public AudioSource OneOffSource;
    public AudioSource FootstepsSource;
    public AudioSource MusicSource;
    public AudioSource[] ThunderBoltSfxSources;


    public AudioClip[] UISelectorMoveClip;
    public AudioClip[] UISelectAcceptClip;
    public AudioClip[] UIErrorClip;

    //footstep stuff
    public float FoostepFrequency;
    public float RunFootstepFrequency;


    /// <summary>
    /// Fade factor 0..1 multiplied into music volume; only FadeAndPlay changes it.
    /// </summary>
    float LocalMusicVolume = 1;
    /// <summary>
    /// Extra scale applied on top of sound volume for the crowd source.
    /// </summary>
    public float CrowdSourceVolumeAdjust;
    Coroutine MusicRoutine;

    void Update()
    {
        MusicSource.volume = SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolume* LocalMusicVolume;
        FootstepsSource.volume = SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolume;
        OneOffSource.volume = SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolume;
        OneOffSourceForCrowds.volume = SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolume *CrowdSourceVolumeAdjust;
    }

    /// <summary>
    /// Picks a random variant for the UI ids; other ids return null and play nothing.
    /// </summary>
    AudioClip GetClip(SoundFxId id)
    {
        switch(id)
        {
            case SoundFxId.UISelectorAccept:
                return UISelectAcceptClip[Random.Range(0, UISelectAcceptClip.Length)];
            case SoundFxId.UISelectorMove:
                return UISelectorMoveClip[Random.Range(0, UISelectorMoveClip.Length)];
            case SoundFxId.UIError:
                return UIErrorClip[Random.Range(0, UIErrorClip.Length)];

        }
        return null;
    }

    public void PlaySfx(SoundFxId id)
    {
        if (GetClip(id) != null)
        {
            PlaySfx(GetClip(id));
        }
    }

    public void PlaySfx(AudioClip clip)
    {
        if (clip != null)
        {
                OneOffSource.clip = clip;
                OneOffSource.PlayOneShot(clip);
        }
    }

    public void PlaySfx(AudioClip[] clipArray)
    {
        if (clipArray != null && clipArray.Length > 0)
        {
            AudioClip clip = clipArray[UnityEngine.Random.Range(0, clipArray.Length)];
                PlaySfx(clip);
        }
    }

    public void PlayFootstep(AudioClip clip)
    {
        if (clip != null)
        {
            FootstepsSource.PlayOneShot(clip);
        }
    }

    public void PlayCrowdSource(AudioClip clip)
    {
        if (clip != null)
        {
            OneOffSourceForCrowds.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Stops any running fade first so two routines never change LocalMusicVolume and the music
    /// source at once.
    /// </summary>
    public void PlayMusic(AudioClip clip, float delayToStart = 0, bool loop = false)
    {

        if (MusicRoutine != null)
        {
            StopCoroutine(MusicRoutine);
        }

        MusicRoutine = StartCoroutine(FadeAndPlay(clip, delayToStart, loop));
    }

    /// <summary>
    /// Fades out at 1 per second, one second from full, then stops the source; unless newClip is
    /// null, waits the delay, starts the clip and fades in at 1.2 per second, about 0.83 seconds.
    /// </summary>
    IEnumerator FadeAndPlay(AudioClip newClip, float delayToStart, bool loop)
    {
        //fade out
        while (LocalMusicVolume > 0)
        {
            LocalMusicVolume -= Time.deltaTime;
            if (LocalMusicVolume <= 0)
            {
                LocalMusicVolume = 0;
                MusicSource.Stop();
                MusicSource.clip = null;

                // A null clip means stop the music: the routine ends with the fade factor left at
                // 0.
                if (newClip == null)
                {
                    yield break;
                }
            }
            else
            {
                yield return null;
            }
        }

        if (delayToStart > 0)
        {
            yield return new WaitForSeconds(delayToStart);
        }

        MusicSource.loop = loop;
        MusicSource.clip = newClip;
        MusicSource.Play();

        // fade in
        while (LocalMusicVolume <= 1)
        {
            LocalMusicVolume += Time.deltaTime * 1.2f;
            if (LocalMusicVolume >= 1)
            {
                LocalMusicVolume = 1;
                yield break;
            }
            else
            {
                yield return null;
            }
        }

        MusicRoutine = null;
    }
}
