/*
 * Base component for scripted abilities, items and passives. OnEventTriggered turns equip, unequip
 * and passive enable or disable events into calls to the Activate and Deactivate hooks that
 * subclasses override, and the other virtuals are empty defaults for channeling abilities. The
 * rest are shared helpers: target selection, flyfall and invisibility control, damage and heal
 * passthroughs, and effects spawned through VisualEffectsManagement from a prefab path built from
 * an effect name. DataRef is filled by Reset from a sibling BaseScriptData; ScriptOwnerRef is set
 * at runtime and forwarded to the active-effect hooks.
 */
using System.Collections.Generic;
using UnityEngine;

using AlsaRa;
using AlsaRa.Server;

namespace AlsaRa.Server.Scripts
{
    public abstract class BaseScript : MonoBehaviour
    {
        /// <summary>
        /// Supplies TriggerSfx for PlayTriggerFx, so it must be set before that helper runs; Reset
        /// fills it when the component is added or reset in the editor.
        /// </summary>
        public BaseScriptData DataRef;

        /// <summary>
        /// Excluded from serialization, so it stays null until runtime code assigns it; here it is
        /// only passed on to AddActiveEffect and RemoveActiveEffect.
        /// </summary>
        [System.NonSerialized]
        public ScriptedWorldObjectData ScriptOwnerRef;

        private void Reset()
        {
            DataRef = GetComponent<BaseScriptData>();
        }

        /// <summary>
        /// Each case casts eventArgs with as, so the arguments must be of the listed type; with any
        /// other type the cast yields null and reading CreatureRef throws. Event ids with no case,
        /// and OnUseAbility in this base, do nothing.
        /// </summary>
        public virtual void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            switch (eventId)
            {
                case GameServerObjectEventId.OnItemEquippedOnCharacter:
                    ItemEquipedUnequipedEventData argsOn = eventArgs as ItemEquipedUnequipedEventData;
                    Activate(argsOn.CreatureRef);
                    break;

                case GameServerObjectEventId.OnItemUnEquippedFromCharacter:
                    ItemEquipedUnequipedEventData argsOff = eventArgs as ItemEquipedUnequipedEventData;
                    Deactivate(argsOff.CreatureRef);
                    break;

                // Enable runs Activate before AddActiveEffect, and disable runs Deactivate before
                // RemoveActiveEffect, both passing ScriptOwnerRef as the owner.
                case GameServerObjectEventId.EnablePassive:
                    PassiveAbilityData argsEnableAbility = eventArgs as PassiveAbilityData;
                    Activate(argsEnableAbility.CreatureRef);
                    AddActiveEffect(argsEnableAbility.CreatureRef, ScriptOwnerRef);
                    break;
                case GameServerObjectEventId.DisablePassive:
                    PassiveAbilityData argsDisableAbility = eventArgs as PassiveAbilityData;
                    Deactivate(argsDisableAbility.CreatureRef);
                    RemoveActiveEffect(argsDisableAbility.CreatureRef, ScriptOwnerRef);
                    break;
                case GameServerObjectEventId.OnUseAbility:
                    break;
            }
        }
        protected virtual void Activate(Creature creatureRef) { }
        protected virtual void Deactivate(Creature creatureRef) { }

        // if there is check targets inside this function
        public virtual bool CanLeaveChannelingModeToAttack() {
            // return false if we need the ability to follow-up attack after casting ability
            return false;
        }

        /// <summary>
        /// Empty default; channeling subclasses override this and the two hooks below to react to
        /// stop requests and to movement starting and ending.
        /// </summary>
        public virtual void StopChannelingAsSoonAsYouCan()
        {
            
        }

        public virtual void OnMoveDuringChanneling()
        {

        }

        public virtual void OnStopMovingDuringChanneling()
        {

        }

        /// <summary>
        /// The caster's position only decides which side each enemy is pushed to; every enemy that
        /// passes the checks gets the same timing, speed, pushback and stun values.
        /// </summary>
        public void FlyFallGroupOfEnemies(Creature me,List<Creature> enemiesInRange, float timeToStayOnGround,float speed, float pushbackDistance, float timeToStunAfterGetUp)
        {
            // FLYFALLS
            for (int i = 0; i < enemiesInRange.Count; i++)
            {
                // Direction is reduced to a pure horizontal unit vector. An enemy at (3,5) with
                // the caster at (5,1) gives about (-0.45,0.89); y becomes 0 and x becomes -1,
                // giving (-1,0). An enemy directly above or below has x 0 and is pushed toward +1.
                Vector2 dirFlyfall = (enemiesInRange[i].Position - me.Position).normalized;
                dirFlyfall.y = 0;
                if (dirFlyfall.x < 0) { dirFlyfall.x = -1; }
                else { dirFlyfall.x = 1; }
                // Creatures that are dead, already in FlyFall or carrying CannotFlyfall are
                // skipped, so a second hit does not restart a fall in progress.
                if (enemiesInRange[i].State!= StateId.Dead 
                    && enemiesInRange[i].State != StateId.FlyFall 
                    && !enemiesInRange[i].IsInModifiedState(ModifiedStateId.CannotFlyfall))
                {
                    // Turns the enemy toward the caster before its fall starts.
                    enemiesInRange[i].FaceDirectionBasedOnPoint(me.Position);
                    enemiesInRange[i].FlyFall(me, timeToStayOnGround,dirFlyfall, speed , pushbackDistance, timeToStunAfterGetUp);
                }
              

            }
        }

        protected void PlayTriggerFx()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(DataRef.TriggerSfx);
        }

        protected void Teleport(Creature creatureRef, int newPosition)
        {

        }
        /// <summary>
        /// Invisible stays until the creature's next basic attack or ability use, whichever is
        /// raised first; BreakInvisibility then clears it.
        /// </summary>
        protected void MakeInvisible(Creature creature)
        {
            creature.AddModifiedState(ModifiedStateId.Invisible);
            // removed when attacking or using an ability
            creature.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, BreakInvisibility);
            creature.SubscribeEvent(GameServerObjectEventId.OnUseAbility, BreakInvisibility);
        }

        /// <summary>
        /// Expects the raiser to be a Creature. Both subscriptions are dropped together, so one
        /// attack or ability use ends the invisibility and later events no longer reach this
        /// handler.
        /// </summary>
        protected virtual void BreakInvisibility(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
        {
            (whoRaisedTheEvent as Creature).RemoveModifiedState(ModifiedStateId.Invisible);
            whoRaisedTheEvent.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, BreakInvisibility);
            whoRaisedTheEvent.UnsubscribeEvent(GameServerObjectEventId.OnUseAbility, BreakInvisibility);
        }

        /// <summary>
        /// Samples without replacement from a copy, so the caller's list is untouched and no
        /// position is picked twice. The result size is the smaller of maxCreatures and the list
        /// size: with 5 creatures and maxCreatures 3 it returns 3, with 2 creatures it returns 2,
        /// and maxCreatures 0 or less gives an empty list.
        /// </summary>
        protected List<Creature> SelectRandomCreatures(List<Creature> list, int maxCreatures)
        {
            List<Creature> tmpList = new List<Creature>(list);
            List<Creature> results = new List<Creature>();
            for ( int i = 0; i < maxCreatures; i++ )
            {
                if (tmpList.Count <= 0) { break; }
                // Each pick is removed from the copy, so the next index is drawn from the
                // remaining entries.
                int randomIndex = RandomNumber.Range(0, tmpList.Count);
                results.Add(tmpList[randomIndex]);
                tmpList.RemoveAt(randomIndex);
            }
            return results;
        }

        /// <summary>
        /// Scans every Creature the zone reports and keeps those that are non-null, active
        /// themselves, not Dead, and free of both MagicalImmunity and Invulnerable. There is no
        /// faction or distance test, so the result can include the caster and its allies.
        /// </summary>
        protected List<Creature> GetAllAliveCreaturesThatCanBeHarmedByMagic(Creature caster)
        {
            List<Creature> allCreatures = ZoneManager.Instance.GetAllObjectsOfType<Creature>();
            List<Creature> harmableCreatures = new List<Creature>();
            for (int i = 0; i < allCreatures.Count; i++)
            {
                Creature creature = allCreatures[i];
                if (creature != null)
                {
                    if (creature.gameObject.activeSelf)
                    {
                        if (creature.State != StateId.Dead)
                        {
                            if (!creature.IsInModifiedState(ModifiedStateId.MagicalImmunity))
                            {
                                if (!creature.IsInModifiedState(ModifiedStateId.Invulnerable))
                                {
                                    harmableCreatures.Add(creature);
                                }
                            }
                        }
                    }
                }
            }
            return harmableCreatures;
        }

        /// <summary>
        /// Same filters as above, plus distance to centerPosition at most maxRange (inclusive), and
        /// hostile to the caster's faction or marked enemy to all; never the caster itself.
        /// </summary>
        protected List<Creature> GetAllEnemiesThatCanBeHarmedByMagic(Creature caster, Vector2 centerPosition, float maxRange)
        {
            List<Creature> allCreatures = ZoneManager.Instance.GetAllObjectsOfType<Creature>();
            List<Creature> harmableEnemies = new List<Creature>();
            for (int i = 0; i < allCreatures.Count; i++)
            {
                Creature creature = allCreatures[i];
                if (creature != null && creature != caster)
                {
                    if (creature.gameObject.activeSelf)
                    {
                        if (creature.State != StateId.Dead)
                        {
                            if (!creature.IsInModifiedState(ModifiedStateId.MagicalImmunity))
                            {
                                if (!creature.IsInModifiedState(ModifiedStateId.Invulnerable))
                                {
                                    // Distance is measured from centerPosition rather than from
                                    // the caster, so the area can be centered anywhere.
                                    if (Vector2.Distance(creature.Position,centerPosition) <= maxRange)
                                    {
                                        // IsEnemyToAll is tested first, so such creatures skip the
                                        // faction lookup and count as enemies of any caster.
                                        if (creature.IsInModifiedState(ModifiedStateId.IsEnemyToAll) || SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(caster.CreatureDataRef.FactionReference, creature.CreatureDataRef.FactionReference))
                                        {
                                            harmableEnemies.Add(creature);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return harmableEnemies;
        }

        protected Creature GetNearestRandomAlly(Creature caster)
        {
            return null;
        }

  
        /// <summary>
        /// Spawns the DefaultTextEffect at the creature's transform position.
        /// </summary>
        public static void PlayTextInfoEvent(Creature creature,string text)
        {
            PlayTextEffect("DefaultTextEffect", creature.transform.position, text);
        }

        protected void AddActiveEffect(Creature creature,ScriptedWorldObjectData abilityRef)
        {
        }

        protected void RemoveActiveEffect(Creature creature, ScriptedWorldObjectData abilityRef)
        {
        }

        protected void PlayUseAbilityEffect(Creature creature)
        {
        }

        public static void PlayTextEffect(string effectName, Vector2 location, string textName)
        {
            VisualEffectsManagement.Instance.PlayTextEffect(effectName, location, textName);
        }

        /// <summary>
        /// Returns null when no effect manager exists. Otherwise it binds the effect's
        /// VisualEffectClientObject to the creature's game object and mirrors the effect on x when
        /// the creature faces anything other than Right.
        /// </summary>
        public static GameObject PlayVisualEffectBindAndFace(string effectName, Creature creature)
        {
            GameObject clientObject = PlayVisualEffect(effectName, creature);
            if (clientObject == null)
            {
                return null;
            }
            clientObject.GetComponent<VisualEffectClientObject>().BindTo = creature.gameObject;
            // Scale is set to exactly 1 or -1, so any scale the effect object already had is
            // replaced rather than flipped.
            if (creature.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                clientObject.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                clientObject.transform.localScale = new Vector3(-1, 1, 1);
            }
            return clientObject;
        }

        /// <summary>
        /// Sets the direction and the creature's spine mesh on the head-roll effect, then calls
        /// ManualAfterPlay last. It returns silently when no effect could be spawned.
        /// </summary>
        public static void PlayHeadRoll(Creature creature, CreatureForwardDirectionId direction)
        {
            GameObject clientObject = PlayVisualEffect("DecapitateHeadRoll", creature);
            if (clientObject == null)
            {
                return;
            }
            clientObject.GetComponent<HeadRollEffect>().ForwardDirection = direction;
            clientObject.GetComponent<HeadRollEffect>().HandleSpineMesh(creature.gameObject);
            clientObject.GetComponent<HeadRollEffect>().ManualAfterPlay();
        }

        /// <summary>
        /// Unlike PlayDropHelmet, this keeps the spawned effect on creature.ShieldWeaponDropFx.
        /// </summary>
        public static void PlayDropShieldAndWeapon(Creature creature, CreatureForwardDirectionId direction)
        {
            GameObject clientObject = PlayVisualEffect("BodyDismemberEffect", creature);
            if (clientObject == null)
            {
                return;
            }
            clientObject.GetComponent<BodyPartDismemberEffect>().ActivateShieldAndWeapon();
            clientObject.GetComponent<BodyPartDismemberEffect>().ForwardDirection = direction;
            clientObject.GetComponent<BodyPartDismemberEffect>().HandleSpineMesh(creature.gameObject);
            clientObject.GetComponent<BodyPartDismemberEffect>().ManualAfterPlay();
            creature.ShieldWeaponDropFx = clientObject;
        }

        /// <summary>
        /// Uses the same prefab as PlayDropShieldAndWeapon, switched to helmet-only, and does not
        /// store the result on the creature.
        /// </summary>
        public static void PlayDropHelmet(Creature creature, CreatureForwardDirectionId direction)
        {
            GameObject clientObject = PlayVisualEffect("BodyDismemberEffect", creature);
            if (clientObject == null)
            {
                return;
            }
            clientObject.GetComponent<BodyPartDismemberEffect>().ForwardDirection = direction;
            clientObject.GetComponent<BodyPartDismemberEffect>().ActivateHelmetOnly();
            clientObject.GetComponent<BodyPartDismemberEffect>().HandleSpineMesh(creature.gameObject);
            clientObject.GetComponent<BodyPartDismemberEffect>().ManualAfterPlay();
        }

        /// <summary>
        /// The path is the fixed effects folder plus effectName plus ".prefab", so "FearEffect"
        /// loads FearEffect.prefab from that folder. The effect spawns at the creature's position
        /// without being bound. It returns null when VisualEffectsManagement has no instance, which
        /// is why the wrappers above check for null.
        /// </summary>
        public static GameObject PlayVisualEffect(string effectName, Creature creature)
        {
            if (VisualEffectsManagement.Instance != null)
            {
                return VisualEffectsManagement.Instance.PlayEffect("Assets/MobileMmorpg/Resources/Prefabs/Effects/" + effectName + ".prefab", creature.transform.position);
            }else
            {
                return null;
            }
        }

        /// <summary>
        /// Spawns one effect per creature and discards the returned objects.
        /// </summary>
        protected void PlayVisualEffect(string effectName, List<Creature> creatures)
        {
            for (int i = 0; i < creatures.Count; i++)
            {
                PlayVisualEffect(effectName, creatures[i]);
            }
        }

        /// <summary>
        /// Argument order differs from Creature.Heal, which takes the amount first and the healer
        /// second.
        /// </summary>
        protected void Heal(Creature healer, Creature unitToHeal, float amount)
        {
            unitToHeal.Heal(amount,healer);
        }

        /// <summary>
        /// Forwards the amount first, then the attacker, then the damage type.
        /// </summary>
        protected void Damage(Creature attacker, Creature defender, float amount, DamageType damageType)
        {
            defender.ReceiveDamageSource(amount, attacker, damageType);
        }

    /// <summary>
    /// Axis-aligned overlap test on (minX,minY,maxX,maxY) boxes. The rejections use strict
    /// comparisons, so boxes that only touch count as intersecting: (0,0,2,2) and (2,1,3,3) share
    /// the edge x=2 and return true.
    /// </summary>
    private static bool DoBoxIntersect(Vector4 box1, Vector4 box2)
    {
        // each box defined by (x1,y1,x2,y2)

        if (box1.x > box2.z) { return false; }
        if (box1.y > box2.w) { return false; }
        if (box1.z < box2.x) { return false; }
        if (box1.w < box2.y) { return false; }

        return true;
    }

        /// <summary>
        /// Builds one box for the attacker and one for the defender and tests them with
        /// DoBoxIntersect. A defender is behind only when it is strictly past the attacker's x on
        /// the side opposite the attacker's facing; an equal x counts as in front. With
        /// mustBeInFrontOfAttacker set, a defender behind the attacker fails at once.
        /// </summary>
        public static bool IsCreatureInHitRange(Creature attacker,Creature defender, float attackerHorizontalRange,float attackerVerticalRange,bool mustBeInFrontOfAttacker =false)
        {
            bool defenderIsBackAttacker = false;

            if (attacker.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                if (defender.Position.x < attacker.Position.x) { defenderIsBackAttacker = true; }
            }else
            {
                if (defender.Position.x > attacker.Position.x) { defenderIsBackAttacker = true; }
            }



            if (mustBeInFrontOfAttacker)
            {
                if (defenderIsBackAttacker) { return false; }
            }


            // create bounding boxes for both
            float posXStart = attacker.Position.x;
            float posXEnd = attacker.Position.x;
            float attackerHorizontalPadding = 1.0f;

            // Behind the attacker, reach on each side shrinks to 0.35 of the attacker's hitbox
            // width, and the defender's width is scaled by the same 0.35. In front, reach is
            // attackerHorizontalRange on each side and the defender keeps its full width. Both
            // reaches are multiplied by the attacker's x scale.
            if (defenderIsBackAttacker)
            {
                attackerHorizontalPadding = 0.35f;
                posXEnd+= (attacker.CreatureDataRef.HitboxForHorizontalAndHeight.size.x * attackerHorizontalPadding) * attacker.transform.localScale.x;
                posXStart -= (attacker.CreatureDataRef.HitboxForHorizontalAndHeight.size.x * attackerHorizontalPadding)* attacker.transform.localScale.x;
            }
            else
            {
                // The front box spans both sides of the attacker. At x=0 with range 2 and x scale
                // 1 it covers -2 to 2, so a defender at x=3 with hitbox width 2 (spanning 2 to 4)
                // touches it and passes on this axis.
                posXEnd += attackerHorizontalRange* attacker.transform.localScale.x;
                posXStart -= attackerHorizontalRange* attacker.transform.localScale.x;
            }


            // Vertical reach is attackerVerticalRange above and below and is not scaled. The
            // defender's vertical extent comes from the HitboxForVertical height and its y scale,
            // while its horizontal extent comes from HitboxForHorizontalAndHeight.
            float attackerPosYStart = attacker.Position.y - attackerVerticalRange;
            float attackerPosYEnd = attacker.Position.y + attackerVerticalRange;

            float defenderPosXStart = (defender.Position.x - (defender.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2 * defender.transform.localScale.x* attackerHorizontalPadding));
            float defenderPosXEnd = (defender.Position.x + (defender.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2 * defender.transform.localScale.x* attackerHorizontalPadding));

            float defenderPosYStart = (defender.Position.y - (defender.CreatureDataRef.HitboxForVertical.size.y / 2 * defender.transform.localScale.y));
            float defenderPosYEnd = (defender.Position.y + (defender.CreatureDataRef.HitboxForVertical.size.y / 2 * defender.transform.localScale.y));

            // check if bounding boxes collide
            if (!DoBoxIntersect(new Vector4(posXStart, attackerPosYStart, posXEnd, attackerPosYEnd), new Vector4(defenderPosXStart, defenderPosYStart, defenderPosXEnd,defenderPosYEnd))) { return false; }
            return true;
        }

        /// <summary>
        /// Walks only the direct children of ZoneManager.CreaturesRoot, whereas the magic helpers
        /// use the zone's GetAllObjectsOfType list. A creature is kept when it is active in the
        /// hierarchy, not Dead, hostile by IsEnemyToAll or by faction, attackable according to
        /// CanAttack, and inside the hit box. By default only defenders in front of the attacker
        /// qualify.
        /// </summary>
        public static List<Creature> FindAllNonFriendsInForwardAttackRange(Creature attacker,float horizontalRange, float verticalRange,bool mustBeInFrontOfAttacker=true)
        {
            List<Creature> result = new List<Creature>();
            Transform creaturesRoot = ZoneManager.Instance.CreaturesRoot.transform;
            for (int i = 0; i < creaturesRoot.childCount; i++)
            {
                Creature creature = creaturesRoot.transform.GetChild(i).GetComponent<Creature>();
                if (creature != null)
                {
                    if (creature.gameObject.activeInHierarchy && creature.State != StateId.Dead)
                    {
                    if ( creature.IsInModifiedState(ModifiedStateId.IsEnemyToAll) || SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(attacker.CreatureDataRef.FactionReference, creature.CreatureDataRef.FactionReference))
                            {
                                if (attacker.CanAttack(creature))
                                {
                                    if (IsCreatureInHitRange(attacker, creature, horizontalRange, verticalRange, mustBeInFrontOfAttacker))
                                    {
                                        result.Add(creature);
                                    }
                                }
                            }
                    }
                }
            }
            return result;
        }

    /// <summary>
    /// Nearest hostile creature by straight-line distance, never the attacker itself; on a tie
    /// the first one found is kept, and null is returned when none qualifies. CanAttack is not
    /// checked here.
    /// </summary>
    public static Creature FindClosestEnemyToAttack(Creature attacker)
    {
        // Walks the same children as FindAllNonFriendsInForwardAttackRange; the starting
        // float.MaxValue distance is replaced by the first qualifying creature.
        Transform creaturesRoot = ZoneManager.Instance.CreaturesRoot.transform;
        Creature selectedCreature = null;
        float distanceFromTargetToAttacker=float.MaxValue;
        for (int i = 0; i < creaturesRoot.childCount; i++)
        {
            Creature creature = creaturesRoot.transform.GetChild(i).GetComponent<Creature>();
            if (creature != null && creature != attacker)
            {
                if (creature.gameObject.activeInHierarchy && creature.State != StateId.Dead)
                {
                        if (creature.IsInModifiedState(ModifiedStateId.IsEnemyToAll) || SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(attacker.CreatureDataRef.FactionReference, creature.CreatureDataRef.FactionReference))
                        {
                            float distance=Vector2.Distance(attacker.Position,creature.Position);
                            if(selectedCreature == null)
                        {
                            distanceFromTargetToAttacker = distance;
                            selectedCreature = creature;
                        }else if(distance < distanceFromTargetToAttacker)
                        {
                            distanceFromTargetToAttacker = distance;
                            selectedCreature=creature;
                        }
                    }
                }
            }
        }
        return selectedCreature;
    }
    }
}
