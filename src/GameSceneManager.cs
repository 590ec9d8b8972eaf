using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scene that comes next: from the menu, the arena, the village and the outros.
/// </summary>
public class GameSceneManager : SingletonMonoBehaviour<GameSceneManager>
{
    /// <summary>
    /// The intro's pages, chosen in the menu or before a new campaign's first match.
    /// </summary>
    public void LoadIntroFromMenu()
    {
        SceneManager.LoadScene("Intro");
    }

    public void LoadVillageFromMenu()
    {
        SceneManager.LoadScene("Village");
    }

    public void LoadGameFromMenu(string arenaScene)
    {
        SceneManager.LoadScene(arenaScene);
    }

    public void LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId arriveFrom)
    {
        VillageActionsManager.ArriveId = arriveFrom;
        SceneManager.LoadScene("Village");
    }

    public void LoadOutroAfterArena(string outroScene)
    {
        SceneManager.LoadScene(outroScene);
    }

    /// <summary>
    /// The outro scene's name is given by the caller; the arrival id is set by the caller too.
    /// </summary>
    public void LoadVillageFromOutroScene(string outroScene)
    {
        SceneManager.LoadScene("Village");
    }

    public void LoadMenuFromOutro()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void LoadMenuFromOutroDeath()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
