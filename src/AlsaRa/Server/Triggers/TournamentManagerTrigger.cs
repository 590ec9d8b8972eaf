/*
 * Keeps upgrade state for three gladiator classes and applies the selected class's state to its
 * gladiator in the scene. Awake fills GladiatorClasses, indexed by GladiatorClassID, with ordered
 * armor, shield, weapon and store-item lists, skills with parallel levels, pets and race. The
 * Upgrade methods only step the current indices forward. RefreshCharacters reads the entry for the
 * static PrimaryHeroClassId and pushes skill levels, the store item, equipment attributes, skins
 * and pet bonuses onto the Creature held in Gladiators at the same index. Awake only sizes
 * Gladiators, so an entry must be assigned before RefreshCharacters, RemakeCharacters or
 * RefreshGladiatorSkins runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace AlsaRa.Server.Triggers
{
    public class TournamentManagerTrigger : BaseTrigger
    {

        /// <summary>
        /// Static, so the chosen class is shared by every instance and outlives this object.
        /// RefreshCharacters, RemakeCharacters, RefreshGladiatorSkins and the four Upgrade methods
        /// all read the class at this index.
        /// </summary>
        public static GladiatorClassID PrimaryHeroClassId = GladiatorClassID.TridentAndNet;
        public static GladiatorClassID SecondaryHeroClassId = GladiatorClassID.TridentAndNet;

        /*
         * Armors should be from worst to best
         */
        public class GladiatorClassUpgradeSystemData
        {
            public string DisplayName;
            /// <summary>
            /// Each list is walked by its current index (Weapon, Shield, Armor), which the Upgrade
            /// methods only move toward the end.
            /// </summary>
            public List<AssetId> WeaponList = new List<AssetId>();
            public List<AssetId> ShieldList = new List<AssetId>();
            public List<AssetId> ArmorList = new List<AssetId>();
            /// <summary>
            /// Current positions in WeaponList, ShieldList and ArmorList. They start at 0, the
            /// first entry, and must stay below each list's Count, because RefreshCharacters,
            /// RefreshGladiatorSkins and GetGladiatorClass index the lists with them directly.
            /// </summary>
            public int Weapon;
            public int Shield;
            public int Armor;

            /// <summary>
            /// Pet ids as read by GetPetDisplayName and GetPetForClass; null or empty means no pet
            /// in that slot. In RefreshCharacters a level above 0 switches the pet on, and levels
            /// 2, 3 and 4 or more each add one food bonus.
            /// </summary>
            public string Pet1;
            public int Pet1Level;
            public string Pet2;
            public int Pet2Level;
            public string Pet3;
            public int Pet3Level;

            /// <summary>
            /// Index into StoreItemType that selects which item RefreshCharacters grants;
            /// UpgradeStoreItem keeps it below the array length.
            /// </summary>
            public int StoreItemLevel;
            public AssetId[] StoreItemType;

            //Skins for each armor/helmet combo
            public GladiatorRaceId Race;
            /// <summary>
            /// One subskin list per ArmorList entry, indexed by Armor. Awake adds an empty list for
            /// each armor so that the lookup in RefreshGladiatorSkins stays in range.
            /// </summary>
            public List<List<GladiatorDataStruct.GroupSubskins>> SubskinsPerArmor = new List<List<GladiatorDataStruct.GroupSubskins>>();

            public List<AssetId> AvailableSkills = new List<AssetId>();
            /// <summary>
            /// Parallel to AvailableSkills: SkillLevel[i] is the level applied to the ability whose
            /// id is AvailableSkills[i], so the two lists must grow together.
            /// </summary>
            public List<int> SkillLevel = new List<int>();

            /// <summary>
            /// GetGladiatorClass copies this into GladiatorDataStruct.GeneralStoreItemCharges, and
            /// each RefreshCharacters sets it back to 4.
            /// </summary>
            public int StoreItemCharges = 4;
            public int Level = 1;

			/// <summary>
			/// Maps the three known pet ids to fixed display strings. Any other value, including
			/// null or empty, gives an empty string.
			/// </summary>
			public string GetPetDisplayName(string petId)
			{
				if (petId == "Pet1")
				{
                    return "狮 子 "; //"Lion";
				}
				
				if (petId == "Pet2")
				{
                    return "老 虎 "; //"Tiger";
                }

				if (petId == "Pet3")
				{
                    return "豹 子 "; //"Leopard";
                }
				
				return string.Empty;
			}
		}


        /// <summary>
        /// One entry per real GladiatorClassID, stored at the index of its enum value and filled in
        /// Awake.
        /// </summary>
        public GladiatorClassUpgradeSystemData[] GladiatorClasses;

        /// <summary>
        /// Gladiator objects, stored at the same index as their class. Awake only sizes this array,
        /// so every entry stays null until other code or RemakeCharacters stores one.
        /// </summary>
        public GameObject[] Gladiators;

        protected override void Awake()
        {
            base.Awake();

            // Count is the last enum member, so both arrays get exactly one slot per class, three
            // in all.
            Gladiators = new GameObject[(int)GladiatorClassID.Count];

            GladiatorClasses = new GladiatorClassUpgradeSystemData[(int)GladiatorClassID.Count];
            // Index 0 is SwordAndShield. The three blocks below must follow the enum order so each
            // class lands at its own index.
            GladiatorClasses[0] = new GladiatorClassUpgradeSystemData();

            GladiatorClasses[0].DisplayName = "Murmillo";
            GladiatorClasses[0].Race = GladiatorRaceId.Greek;

            //Gladiator Armors
            GladiatorClasses[0].ArmorList.Add(new AssetId(132213762449855698));//Greek 0 0 - murmilo armor0 and helmet7
            GladiatorClasses[0].ArmorList.Add(new AssetId(132213762449955652));//Greek 0 1 - murmillo armor0 and helmet6
            GladiatorClasses[0].ArmorList.Add(new AssetId(132213762449975617));//Greek 1 0 - murmillo armor1 and helmet7
            GladiatorClasses[0].ArmorList.Add(new AssetId(132213762450005615));//greek 1 1 - murmillo armor1 and helmet6

            //Gladiator Shields
            GladiatorClasses[0].ShieldList.Add(new AssetId(131847370972901102));//MurmilloSellweinShieldNet
            GladiatorClasses[0].ShieldList.Add(new AssetId(131847370972811274));//MurmilloScutumShieldNet
            GladiatorClasses[0].ShieldList.Add(new AssetId(131847370972861182));//  MurmilloSquareShieldNet

            //Gladiator Weapons
            GladiatorClasses[0].WeaponList.Add(new AssetId(131847373521402940));  //WOOD SWORD
            GladiatorClasses[0].WeaponList.Add(new AssetId(131847373521363031));//WOOD_SWORD_7_DAMAGE
            GladiatorClasses[0].WeaponList.Add(new AssetId(131847880934793795)); //Iron SWORD AND SCABBARD
            GladiatorClasses[0].WeaponList.Add(new AssetId(131835601736065249)); //BASIC_SWORD
            GladiatorClasses[0].WeaponList.Add(new AssetId(131847373521383005)); //We don't give them this but downgrading to left hand sword on retiarius


            // Every skill starts at level 0. Each Add to AvailableSkills is paired with an Add to
            // SkillLevel to keep the two lists aligned.
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131744273026683109)); //"Adrenaline"
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131744272998138553)); //"Intimidate"
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131763423319484357));  //"Hammerstone"
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131927580839740415)); 	//Recover
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131860358382788768)); 	//Stun
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131680390409050537));  //"Dodge",
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131996170683033102)); 	//SnapStun
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(132000455451765396)); //"Ward",
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131826339860827119)); 	//Push
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131744273017436252)); //"Backslash"
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131872712087935161)); //103A5CF3-759D-42ED-90B9-51CC4E819E03
            GladiatorClasses[0].SkillLevel.Add(0);
            GladiatorClasses[0].AvailableSkills.Add(new AssetId(131744273090078038));  //Impale
            GladiatorClasses[0].SkillLevel.Add(0);

            // Starts at the first of the three store items; UpgradeStoreItem can raise it to at
            // most 2.
            GladiatorClasses[0].StoreItemLevel = 0;
            GladiatorClasses[0].StoreItemType = new AssetId[] { new AssetId(132064020524012284), new AssetId(132064020524032273), new AssetId(132150555766800092) };

            // One empty subskin list per armor, four here, so SubskinsPerArmor[Armor] exists for
            // every valid Armor index.
            for (int x = 0; x < GladiatorClasses[0].ArmorList.Count; x++)
            {
                GladiatorClasses[0].SubskinsPerArmor.Add(new List<GladiatorDataStruct.GroupSubskins>());
            }

            //Retiarius
            GladiatorClasses[1] = new GladiatorClassUpgradeSystemData();

            GladiatorClasses[1].Race = GladiatorRaceId.Egyptian;
            GladiatorClasses[1].DisplayName = "Retiarius";
            // Only Pet1 is set, and its level stays at 0. RefreshCharacters therefore passes this
            // class an empty food-bonus list and leaves the pet inactive, and GetPetForClass
            // returns just "Pet1".
            GladiatorClasses[1].Pet1 = "Pet1";

            //Gladiator Armors
            GladiatorClasses[1].ArmorList.Add(new AssetId(132213780334233785));//retiarius leg armor off - retiarius arm armor off
            GladiatorClasses[1].ArmorList.Add(new AssetId(132213780334283752));//retiarius leg armor off - retiarius arm armor on
            GladiatorClasses[1].ArmorList.Add(new AssetId(132213780334303726));//retiarius leg armor on - retiarius arm armor on

            //Gladiator Shields
            GladiatorClasses[1].ShieldList.Add(new AssetId(131835601596945783));

            //Gladiator Weapons
            GladiatorClasses[1].WeaponList.Add(new AssetId(131847373521447869));//TRIDENT
            GladiatorClasses[1].WeaponList.Add(new AssetId(131847373521333086));//trident 10% damage
            GladiatorClasses[1].WeaponList.Add(new AssetId(132213932251630575)); //Basic Dagger (19E78F7B-59DF-4A10-9E24-91DFFFDBF345)
            GladiatorClasses[1].WeaponList.Add(new AssetId(132213932251670514)); //Basic Sword (56DC0798-7EC1-4B31-ABAA-03F4DB7C91E5)
            GladiatorClasses[1].WeaponList.Add(new AssetId(132213932251690493)); //Basic Soldier Sword (9BD0D17D-EFE1-436A-8D0D-396BD8DBE0F7)

            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131744272998138553)); //"Intimidate"
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131927580859155805)); //Channeling
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131763423319484357));  //"Hammerstone"
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131927580839740415)); 	//Recover
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131860358382788768)); 	//Stun
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131826339860827119)); 	//Push
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131744273017436252)); //"Backslash"
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131744273090078038));  //Impale
            GladiatorClasses[1].SkillLevel.Add(0);
            GladiatorClasses[1].AvailableSkills.Add(new AssetId(131744273026683109)); //"Adrenaline"
            GladiatorClasses[1].SkillLevel.Add(0);

            GladiatorClasses[1].StoreItemLevel = 0;
            GladiatorClasses[1].StoreItemType = new AssetId[] { new AssetId(132064020524052257), new AssetId(132064020524072251), new AssetId(132150555766780103) };

            // Three armors here, so three empty subskin lists.
            for (int x = 0; x < GladiatorClasses[1].ArmorList.Count; x++)
            {
                GladiatorClasses[1].SubskinsPerArmor.Add(new List<GladiatorDataStruct.GroupSubskins>());
            }

            //Beastmaster
            GladiatorClasses[2] = new GladiatorClassUpgradeSystemData();
            GladiatorClasses[2].DisplayName = "Bestiarius";
            GladiatorClasses[2].Race = GladiatorRaceId.African;

            //Gladiator Armors
            GladiatorClasses[2].ArmorList.Add(new AssetId(132212343240011299));// African 0 0 Bestiarius armor0 helmet3
            GladiatorClasses[2].ArmorList.Add(new AssetId(132212343240051267));// African 0 1 Bestiarius armor0 helmet2
            GladiatorClasses[2].ArmorList.Add(new AssetId(132212343240061276));// African 1 0 Bestiarius armor1 helmet3
            GladiatorClasses[2].ArmorList.Add(new AssetId(132212343240091264));// African 1 1 Bestiarius armor1 helmet2

            //Gladiator Shields
            GladiatorClasses[2].ShieldList.Add(new AssetId(131847834633340118));//Tarcza1

            //Gladiator Weapons
            GladiatorClasses[2].WeaponList.Add(new AssetId(131847881959916417)); //BestiariusWhip
            GladiatorClasses[2].WeaponList.Add(new AssetId(132152401115167940)); //Basic Athetic Whip (26C1F7BC-0BA9-42B8-BE52-055CFBDB46E8)
            GladiatorClasses[2].WeaponList.Add(new AssetId(132152401115187929)); //Basic Kataba Whip ({6FF66520-A589-41BB-A88D-216E7C9514C7})
            GladiatorClasses[2].WeaponList.Add(new AssetId(132152401115327845)); //Basic Xanthus Whip (5626FCAE-63D5-4AA6-8A10-DDEFE0848AB3)
            GladiatorClasses[2].WeaponList.Add(new AssetId(132152401115397840)); //Basic Xanthus ll Whip (63B73758-8300-48C3-9ED6-46729DB79B53)

            // Two pets, applied to slots 0 and 1 of the creature's MyPets; GetPetForClass returns
            // them as ["Pet3", "Pet2"] in slot order.
            GladiatorClasses[2].Pet1 = "Pet3";
            GladiatorClasses[2].Pet2 = "Pet2";
            GladiatorClasses[2].Pet1Level = 0;
            GladiatorClasses[2].Pet2Level = 0;

            GladiatorClasses[2].AvailableSkills.Add(new AssetId(132220372068468409)); //"BurstFire"
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131744273026683109)); //"Adrenaline"
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131744272998138553)); //"Intimidate"
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131927580859155805)); //Channeling
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131763423319484357));  //"Hammerstone"
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131927580839740415));  //Recover
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131860358382788768));  //Stun
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131996170683033102));  //SnapStun
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(132000455451765396)); //"Ward",
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131826339860827119));  //Push
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131744273017436252)); //"Backslash"
            GladiatorClasses[2].SkillLevel.Add(0);
            GladiatorClasses[2].AvailableSkills.Add(new AssetId(131744273090078038)); //Impale
            GladiatorClasses[2].SkillLevel.Add(0); 

            GladiatorClasses[2].StoreItemLevel = 0;
            GladiatorClasses[2].StoreItemType = new AssetId[] { new AssetId(132064020523922280), new AssetId(132064020523952254), new AssetId(132150555766760094) };

            // Four armors here, so four empty subskin lists.
            for (int x = 0; x < GladiatorClasses[2].ArmorList.Count; x++)
            {
                GladiatorClasses[2].SubskinsPerArmor.Add(new List<GladiatorDataStruct.GroupSubskins>());
            }
        }

        /// <summary>
        /// Applies the primary class's stored state to its Creature in this order: store-item
        /// charges, skill levels, the store-item ability, equipment attributes, the active data
        /// snapshot, passive notifications, skins, pets, and then the portrait UI. It requires
        /// Gladiators at that index to hold an object with a Creature, and every current index of
        /// the class to be in range.
        /// </summary>
        public void RefreshCharacters()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];
            Creature creature = Gladiators[(int)PrimaryHeroClassId].GetComponent<Creature>();
            Vector2 oldPosition = creature.Position;

            //Heal gladiator
            data.StoreItemCharges = 4;

            //Fill up the character data (should be put in game data manager)
            for (int x = 0; x < data.AvailableSkills.Count; x++)
            {
                //Note in the current model data.AvailableSkills.Count should kind of equal creature.MemorizedAbilities.Count so 
                //the below loop isn't that important
                for (int n = 0; n < creature.MemorizedAbilities.Count; n++)
                {
                    // Matches by asset id. If the same id is memorized more than once, each copy
                    // receives the level.
                    if (creature.MemorizedAbilities[n].DataRef.UniqueAssetId == data.AvailableSkills[x])
                    {
                        // The level is also written to the passive's own Ability component, when
                        // there is one.
                        creature.MemorizedAbilities[n].SkillLevel = data.SkillLevel[x];

                        //Handls passives
                        if (creature.MemorizedAbilities[n].PassiveAbilityRef != null)
                            creature.MemorizedAbilities[n].PassiveAbilityRef.GetComponent<Ability>().Level = data.SkillLevel[x];
                    }
                }
            }

            //nuke the current extra item
            for (int x = 0; x < data.StoreItemType.Length; x++)
            {
                // Removes at most one memorized ability per store-item id, whichever tier is held,
                // so the old item is cleared before the current tier is added below. The break
                // also stops n from running on through the list after RemoveAt has shifted it.
                for (int n = 0; n < creature.MemorizedAbilities.Count; n++)
                {
                    if (creature.MemorizedAbilities[n].DataRef.UniqueAssetId == data.StoreItemType[x])
                    {
                        creature.MemorizedAbilities.RemoveAt(n);
                        break;
                    }
                }
            }

            //put in the new
            PrefabDatabase.WorldPrefabData prefabData = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(data.StoreItemType[data.StoreItemLevel]);
            // Adds the item chosen by StoreItemLevel. Together with the removal above, repeated
            // calls replace the store item rather than adding another.
            creature.CreateAbilityOnFirstAvailableMemorySlot(prefabData.LoadComponentFromGameObject<AbilityData>());

            // Only the weapon and shield go into this list; armor is applied separately through
            // headpieceData.
            List<AssetId> equipedItems = new List<AssetId>();
            equipedItems.Add(data.WeaponList[data.Weapon]);
            equipedItems.Add(data.ShieldList[data.Shield]);

            List<EquipableItem> equippedDataItems = new List<EquipableItem>();
            for (int x = 0; x < equipedItems.Count; x++)
            {
                PrefabDatabase.WorldPrefabData prefabDataEquipable = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(equipedItems[x]);

                // Ids with no prefab are skipped, so the list may end up with fewer than two
                // items.
                if (prefabDataEquipable != null)
                    equippedDataItems.Add(prefabDataEquipable.LoadComponentFromGameObject<EquipableItem>());
            }

            //Adjust for armor and skin
            PrefabDatabase.WorldPrefabData headpieceData = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(data.ArmorList[data.Armor].Id);

            // Attributes are recomputed from a fresh CreatureAttributes plus the armor's skin
            // component and the equipped items.
            creature.AdjustAttributesFromData(new CreatureAttributes(), headpieceData.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>(), null, equippedDataItems);
            // Stores a new snapshot of the current indices and charges, taken after
            // StoreItemCharges was reset to 4 above.
            creature.MyActiveGladiatorData = GetGladiatorClass(PrimaryHeroClassId);

            // Raised after the levels and attributes above are set, so each passive is notified
            // once its final level is in place.
            for (int n = 0; n < creature.MemorizedAbilities.Count; n++)
            {
                //Handls passives
                if (creature.MemorizedAbilities[n].PassiveAbilityRef != null)
                    creature.MemorizedAbilities[n].PassiveAbilityRef.RaiseEvent(GameServerObjectEventId.AbilityUpgraded);
            }
            // Skins follow the current armor, shield and weapon indices.
            RefreshGladiatorSkins();

            // Pets are only switched on here, for levels above 0; nothing in this method switches
            // them off.
            if (data.Pet1Level > 0)
                creature.MyPets[0].SetActive(true);

            if (data.Pet2Level > 0)
                creature.MyPets[1].SetActive(true);

            // Food bonuses accumulate by level: 0 or 1 gives an empty list, 2 adds AttacksTwice, 3
            // also adds DoubleDamage, and 4 or more also adds AttackStunsFor1Second. For example,
            // Pet1Level 3 passes [AttacksTwice, DoubleDamage].
            if (!string.IsNullOrEmpty(data.Pet1))
            {
                List<PetFoodBonusId> foodBoons = new List<PetFoodBonusId>();

                if (data.Pet1Level > 1)
                    foodBoons.Add(PetFoodBonusId.AttacksTwice);

                if (data.Pet1Level > 2)
                    foodBoons.Add(PetFoodBonusId.DoubleDamage);

                if (data.Pet1Level > 3)
                    foodBoons.Add(PetFoodBonusId.AttackStunsFor1Second);

                creature.MyPets[0].GetComponent<PetAI>().SetFoodBonuses(foodBoons);
            }

            // Same tiers for the second pet, applied to MyPets[1]. This method does not apply
            // Pet3.
            if (!string.IsNullOrEmpty(data.Pet2))
            {
                List<PetFoodBonusId> foodBoons = new List<PetFoodBonusId>();

                if (data.Pet2Level > 1)
                    foodBoons.Add(PetFoodBonusId.AttacksTwice);

                if (data.Pet2Level > 2)
                    foodBoons.Add(PetFoodBonusId.DoubleDamage);

                if (data.Pet2Level > 3)
                    foodBoons.Add(PetFoodBonusId.AttackStunsFor1Second);

                creature.MyPets[1].GetComponent<PetAI>().SetFoodBonuses(foodBoons);
            }

            // The portrait updates last, after all the creature state has changed.
            UIPortait.Instance.UpdateUI();
        }

        //This doesn't support pets
        public void RemakeCharacters()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];
            Creature creature = Gladiators[(int)PrimaryHeroClassId].GetComponent<Creature>();
            // Read before the replacement so that the new gladiator appears where the old one
            // stood.
            Vector2 oldPosition = creature.Position;

            //kill the old gladiator and make a new one without pets
            WorldStartLocationTrigger worldTriggerStart = ZoneManager.Instance.GetTrigger<WorldStartLocationTrigger>();
            // With no WorldStartLocationTrigger in the zone, the array entry is kept and only the
            // UI is updated.
            if (worldTriggerStart != null)
            {
                // The new object replaces the array entry, so later refreshes and upgrades act on
                // it.
                Gladiators[(int)PrimaryHeroClassId] = worldTriggerStart.CreateGladiatorFromData();
                Gladiators[(int)PrimaryHeroClassId].GetComponent<Creature>().Position = oldPosition;
            }
            UIPortait.Instance.UpdateUI();
        }

        /// <summary>
        /// Moves to the next armor if there is one and returns true; at the last entry it returns
        /// false and leaves Armor unchanged. With four armors, Armor 2 becomes 3, and a call at 3
        /// fails because 3 + 1 &lt; 4 is false. Only the index changes; RefreshCharacters or
        /// RefreshGladiatorSkins applies it to the gladiator.
        /// </summary>
        public bool UpgradeArmor()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];

            if (data.Armor + 1 < data.ArmorList.Count)
            {
                data.Armor++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same one-step rule for WeaponList; for a class with five weapons the index stops at 4.
        /// </summary>
        public bool UpgradeWeapon()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];

            if (data.Weapon + 1 < data.WeaponList.Count)
            {
                data.Weapon++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same one-step rule for ShieldList; a class with a single shield always gets false.
        /// </summary>
        public bool UpgradeShield()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];

            if (data.Shield + 1 < data.ShieldList.Count)
            {
                data.Shield++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule against StoreItemType; with three items per class, StoreItemLevel stops at 2.
        /// </summary>
        public bool UpgradeStoreItem()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];

            if (data.StoreItemLevel + 1 < data.StoreItemType.Length)
            {
                data.StoreItemLevel++;
                return true;
            }

            return false;
        }

        //Armor weapon skin layering can happen here
        public void RefreshGladiatorSkins()
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)PrimaryHeroClassId];

            // Looks up AvatarClothesSystem on the gladiator or its parents. It passes the current
            // armor, shield and weapon ids, the subskins for the current armor, and the class
            // race.
            VillageActionsManager.RefreshMyGladiator(Gladiators[(int)PrimaryHeroClassId].GetComponentInParent<AvatarClothesSystem>(), data.ArmorList[data.Armor].Id, data.ShieldList[data.Shield].Id,
            data.WeaponList[data.Weapon].Id, data.SubskinsPerArmor[data.Armor], data.Race);
        }

        /// <summary>
        /// Builds a new GladiatorDataStruct from the given class's current indices and charges.
        /// Later index changes are not reflected in an object already returned.
        /// </summary>
        public GladiatorDataStruct GetGladiatorClass(GladiatorClassID id)
        {
            GladiatorDataStruct newGladiator = new GladiatorDataStruct();
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)id];

            newGladiator.ShieldNetUsing = data.ShieldList[data.Shield];
            newGladiator.ArmorWearing = data.ArmorList[data.Armor];
            newGladiator.WeapongUsing = data.WeaponList[data.Weapon];
            newGladiator.GeneralStoreItem = data.StoreItemType[data.StoreItemLevel];
            newGladiator.GeneralStoreItemCharges = GladiatorClasses[(int)id].StoreItemCharges;

            return newGladiator;
        }

        /// <summary>
        /// Returns the non-empty pet ids in slot order Pet1, Pet2, Pet3. For SwordAndShield, which
        /// has no pets, the list is empty.
        /// </summary>
        public List<string> GetPetForClass(GladiatorClassID id)
        {
            GladiatorClassUpgradeSystemData data = GladiatorClasses[(int)id];
            List<string> myPets = new List<string>();
            if (!string.IsNullOrEmpty(data.Pet1))
            {
                myPets.Add(data.Pet1);
            }

            if (!string.IsNullOrEmpty(data.Pet2))
            {
                myPets.Add(data.Pet2);
            }

            if (!string.IsNullOrEmpty(data.Pet3))
            {
                myPets.Add(data.Pet3);
            }

            return myPets;
        }


        /// <summary>
        /// The values double as indices into GladiatorClasses and Gladiators. Count is not a class;
        /// it sizes those arrays, so it must stay last.
        /// </summary>
        public enum GladiatorClassID
        {
            SwordAndShield,
            TridentAndNet,
            Beastmaster,
            Count,
        }
    }
}
