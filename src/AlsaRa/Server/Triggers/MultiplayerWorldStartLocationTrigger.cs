/*
 * Spawns the hero gladiator for one player slot and plays its walk into the arena before battle
 * starts. Awake puts the game server into EnteringArena and centers the camera. On
 * OnAfterInitialize the BeginIntro coroutine builds the hero from a fixed prefab and binds it to
 * the player at PlayerIndex and to the input manager. It equips the weapon, shield and armor set
 * in the inspector, then runs the hero to MoveToLocation while the camera follows. Afterwards it
 * restores the hero's speed, switches the server to Playing and raises ArenaBattleStart on active
 * triggers under the triggers root and the traps root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;


namespace AlsaRa.Server.Triggers
{
    public class MultiplayerWorldStartLocationTrigger : BaseTrigger
    {
        /// <summary>
        /// Index into GameServer.Instance.Players that selects which player receives the spawned
        /// hero.
        /// </summary>
        public int PlayerIndex;
        /// <summary>
        /// Destination the hero runs to during the intro. Its distance from this trigger's position
        /// is the full length used to judge walk progress.
        /// </summary>
        public DummyLocationTrigger MoveToLocation;

        /// <summary>
        /// Set at runtime by BeginIntro and kept out of serialization, so it is null until the
        /// intro has spawned the hero.
        /// </summary>
        [System.NonSerialized]
        public Avatar SpawnedGladiator;
        public Texture2D BaseHeroGladiatorAtlas;

        /// <summary>
        /// Weapon and shield data whose UniqueAssetId values are looked up in the prefab database
        /// when equipping. An id with no prefab found is skipped.
        /// </summary>
        public EquipmentItemData WeaponUsing;
        public EquipmentItemData ShieldUsing;

        /// <summary>
        /// Armor skin whose asset id selects the prefab passed to AdjustAttributesFromData.
        /// </summary>
        public HeroGladiatorWeaponArmorSkin ArmorUsing;


        protected override void Awake()
        {
            base.Awake();
            GameServer.Instance.State = GameServer.StateId.EnteringArena;


            // Centers the camera on this trigger as soon as it wakes. OnAfterInitialize resets it
            // to the same point again just before the intro starts.
            CameraTarget.Instance.ResetTargetPositionTo(base.transform.position);
        }
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            switch (eventId)
            {

                case GameServerObjectEventId.OnAfterInitialize:

                    CameraTarget.Instance.ResetTargetPositionTo(transform.position);
                    StartCoroutine(BeginIntro());
                    break;

            }
        }

        IEnumerator BeginIntro()
        {

            // Waits 0.1 seconds of scaled game time before spawning anything.
            yield return new WaitForSeconds(0.1f);

            WorldObjectData heroPrefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131718268015648527).LoadComponentFromGameObject<WorldObjectData>();

            GameObject heroInstance = ZoneManager.Instance.CreateFromPrefab(heroPrefab.gameObject);


            // Links the avatar and the player record in both directions. A PlayerRef check, as in
            // the defeat trigger, can then tell the player's hero from other creatures.
            GameServer.Instance.Players[PlayerIndex].MyAvatar = heroInstance.GetComponent<Avatar>();
            GameServer.Instance.Players[PlayerIndex].MyAvatar.PlayerRef = GameServer.Instance.Players[PlayerIndex];

            Avatar GladiatorAvatar = GameServer.Instance.Players[PlayerIndex].MyAvatar;
            SpawnedGladiator = GladiatorAvatar;


            //Save this Gladiator to Player.
            InputManager.Instance.MyActiveCharacter = heroInstance;
            InputManager.Instance.PlayerRef = GameServer.Instance.Players[PlayerIndex];

           

            

            // Weapon first, shield second. The same order is kept in startingEquipableTypes and in
            // the avatar's equipment class list.
            List<EquipmentItemData> startingWeaponTypes = new List<EquipmentItemData>();
            startingWeaponTypes.Add(WeaponUsing);
            startingWeaponTypes.Add(ShieldUsing);

            List<EquipableItem> startingEquipableTypes = new List<EquipableItem>();

            for (int i = 0; i < startingWeaponTypes.Count; i++)
            {
                PrefabDatabase.WorldPrefabData prefabFromDB = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(startingWeaponTypes[i].UniqueAssetId);


                if (prefabFromDB != null)
                {
                    startingEquipableTypes.Add(prefabFromDB.LoadComponentFromGameObject<EquipableItem>());

                    // Records the item's equipment class on the avatar's attributes, next to the
                    // item added to the equipable list.
                    GladiatorAvatar.Attributes.EquipmentClasses.Add(prefabFromDB.LoadComponentFromGameObject<EquipmentItemData>().Class);
                }
            }



            {
                // Applies the profile's last gladiator texture, then rebuilds attributes from
                // fresh CreatureAttributes, the armor skin, no class data (null) and the equipped
                // items.
                PrefabDatabase.WorldPrefabData prefabFromDB = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(ArmorUsing.UniqueAssetId);

                heroInstance.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(PlayerProfile.Instance.LastKnownGladiatorDynamicTexture);


                GladiatorAvatar.AdjustAttributesFromData(new CreatureAttributes(), prefabFromDB.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>(), null, startingEquipableTypes);
            }

            // Hides the health bar and turns the hero to face right for the entrance.
            SpawnedGladiator.GetComponent<CreatureClientObject>().HealthBarInstance.Hide();
            SpawnedGladiator.GetComponent<Creature>().ForwardDirection = CreatureForwardDirectionId.Right;
            SpawnedGladiator.GetComponent<CreatureClientObject>().FaceDirection(CreatureForwardDirectionId.Right);




            // Picks a random hair style and a random facial hair from the low enum values.
            GladiatorAvatar.HairType = (AvatarHairId)RandomNumber.Range(0, 5);
            GladiatorAvatar.FacialHairType = (AvatarFaciaHairId)RandomNumber.Range(0, 2);



            // The hero starts on this trigger's position, which is also the origin for the walk
            // distance below.
            GladiatorAvatar.transform.position = transform.position;



            AudioManager.Instance.PlaySfx(ArenaSoundLibrary.Instance.VictoryArena);
            yield return new WaitForSeconds(1);




            // Full length of the walk. For example, a target 6 units away gives distance 6, and
            // when the hero is 3 units from the start the fraction is 0.5.
            float distance = Vector2.Distance(MoveToLocation.transform.position, transform.position);


            // Run speed is forced to 4 for the entrance, and the previous value is restored once
            // the loop ends.
            float savedMove = SpawnedGladiator.Attributes.MovementSpeed;

            SpawnedGladiator.Attributes.MovementSpeed = 4;

            SpawnedGladiator.AddModifiedState(Creature.ModifiedStateId.IsRunning);
            SpawnedGladiator.Move(MoveToLocation.transform.position);

            AudioManager.Instance.PlaySfx(ArenaAudioManager.Instance.BattleBegin);

            // Each frame the camera follows the hero. The loop ends when the straight-line
            // distance from the start reaches the full distance or the creature reports Stopped,
            // whichever comes first.
            while (true)
            {
                float distanceWalked = Vector2.Distance(transform.position, SpawnedGladiator.transform.position);

                float fraction = distanceWalked / distance;


                if (fraction >= 1)
                    fraction = 1;


                InputManager.Instance.SetCameraTargetTo(SpawnedGladiator.transform.position, false);



                if (fraction >= 1 || SpawnedGladiator.State == Creature.StateId.Stopped)
                {
                    break;
                }
                yield return null;
            }

            SpawnedGladiator.Attributes.MovementSpeed = savedMove;
            SpawnedGladiator.RemoveModifiedState(Creature.ModifiedStateId.IsRunning);



            // The server leaves EnteringArena only after the walk. Time scale returns to normal
            // and the battle UI starts.
            GameServer.Instance.State = GameServer.StateId.Playing;
            Time.timeScale = 1;
            UIGame.Instance.BeginArenaBattle();
            yield return new WaitForSeconds(0.8f);


            // After a 0.8 second pause, every active trigger in both hierarchies is told that the
            // battle has begun. The traps root is optional.
            RecursiveRaiseEvent(ZoneManager.Instance.TriggersRoot.transform);

            if (ZoneManager.Instance.Traps != null)
                RecursiveRaiseEvent(ZoneManager.Instance.Traps.transform);

        }

        /// <summary>
        /// Walks the transform tree so that all direct children of a level get the event before any
        /// grandchild does. The root itself never gets the event. Triggers that are not active in
        /// the hierarchy are skipped, but the recursion still descends through them.
        /// </summary>
        void RecursiveRaiseEvent(Transform root)
        {


            for (int i = 0; i < root.childCount; i++)
            {
                var trigger = root.GetChild(i).GetComponent<BaseTrigger>();

                if (trigger != null)
                {
                    if (trigger.gameObject.activeInHierarchy == true)
                        trigger.RaiseEvent(GameServerObjectEventId.ArenaBattleStart, null);
                }
            }


            for (int i = 0; i < root.childCount; i++)
            {
                RecursiveRaiseEvent(root.GetChild(i));
            }


        }


        /// <summary>
        /// Prefix match on the asset names of memorized abilities, ignoring slots with no data. For
        /// example, "Shield" matches an ability named "ShieldBash".
        /// </summary>
        bool HasAbility(string abilityName)
        {
            for (int i = 0; i < SpawnedGladiator.MemorizedAbilities.Count; i++)
            {
                if (SpawnedGladiator.MemorizedAbilities[i].DataRef != null && SpawnedGladiator.MemorizedAbilities[i].DataRef.name.StartsWith(abilityName))
                    return true;
            }

            return false;
        }
    }
}
