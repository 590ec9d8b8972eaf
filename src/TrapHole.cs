/*
 * Pit trap that acts while colliders stay inside its trigger: it hides gold bag loot that lands in
 * it and kills creatures detected through their position collider. A kill also raises crowd favor
 * through the PitHole event, plays a fall effect and, for non-animal sound types, a human fall
 * clip.
 */
using UnityEngine;
using AlsaRa.Server;

public class TrapHole : MonoBehaviour
{

    public AudioClip[] HumanFallIntoHole;


    void Start()
    {

    }

    void Update()
    {

    }


    void OnCollisionEnter2D(Collision2D collision)
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {

    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Loot is recognised by the name of its parent object, not by a component.
        if(other.transform.parent != null && other.transform.parent.name.StartsWith( "GoldBagLoot" ))
        {
            other.transform.parent.gameObject.SetActive( false );
        }
        else if (other.name == "Position Collider")
        {
            // Creatures are matched only through a child collider named Position Collider, so
            // other colliders on a creature never trigger the pit.
            Creature enteringCreature = other.GetComponentInParent<Creature>();

            if (enteringCreature != null)
            {

                if (enteringCreature.State != StateId.Dead)
                {
                    // A creature in FlyFall is only taken once it has landed.
                    if (enteringCreature.State != StateId.FlyFall || enteringCreature.FlyFallHasLanded == true)
                    {

                        if (enteringCreature.IsPlayerHero() == false)
                        {
                            // The achievement fires only for a non-hero creature that landed in
                            // the pit from FlyFall.
                            if(enteringCreature.State == StateId.FlyFall)
                            {
                                SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.DEATHPIT_ACH);
                            }
                        }


                        enteringCreature.Die(null, DeathType.FallInsidePit);

                        if(enteringCreature.CreatureDataRef.AttackAudioTypeSound  != AttackAudioType.GenericAnimal)
                        {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(HumanFallIntoHole);
                        }

                        SingletonMonoBehaviour<ArenaCrowndManager>.Instance.ModifyCrowdPleasure(CrowdPleasureId.PitHole);
                        VisualEffectsManagement.Instance.PlayEffect("Assets/MobileMmorpg/Resources/Prefabs/Effects/FallInHole.prefab", this.transform.position);
                    }
                }
                else
                {
                    // Dead creatures that are still visible get the fall effect and are hidden;
                    // once VisualsRoot is inactive this branch does nothing more.
                    if (enteringCreature.GetComponent<CreatureClientObject>().VisualsRoot.activeInHierarchy == true)
                    {
                        VisualEffectsManagement.Instance.PlayEffect("Assets/MobileMmorpg/Resources/Prefabs/Effects/FallInHole.prefab", this.transform.position);
                        enteringCreature.GetComponent<CreatureClientObject>().VisualsRoot.SetActive(false);
                    }
                }
            }


        }
    }

    void OnTriggerExit2D(Collider2D other)
    {

    }
}
