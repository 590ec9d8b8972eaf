/*
 * Builds the player's hero gladiator from campaign or tournament data, then plays the arena
 * entrance and starts the wave battle. Awake sets the server to EnteringArena. On
 * OnAfterInitialize the camera moves to this trigger and BeginIntro runs, which builds the hero
 * and walks it to MoveToLocation. It then switches to Playing, starts the wave countdown and
 * raises ArenaBattleStart on active triggers. CreateGladiatorFromData tears down any previous hero
 * but keeps its pets, then rebuilds equipment, abilities, race and difficulty bonuses and pets on
 * a fresh instance. The static SpawnPet creates one pet bound to a master from a named template.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
    public class WorldStartLocationTrigger : BaseTrigger
    {
      
        /// <summary>
        /// Index into GameServer.Instance.Players for the player whose hero is replaced and
        /// rebuilt.
        /// </summary>
        public int PlayerIndex;

        /// <summary>
        /// Destination of the entrance run. Its distance from this trigger is the full walk length
        /// in BeginIntro.
        /// </summary>
        public DummyLocationTrigger MoveToLocation;

        /// <summary>
        /// Assigned by CreateGladiatorFromData and kept out of serialization. It is cleared at the
        /// start of each rebuild and set to the new avatar.
        /// </summary>
        [System.NonSerialized]
        public Avatar SpawnedGladiator;

        /// <summary>
        /// Wave manager whose countdown to the next wave starts once the entrance walk ends.
        /// </summary>
        public GladiatorWaveManagerTrigger WaveManagerRef;

        public Texture2D BaseHeroGladiatorAtlas;

        protected override void Awake()
        {
            base.Awake();
            // The server stays in EnteringArena from wake-up until BeginIntro switches it to
            // Playing after the walk.
            GameServer.Instance.State = GameServer.StateId.EnteringArena;
            
        }
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            switch(eventId)
            {
                    case GameServerObjectEventId.OnAfterInitialize:

                        // Points the camera at the start position, passing true where the
                        // per-frame follow in BeginIntro passes false, and reapplies the camera
                        // manager's values before the intro starts.
                        InputManager.Instance.SetCameraTargetTo(transform.position, true);
                        WorldCameraManager.Instance.ApplyAllValues();
                        StartCoroutine(BeginIntro());
                    break;
            }
        }

        /// <summary>
        /// Replaces any existing hero for PlayerIndex with a new one and returns the new
        /// GameObject. Data comes from the active campaign when there is one, otherwise from the
        /// tournament manager's entry for the primary hero class. Pets of the old active character
        /// are captured before it is destroyed and then reattached to the new hero.
        /// </summary>
        public GameObject CreateGladiatorFromData()
        {
            // Looked up in every case. Without a campaign, class data, skills and pets are read
            // from it. With a campaign, it is only used for registration and skin refresh if it
            // exists.
            TournamentManagerTrigger tournamentMan = ZoneManager.Instance.GetTrigger<TournamentManagerTrigger>();
            // Pets are read from the current active character before that character is destroyed
            // below, so they outlive the rebuild.
            List<GameObject> pets =null;
            if (InputManager.Instance.MyActiveCharacter != null)
            {
                pets = InputManager.Instance.MyActiveCharacter.GetComponent<Creature>().MyPets;
            }

            // Unlinks the old avatar from the player record in both directions before the
            // replacement is created.
            if (GameServer.Instance.Players[PlayerIndex].MyAvatar != null)
            {
                GameServer.Instance.Players[PlayerIndex].MyAvatar.PlayerRef = null;
                GameServer.Instance.Players[PlayerIndex].MyAvatar = null;
            }

            if (InputManager.Instance.MyActiveCharacter != null)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old object still
                // exists while the new one is built in this call.
                Destroy(InputManager.Instance.MyActiveCharacter.gameObject);
                InputManager.Instance.MyActiveCharacter = null;
            }

            SpawnedGladiator = null;

            // Without a campaign, every class lookup below uses this primary hero class as the
            // index into GladiatorClasses.
            TournamentManagerTrigger.GladiatorClassID classId = TournamentManagerTrigger.PrimaryHeroClassId;


            GladiatorDataStruct heroClassInfo = null;
            List<AssetId> skillList = null;
            List<int> skillLevelList = null;

            // Pet names and food-bonus lists are read by the same index when pets are reattached
            // and spawned below.
            List<string> PetList = new List<string>();
            List<List<PetFoodBonusId>> petFoodBonusList = new List<List<PetFoodBonusId>>();


            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                // Campaign path: the learned skills, each skill's level looked up in the same
                // order, the campaign's gladiator data, and at most one pet. The pet bonus list is
                // added whether or not a pet is named.
                skillList = PlayerProfile.Instance.ActiveCampaign.GetAllSkillsLearned();
                heroClassInfo = PlayerProfile.Instance.ActiveCampaign.MyGladiator;
                skillLevelList = new List<int>();
                for(int i=0;i<skillList.Count;i++)
                {
                    skillLevelList.Add(PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(skillList[i]));
                }

                if (string.IsNullOrEmpty(PlayerProfile.Instance.ActiveCampaign.Pet) == false)
                {
                    PetList.Add(PlayerProfile.Instance.ActiveCampaign.Pet);
                }
                petFoodBonusList.Add(PlayerProfile.Instance.ActiveCampaign.PetBonuses);
            }
            else
            {
                // Tournament path: skills and their levels come straight from the class entry, and
                // up to two pets are read from it.
                skillList = tournamentMan.GladiatorClasses[(int)classId].AvailableSkills;

                heroClassInfo = tournamentMan.GetGladiatorClass(classId);
                skillLevelList = tournamentMan.GladiatorClasses[(int)classId].SkillLevel;

                if (string.IsNullOrEmpty(tournamentMan.GladiatorClasses[(int)classId].Pet1) == false)
                {
                    PetList.Add(tournamentMan.GladiatorClasses[(int)classId].Pet1);

                    List<PetFoodBonusId> petFoodBonus = new List<PetFoodBonusId>();
                    // Pet level maps to cumulative food bonuses. Level 1 or lower gives none,
                    // level 2 gives AttacksTwice, level 3 adds DoubleDamage, and level 4 or higher
                    // adds AttackStunsFor1Second.
                    if (tournamentMan.GladiatorClasses[(int)classId].Pet1Level > 1)
                        petFoodBonus.Add(PetFoodBonusId.AttacksTwice);
                    if (tournamentMan.GladiatorClasses[(int)classId].Pet1Level > 2)
                        petFoodBonus.Add(PetFoodBonusId.DoubleDamage);
                    if (tournamentMan.GladiatorClasses[(int)classId].Pet1Level > 3)
                        petFoodBonus.Add(PetFoodBonusId.AttackStunsFor1Second);

                    petFoodBonusList.Add(petFoodBonus);
                }

                if (string.IsNullOrEmpty(tournamentMan.GladiatorClasses[(int)classId].Pet2) == false)
                {
                    // Second pet, using the same level-to-bonus mapping as the first.
                    PetList.Add(tournamentMan.GladiatorClasses[(int)classId].Pet2);

                    List<PetFoodBonusId> petFoodBonus = new List<PetFoodBonusId>();
                    if (tournamentMan.GladiatorClasses[(int)classId].Pet2Level > 1)
                        petFoodBonus.Add(PetFoodBonusId.AttacksTwice);
                    if (tournamentMan.GladiatorClasses[(int)classId].Pet2Level > 2)
                        petFoodBonus.Add(PetFoodBonusId.DoubleDamage);
                    if (tournamentMan.GladiatorClasses[(int)classId].Pet2Level > 3)
                        petFoodBonus.Add(PetFoodBonusId.AttackStunsFor1Second);

                    petFoodBonusList.Add(petFoodBonus);

                }
            }
           

            // The body comes from a fixed prefab id. All class-specific equipment, abilities and
            // look are applied to it afterwards.
            WorldObjectData heroPrefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131718268015648527).LoadComponentFromGameObject<WorldObjectData>();

            GameObject heroInstance = ZoneManager.Instance.CreateFromPrefab(heroPrefab.gameObject);


            // Two-way link between the player record and the new avatar. A PlayerRef check, as in
            // the defeat trigger, relies on it to recognize the player's hero.
            GameServer.Instance.Players[PlayerIndex].MyAvatar = heroInstance.GetComponent<Avatar>();
            GameServer.Instance.Players[PlayerIndex].MyAvatar.PlayerRef = GameServer.Instance.Players[PlayerIndex];

            Avatar GladiatorAvatar = GameServer.Instance.Players[PlayerIndex].MyAvatar;
            SpawnedGladiator = GladiatorAvatar;


            //Save this Gladiator to Player.
            InputManager.Instance.MyActiveCharacter = heroInstance;
            InputManager.Instance.PlayerRef = GameServer.Instance.Players[PlayerIndex];


            



            // Stores the class data on the avatar. When a tournament manager exists, the instance
            // is also registered under the class index.
            GladiatorAvatar.MyActiveGladiatorData = heroClassInfo;
            if (tournamentMan != null)
            tournamentMan.Gladiators[(int)classId] = heroInstance;




            // Weapon, then shield, asset ids from the class data. Each item found in the database
            // adds its EquipableItem and records its equipment class for the ability requirement
            // check below.
            List<AssetId> startingWeaponTypes = new List<AssetId>();
            startingWeaponTypes.Add(heroClassInfo.WeapongUsing);
            startingWeaponTypes.Add(heroClassInfo.ShieldNetUsing);

            List<EquipableItem> startingEquipableTypes = new List<EquipableItem>();

            for (int i = 0; i < startingWeaponTypes.Count; i++)
            {
                PrefabDatabase.WorldPrefabData prefabFromDB =   GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(startingWeaponTypes[i]);

                
                if (prefabFromDB != null)
                {
                    startingEquipableTypes.Add(prefabFromDB.LoadComponentFromGameObject<EquipableItem>());

                    GladiatorAvatar.Attributes.EquipmentClasses.Add(prefabFromDB.LoadComponentFromGameObject<EquipmentItemData>().Class);
                }
            }


            // The armor prefab supplies the skin component that AdjustAttributesFromData needs.
            PrefabDatabase.WorldPrefabData armorData = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(heroClassInfo.ArmorWearing);

            heroInstance.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(PlayerProfile.Instance.LastKnownGladiatorDynamicTexture);



            // Attributes are rebuilt from fresh CreatureAttributes, the armor skin, the class data
            // and the equipped items. The race and difficulty adjustments further down modify the
            // result of this call.
            GladiatorAvatar.AdjustAttributesFromData(new CreatureAttributes(), armorData.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>(), heroClassInfo, startingEquipableTypes);


            if (tournamentMan != null)
            {
                // Runs after the new instance has been stored in the tournament manager's
                // Gladiators array.
                tournamentMan.RefreshGladiatorSkins();
            }
            
            SpawnedGladiator.GetComponent<CreatureClientObject>().HealthBarInstance.Hide();
            SpawnedGladiator.GetComponent<Creature>().ForwardDirection = CreatureForwardDirectionId.Right;
            SpawnedGladiator.GetComponent<CreatureClientObject>().FaceDirection(CreatureForwardDirectionId.Right);



            
            //Load all skills


            List<PrefabDatabase.WorldPrefabData> attackSkillPrefabs = new List<PrefabDatabase.WorldPrefabData>();

            List<PrefabDatabase.WorldPrefabData> passiveSkillPrefabs = new List<PrefabDatabase.WorldPrefabData>();

            List<int> attackSkillPrefabLevels = new List<int>();

            List<int> passiveSkillPrefabLevels = new List<int>();

            // When a general store item is set, it is created before any skill so it fills the
            // first free slot, which the next lines address as index 0. Its charges are then
            // overwritten with the count saved in the class data.
            if (heroClassInfo.GeneralStoreItem != AssetId.Nill)
            {
                var genStoreItemPrefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(heroClassInfo.GeneralStoreItem);

                GladiatorAvatar.CreateAbilityOnFirstAvailableMemorySlot(genStoreItemPrefab.LoadComponentFromGameObject<AbilityData>(), 0);
                // The item keeps the charges the gladiator has left.
                GladiatorAvatar.MemorizedAbilities[0].Charges = heroClassInfo.GeneralStoreItemCharges;
            }


                // Sorts skills into active and passive lists, keeping each level at the same index
                // as its prefab. A skill whose RequiresEquipment class is not among the equipped
                // classes is dropped. For example, a skill needing a shield class is skipped when
                // only a weapon was found.
                for (int i = 0; i < skillList.Count; i++)
            {
                PrefabDatabase.WorldPrefabData prefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(skillList[i]);



                EquipmentClass requirement = prefab.LoadComponentFromGameObject<AbilityData>().RequiresEquipment;

                if (requirement != EquipmentClass.None)
                {
                    bool isRequirementMet = false;
                    for (int j = 0;j < GladiatorAvatar.Attributes.EquipmentClasses.Count;j++)
                    {
                        if (GladiatorAvatar.Attributes.EquipmentClasses[j] == requirement)
                        {
                            isRequirementMet = true;
                            break;
                        }

                    }

                    if (isRequirementMet == false)
                        continue;

                }

                // Passive cast methods go to the passive list. Every other cast method counts as
                // an attack skill.
                if (prefab.LoadComponentFromGameObject<AbilityData>().CastMethod == SuperAbilityCastMethodId.Passive)
                {
                    passiveSkillPrefabs.Add(prefab);
                    passiveSkillPrefabLevels.Add(skillLevelList[i]);

                }
                else
                {
                    attackSkillPrefabs.Add(prefab);
                    attackSkillPrefabLevels.Add(skillLevelList[i]);
                }
            }
            


                

            // Attack skills are memorized before passive ones in both branches, so they take the
            // earlier free slots.
            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                for (int i = 0; i < attackSkillPrefabs.Count; i++)
                {
                    PrefabDatabase.WorldPrefabData prefab = attackSkillPrefabs[i];
                    // Campaign path: re-reads the level from the campaign, clamps it to
                    // 0..MaxLevelToUpgrade, and passes the level minus one. For example, a stored
                    // level 3 with a maximum of 5 is passed as 2.
                    int levelInt = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(prefab.UniqueAssetId);
                    levelInt = Mathf.Clamp(levelInt, 0, prefab.LoadComponentFromGameObject<AbilityData>().MaxLevelToUpgrade);
                    GladiatorAvatar.CreateAbilityOnFirstAvailableMemorySlot(prefab.LoadComponentFromGameObject<AbilityData>(), levelInt-1);

                }

                for (int i = 0; i < passiveSkillPrefabs.Count; i++)
                {
                    PrefabDatabase.WorldPrefabData prefab = passiveSkillPrefabs[i];
                    int levelInt = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(prefab.UniqueAssetId);
                    levelInt = Mathf.Clamp(levelInt, 0, prefab.LoadComponentFromGameObject<AbilityData>().MaxLevelToUpgrade);
                    GladiatorAvatar.CreateAbilityOnFirstAvailableMemorySlot(prefab.LoadComponentFromGameObject<AbilityData>(), levelInt - 1);

                }
            }
            else
            {
                // Tournament path: passes the class entry's skill level as stored, with no clamp
                // or offset.
                for (int i = 0; i < attackSkillPrefabs.Count; i++)
                {
                    PrefabDatabase.WorldPrefabData prefab = attackSkillPrefabs[i];
                    int level = attackSkillPrefabLevels[i];
                    GladiatorAvatar.CreateAbilityOnFirstAvailableMemorySlot(prefab.LoadComponentFromGameObject<AbilityData>(), level);

                }

                for (int i = 0; i < passiveSkillPrefabs.Count; i++)
                {
                    PrefabDatabase.WorldPrefabData prefab = passiveSkillPrefabs[i];
                    int level = passiveSkillPrefabLevels[i];
                    GladiatorAvatar.CreateAbilityOnFirstAvailableMemorySlot(prefab.LoadComponentFromGameObject<AbilityData>(), level);

                }
            }



            // When set, the ultimate goes into the avatar's dedicated UltimateAbility slot rather
            // than a free memory slot.
            if (heroClassInfo.UltimateAbility != AssetId.Nill)
            {
                var ultPrefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(heroClassInfo.UltimateAbility);

                GladiatorAvatar.CreateAbilityOnSpecificSlot(ultPrefab.LoadComponentFromGameObject<AbilityData>(), 1, GladiatorAvatar.UltimateAbility, 0);
            }
                



            // Picks a random hair style and a random facial hair from the low enum values.
            GladiatorAvatar.HairType = (AvatarHairId)RandomNumber.Range(0, 5);
            GladiatorAvatar.FacialHairType = (AvatarFaciaHairId)RandomNumber.Range(0, 2);



            // The hero starts on this trigger's position, the origin BeginIntro measures the walk
            // from.
            GladiatorAvatar.transform.position = transform.position;



            // Greek race adds 8 to the total bonus damage percent. African race adds
            // Helper.Percent(Health, 5) to health and then sets MaxHealth to the new health.
            if (heroClassInfo.Race == GladiatorRaceId.Greek)
            {
                GladiatorAvatar.Attributes.TotalBonusPercentDamage += 8;
            }
            else if (heroClassInfo.Race == GladiatorRaceId.African)
            {
                GladiatorAvatar.Attributes.Health = GladiatorAvatar.Attributes.Health + Helper.Percent(GladiatorAvatar.Attributes.Health, 5);
                GladiatorAvatar.Attributes.MaxHealth = GladiatorAvatar.Attributes.Health;
            }


        
            // Easy campaign difficulty doubles health after any racial bonus, so an African hero
            // gets both. It then resets MaxHealth to match and adds 50 to the bonus damage
            // percent.
            if (PlayerProfile.Instance.ActiveCampaign != null && PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Easy)
            {
                GladiatorAvatar.Attributes.Health *= 2;
                GladiatorAvatar.Attributes.MaxHealth = GladiatorAvatar.Attributes.Health;
                GladiatorAvatar.Attributes.TotalBonusPercentDamage += 50;
            }


            // Names of pets carried over from the old hero. Entries of PetList already in this
            // list are not spawned a second time.
            List<string> spawnedPets = new List<string>();
            //Spawn pets if any
            if(pets!=null)
            {
                // Carried-over pets move to the new hero, taking the food bonuses at the same
                // index in petFoodBonusList and the new gladiator as master.
                SpawnedGladiator.MyPets = pets;

                for (int y = 0; y < pets.Count; y++)
                {
                    pets[y].GetComponent<PetAI>().SetFoodBonuses(petFoodBonusList[y]);
                    pets[y].GetComponent<PetAI>().ChangeMaster(SpawnedGladiator.gameObject);
                    spawnedPets.Add(pets[y].GetComponent<PetAI>().TemplateData.name);
                }

            }


            // Any listed pet that was not carried over is spawned at the hero's position. With a
            // campaign it is active immediately; without one it is created inactive.
            for (int i = 0; i < PetList.Count; i++)
            {
                if (spawnedPets.Contains(PetList[i]) == false)
                {
                    SpawnPet(PetList[i], SpawnedGladiator,  SpawnedGladiator.transform.position, petFoodBonusList[i], PlayerProfile.Instance.ActiveCampaign!=null);
                }
            }
            


            return heroInstance;
        }


        /// <summary>
        /// Entrance sequence. After 0.1 s it builds the hero, plays the arena sound and waits 1 s.
        /// It then runs the hero to MoveToLocation with the camera following, and finally starts
        /// the battle, the wave countdown and the tutorials.
        /// </summary>
        IEnumerator BeginIntro()
        {

            yield return new WaitForSeconds(0.1f);


            CreateGladiatorFromData();





            AudioManager.Instance.PlaySfx(ArenaSoundLibrary.Instance.VictoryArena);
            yield return new WaitForSeconds(1);


            

            // Full length of the walk. For example, a target 6 units away gives distance 6, and
            // when the hero is 3 units from the start the fraction is 0.5.
            float distance = Vector2.Distance(MoveToLocation.transform.position, transform.position);


            // Run speed is forced to 4 for the entrance, and the saved value is restored once the
            // loop ends.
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



            // Only after the walk does the server switch to Playing. Time scale returns to normal,
            // the battle UI starts, and the wave manager begins counting down to the first wave.
            GameServer.Instance.State = GameServer.StateId.Playing;
            Time.timeScale = 1;
            UIGame.Instance.BeginArenaBattle();
            WaveManagerRef.BeginCountdownToNextWave();
            yield return new WaitForSeconds(0.8f);

            // The movement tutorial is requested on every entrance. The crowd-favor tutorial is
            // requested only when the active match is GreekMatch2.
            TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.Movement, true);


            if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch2)
            {
                TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.WinFavorOfCrownd, true);

            }

            // Tells every active trigger under the triggers root, and under the traps root when it
            // exists, that the battle has begun.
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
            for(int i=0;i<SpawnedGladiator.MemorizedAbilities.Count;i++)
            {
                if (SpawnedGladiator.MemorizedAbilities[i].DataRef != null && SpawnedGladiator.MemorizedAbilities[i].DataRef.name.StartsWith(abilityName))
                    return true;
            }

            return false;
        }
        




        /// <summary>
        /// Creates one pet from the template loaded at Resources path Gladiators/Animals/ plus
        /// petId, using a fixed animal prefab for the body. The pet is attached to petMaster,
        /// placed at position and given the food bonuses. A null or empty petId does nothing.
        /// </summary>
        public static void SpawnPet(string petId, Creature petMaster, Vector2 position, List<PetFoodBonusId> foodBonus, bool isEnabled=true)
        {
            if (string.IsNullOrEmpty(petId) == false)
            {
                GladiatorTemplateData template = Resources.Load<GladiatorTemplateData>("Gladiators/Animals/" + petId);

                WorldObjectData animalPrefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131854805072532491).LoadComponentFromGameObject<WorldObjectData>();

                GameObject animalInstance = ZoneManager.Instance.CreateFromPrefab(animalPrefab.gameObject);


                animalInstance.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(template.GeneratedTexture);

                // Stats and attack animations come from the template rather than the prefab.
                animalInstance.GetComponent<Creature>().Attributes.CopyFrom(template.StartingAttributes);
                animalInstance.GetComponent<Creature>().Attributes.WeaponAttackAnimations = template.AttackAnimations;

                PetAI petAI = animalInstance.AddComponent<PetAI>();

                petAI.SetFoodBonuses(foodBonus);
                // The pet joins the master's pet list before ChangeMaster and InitializePet run
                // further down.
                petMaster.MyPets.Add(animalInstance);

                petAI.TemplateData = template;
                petAI.GetComponent<Creature>().Stop(false);

                AIBaseGladiator AI = animalInstance.AddComponent<AIBaseGladiator>();
                AI.BehaviourSettings = template.AIBehaviour;

                // These four states keep the pet hidden and out of reach of damage and stuns.
                petAI.GetComponent<Creature>().AddModifiedState(Creature.ModifiedStateId.Invisible);
                petAI.GetComponent<Creature>().AddModifiedState(Creature.ModifiedStateId.Invulnerable);
                petAI.GetComponent<Creature>().AddModifiedState(Creature.ModifiedStateId.CannotBeHurt);
                petAI.GetComponent<Creature>().AddModifiedState(Creature.ModifiedStateId.CannotBeStuned);


                animalInstance.GetComponent<Creature>().Position = position;

                petAI.MyStrategy = template.PetStrategy;




                // The master is set and the pet initialized after its position, strategy and AI
                // settings are in place. Facing is set after initialization.
                petAI.ChangeMaster(petMaster.gameObject);
                petAI.InitializePet();



                petAI.GetComponent<Creature>().FaceDirection(CreatureForwardDirectionId.Right);

                // The object stays active only when isEnabled is true. The call in
                // CreateGladiatorFromData passes whether a campaign is active.
                animalInstance.SetActive(isEnabled);
            }

        }
       


    }
}
