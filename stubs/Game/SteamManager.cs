// Stand-in for the Steam platform service's manager: there is no Steam client here, so it
// reports itself initialised once its Awake has run.
public class SteamManager : SingletonMonoBehaviour<SteamManager>
{
    public bool Initialized { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Initialized = true;
    }
}
