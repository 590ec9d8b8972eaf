/*
 * Logs an achievement unlock and forwards it to the SteamAchievements singleton; the scan method
 * has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;


public class AchievementManager : SingletonMonoBehaviour<AchievementManager>
{
    public void ScanForNewAchievementsToUnlock()
    {
    }

    public void UnlockAchievement(Achievement id)
    { 
       Debug.Log("Unlock Achievement: " + id.ToString()); 
        SingletonMonoBehaviour<SteamAchievements>.Instance.UnlockAchievement(id);

    }


}
