namespace AlsaRa.Server
{
    /// <summary>
    /// A listener of a GameServerObject's event: the object that raised it and the event's data.
    /// </summary>
    public delegate void OnEvenTriggeredDelegate(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs);
}
