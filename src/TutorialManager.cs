using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Full-screen tutorial pages, each named after its TutorialId.
/// </summary>
public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    public GameObject[] FullscreenTutorials;

    HashSet<TutorialId> Completed = new HashSet<TutorialId>();

    /// <summary>
    /// A key pressed closes the full-screen page; the key still does its own job.
    /// </summary>
    void Update()
    {
        if (Input.anyKeyDown)
        {
            CloseFullScreenTutorial();
        }
    }

    /// <summary>
    /// Shows the page; with onlyOnce a tutorial already shown or completed is skipped.
    /// </summary>
    public void ShowFullscreenTutorial(TutorialId id, bool onlyOnce)
    {
        if (onlyOnce && Completed.Contains(id))
        {
            return;
        }

        CloseFullScreenTutorial();
        Completed.Add(id);
        for (int i = 0; i < FullscreenTutorials.Length; i++)
        {
            FullscreenTutorials[i].SetActive(FullscreenTutorials[i].name == id.ToString());
        }
    }

    public void CloseFullScreenTutorial()
    {
        for (int i = 0; i < FullscreenTutorials.Length; i++)
        {
            FullscreenTutorials[i].SetActive(false);
        }
    }

    /// <summary>
    /// Marks every tutorial as done and closes the one showing.
    /// </summary>
    public void AutoCompleteAllTurorials()
    {
        foreach (TutorialId id in System.Enum.GetValues(typeof(TutorialId)))
        {
            Completed.Add(id);
        }

        CloseFullScreenTutorial();
    }
}
