/*
 * Puts a creature into a timed fear. On attach it blocks player and AI commands, stops the
 * creature and shows an overhead fear icon bound to it. It then sends the creature to a random
 * waypoint and fires a run ability with the creature as caster. Update counts Timer down each
 * frame; at zero, or earlier if the creature dies, it stops any movement, fades the icon, lifts
 * the command lock and running state, and removes this component. Timer is excluded from
 * serialization, so each added instance starts at 2 seconds unless code sets it after adding.
 */
using UnityEngine;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;

public class AfraidScript : MonoBehaviour
{
    [System.NonSerialized]
    public float       Timer = 2.0f;
    private Creature   CreatureRef; // who was afraid?
    private GameObject FearEffectRef;

    void Awake()
    {
        CreatureRef = GetComponent<Creature>();
        CreatureRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
        CreatureRef.Stop();
        FearEffectRef = BaseScript.PlayVisualEffect("FearEffect", CreatureRef);
        FearEffectRef.GetComponent<OverheadIconEffect>().BindTo = CreatureRef.gameObject;
        // generate waypoint and move to it
        GameObject waypoint = ZoneManager.Instance.GetRandomWaypoint(CreatureRef, 3.0f, float.MaxValue);

        CreatureRef.Move(waypoint.transform.position);
        // RUNNING
        GameObject prefabInstance = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131763423319484357).LoadGameObjectAndCreateInstance(); // run
        prefabInstance.GetComponent<Ability>().Level = 1;
        ZoneManager.Instance.InsertToZone(prefabInstance);
        UseAbilityEventData data = new UseAbilityEventData() {CasterRef=CreatureRef,AbilityRef= prefabInstance.GetComponent<Ability>() , Targets = null};
        prefabInstance.GetComponent<Ability>().RaiseEvent(GameServerObjectEventId.OnUseAbility, data);
    }

    void OnDisable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Timer -= Time.deltaTime;
        // disable afraid
        if (Timer <= 0.0f)
        {
            // Stops only while the creature is still moving, so a creature already in another
            // state is not interrupted.
            if (CreatureRef.State == StateId.Move)
            {
                CreatureRef.Stop();
            }
            if (FearEffectRef != null)
            {
                FearEffectRef.GetComponent<IVisualEffect>().FadeAndStop();
                FearEffectRef = null;
            }
            // Both states are removed on every exit path, including death, so the creature is
            // neither left running nor left ignoring commands.
            CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            CreatureRef.RemoveModifiedState(ModifiedStateId.IsRunning);
            Destroy(this);
        }
        else
        {
            if (CreatureRef.State == StateId.Dead)
            {
                // Death ends the fear early with the same cleanup as expiry.
                DeactivateEffect();
            }
        }


    }

    private void DeactivateEffect()
    {
        if (CreatureRef.State == StateId.Move)
        {
            CreatureRef.Stop();
        }
        if (FearEffectRef != null)
        {
            FearEffectRef.GetComponent<IVisualEffect>().FadeAndStop();
            FearEffectRef = null;
        }
        CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
        CreatureRef.RemoveModifiedState(ModifiedStateId.IsRunning);
        Destroy(this);
    }
}
