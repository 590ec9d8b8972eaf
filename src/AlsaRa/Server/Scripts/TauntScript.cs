using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// Taunts the arena's crowd: the crowd answers by its favour, which then drops by the level's
    /// share; the ability ends at once.
    /// </summary>
    public class TauntScript : BaseScript
    {
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                TauntScriptData data = DataRef as TauntScriptData;
                SingletonMonoBehaviour<ArenaCrowndManager>.Instance.TauntTheCrowd(data.CrowdFAvorToLosePer[GetComponent<Ability>().Level]);
                Object.Destroy(gameObject);
            }
        }
    }
}
