/// <summary>
/// The data of a gladiator, an avatar that wears clothes and fights with a weapon.
/// </summary>
public class AvatarData : CreatureData
{
    /// <summary>
    /// The template the gladiator was made from, when the arena made it from one.
    /// </summary>
    [System.NonSerialized]
    public GladiatorTemplateData TemplateData;
}
