using UnityEngine;

/// <summary>
/// The arena's result sounds.
/// </summary>
public class ArenaSoundLibrary : SingletonMonoBehaviour<ArenaSoundLibrary>
{
    public AudioClip VictoryArena;
    public AudioClip DefeatArena;
}
