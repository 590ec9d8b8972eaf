using System.Collections;
using AlsaRa.Server;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena's on-screen game panel: the wave panel (wave number and foes left), the banner shown
/// when a wave comes, the health bar of the boss, and the campaign's gold.
/// </summary>
public class UIGame : SingletonMonoBehaviour<UIGame>
{
    public GameObject Root;
    public Text WaveText;
    public Text GladiatorsRemainingText;
    public GameObject WaveBanner;
    public Text WaveBannerText;
    public GameObject BossRoot;
    public Image BossHealthBar;
    public Text BossNameText;
    public Text GoldText;
    public float FadeTime = 0.5f;

    /// <summary>
    /// The creature whose health the boss bar shows; the bar hides once it dies.
    /// </summary>
    [System.NonSerialized]
    public GameObject CreatureBoundToHealthbar;

    Coroutine FadeRoutine;

    /// <summary>
    /// The match starts: the panel fades in with the campaign's gold.
    /// </summary>
    public void BeginArenaBattle()
    {
        ShowWithFade();
        UpdateGold();
    }

    public void SetWaveInfoOnTopRightPanel(int wave, int totalWaves)
    {
        WaveText.text = wave + "/" + totalWaves;
    }

    /// <summary>
    /// Shows how many of the match's foes are still to be killed.
    /// </summary>
    public void SetGladiatorsRemaning(int killed, int total)
    {
        GladiatorsRemainingText.text = (total - killed).ToString();
    }

    /// <summary>
    /// The wave's banner shows for the seconds given.
    /// </summary>
    public void ShowWave(int wave, int totalWaves, float seconds)
    {
        StartCoroutine(ShowWaveBanner(wave + "/" + totalWaves, seconds));
    }

    IEnumerator ShowWaveBanner(string text, float seconds)
    {
        WaveBannerText.text = text;
        WaveBanner.SetActive(true);
        yield return new WaitForSeconds(seconds);
        WaveBanner.SetActive(false);
    }

    /// <summary>
    /// A boss wave comes: the boss bar shows and the boss horn sounds.
    /// </summary>
    public void ShowBoss(int wave)
    {
        BossRoot.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<ArenaAudioManager>.Instance.BossWave);
    }

    public void UpdateGold()
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
        {
            GoldText.text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari.ToString();
        }
    }

    public void ShowWithFade()
    {
        Root.SetActive(true);
        StartFade(0f, 1f);
    }

    public void HideAllGameUIAndFade()
    {
        StartFade(1f, 0f);
    }

    void StartFade(float from, float to)
    {
        if (FadeRoutine != null)
        {
            StopCoroutine(FadeRoutine);
        }
        FadeRoutine = StartCoroutine(Fade(from, to));
    }

    /// <summary>
    /// Fades every graphic of the panel in unscaled time (slow motion does not slow it); faded
    /// out, the panel is turned off.
    /// </summary>
    IEnumerator Fade(float from, float to)
    {
        Graphic[] graphics = Root.GetComponentsInChildren<Graphic>(true);
        float timeStarted = Time.unscaledTime;
        float alpha = from;
        while (alpha != to)
        {
            alpha = Mathf.Lerp(from, to, (Time.unscaledTime - timeStarted) / FadeTime);
            for (int i = 0; i < graphics.Length; i++)
            {
                Color color = graphics[i].color;
                color.a = alpha;
                graphics[i].color = color;
            }
            yield return null;
        }
        Root.SetActive(to > 0f);
    }

    void Update()
    {
        if (CreatureBoundToHealthbar == null)
        {
            return;
        }
        Creature boss = CreatureBoundToHealthbar.GetComponent<Creature>();
        BossRoot.SetActive(boss.State != StateId.Dead);
        BossHealthBar.fillAmount = boss.Attributes.Health / boss.Attributes.MaxHealth;
        BossNameText.text = boss.CreatureDataRef.DisplayName;
        if (boss.State == StateId.Dead)
        {
            CreatureBoundToHealthbar = null;
        }
    }
}
