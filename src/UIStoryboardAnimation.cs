/*
 * Animates a storyboard page. Each scale entry scales its image uniformly from StartScale to
 * EndScale over Time seconds, restarting whenever the object is enabled, while the sub-events set
 * a shared text and switch groups of objects on or off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIStoryboardAnimation : MonoBehaviour
{

    [Serializable]
    public class StoryboardSubEventData
    {
        public string TextToShow;
        public GameObject[] ThingsToHide;
        public GameObject[] ThingsToShow;

        /// <summary>
        /// Deactivates both the hide and show lists; Apply then shows this sub-event's things.
        /// </summary>
        public void HideAll()
        {
            for (int x = 0; x < ThingsToHide.Length; x++)
            {
                ThingsToHide[x].SetActive(false);
            }

            for (int x = 0; x < ThingsToShow.Length; x++)
            {
                ThingsToShow[x].SetActive(false);
            }
        }

        /// <summary>
        /// Writes TextToShow to the shared text object, hides ThingsToHide and shows ThingsToShow.
        /// </summary>
        public void Apply(UIStoryboardAnimation storyBoard)
        {
            // SharedIntroTextUI must carry a TextMeshProUGUI component.
            storyBoard.SharedIntroTextUI.GetComponent<TextMeshProUGUI>().text = TextToShow;

            // Hides run before shows, so an object in both lists ends up active.
            for (int x = 0; x < ThingsToHide.Length; x++)
            {
                ThingsToHide[x].SetActive(false);
            }

            for (int x = 0; x < ThingsToShow.Length; x++)
            {
                ThingsToShow[x].SetActive(true);
            }
        }
    }

    [Serializable]
    public class StoryboardScaleData
    {
        public float StartScale;
        public float EndScale;
        public float Time;
        public GameObject ImageRef;

        /// <summary>
        /// Progress from 0 toward 1; it is kept out of serialization and reset in OnEnable.
        /// </summary>
        [NonSerialized]
        public float LerpTimer;
    }

    public GameObject SharedIntroTextUI;

    public StoryboardScaleData[] StoryScaleAnimations;
    public StoryboardSubEventData[] SubEvents;

    [NonSerialized]
    public int ActiveSubEventIndex = 0;

    public void ResetSubevents()
    {
        for (int x = 0; x < SubEvents.Length; x++)
        {
            SubEvents[x].HideAll();
        }

        // The index returns to 0 once every sub-event's objects are hidden.
        ActiveSubEventIndex = 0;
    }

    void OnEnable()
    {
        for (int x = 0; x < StoryScaleAnimations.Length; x++)
        {
            StoryScaleAnimations[x].LerpTimer = 0f;
            StoryScaleAnimations[x].ImageRef.transform.localScale = new Vector3(StoryScaleAnimations[x].StartScale, StoryScaleAnimations[x].StartScale, StoryScaleAnimations[x].StartScale);
        }
    }

    void Update()
    {
        for (int x = 0; x < StoryScaleAnimations.Length; x++)
        {
            // The timer advances by the fraction of Time that has passed, and Mathf.Lerp clamps
            // it, so the scale holds at EndScale once Time seconds are up. For example, with Start
            // 1, End 1.5 and Time 2, after 1 s the timer is 0.5 and the scale 1.25.
            StoryScaleAnimations[x].LerpTimer += Time.deltaTime / StoryScaleAnimations[x].Time;            
            var scale = Mathf.Lerp(StoryScaleAnimations[x].StartScale, StoryScaleAnimations[x].EndScale, StoryScaleAnimations[x].LerpTimer);
            StoryScaleAnimations[x].ImageRef.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
