// Stands in for the Steam achievements service (Steamworks user stats): it keeps the achievements
// unlocked in this run and logs each one the first time it is unlocked.
using System.Collections.Generic;
using UnityEngine;

public class SteamAchievements : SingletonMonoBehaviour<SteamAchievements>
{
    public readonly HashSet<Achievement> Unlocked = new HashSet<Achievement>();

    public void UnlockAchievement(Achievement id)
    {
        if (Unlocked.Add(id))
        {
            Debug.Log("Steam: achievement " + id + " unlocked");
        }
    }
}
