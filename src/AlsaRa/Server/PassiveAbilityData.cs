namespace AlsaRa.Server
{
    /// <summary>
    /// Which creature a passive ability is enabled or disabled on.
    /// </summary>
    public class PassiveAbilityData : GameObjectEventArgs
    {
        public Creature CreatureRef;
    }
}
