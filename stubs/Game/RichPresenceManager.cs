// Stand-in for the Steam platform service's rich presence: it logs what the game says the player
// is doing.
using UnityEngine;

public class RichPresenceManager : SingletonMonoBehaviour<RichPresenceManager>
{
    public void SetPresence(PresenceId presence)
    {
        Debug.Log("Rich presence: " + presence);
    }
}
