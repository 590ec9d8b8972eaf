/// <summary>
/// A text shown to the player that has a translation per language.
/// </summary>
[System.Serializable]
public class LocalizedPropertyString
{
}
