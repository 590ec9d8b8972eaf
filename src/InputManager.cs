using UnityEngine;
using AlsaRa.Server;

/// <summary>
/// The local player's side of the arena: the player and the character it controls.
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager>
{
    [System.NonSerialized]
    public GameObject MyActiveCharacter;

    [System.NonSerialized]
    public ServerPlayer PlayerRef;
}
