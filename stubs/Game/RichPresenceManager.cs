// Stand-in for the Steam platform service's rich presence: it keeps and logs what the game
// says the player is doing.
using UnityEngine;

public class RichPresenceManager : SingletonMonoBehaviour<RichPresenceManager>
{
    public PresenceId Presence { get; private set; }

    public void SetPresence(PresenceId presence)
    {
        Presence = presence;
        Debug.Log("Rich presence: " + presence);
    }
}
