// The abilities in play and what the arena holds for them: the scripted ability prefabs under the
// asset ids that the campaign, the tournament classes and the pets name, the pets (templates and
// the animal prefab), the traps and the bag of gold a fallen fighter drops.
using System;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using AlsaRa.Server.Triggers;
using UnityEngine;

namespace Host
{
    public static class AbilityContent
    {
        public const long AnimalPrefabId = 131854805072532491;
        public const long ReinforcementsId = 132300000000000002;
        public const long SpearsId = 132300000000000003;
        public const long FearId = 132300000000000004;

        /// <summary>
        /// What the Zeus statue thrown by the crowd casts for the hero who picks it up.
        /// </summary>
        public static AbilityData Statue;

        /// <summary>
        /// The warlord's: the fighters its wave holds back come in when it is hurt to half health.
        /// </summary>
        public static AbilityData Reinforcements;

        /// <summary>
        /// The trainer's skills and the store's net and spears get their scripts; the tournament's
        /// skills (Run, Intimidate, Impale and Burst Fire also taught from level 6 on), Strike of
        /// Fear (taught from level 10), its store items and the pets' skills are added. Every
        /// ability prefab casts as an Ability.
        /// </summary>
        public static void AddContent(PrefabDatabase database)
        {
            Passive(Script<PushbackAttackScript, PushbackAttackScriptData>(database, 131826339860827119, "Push"));
            Script<RollDodgeScript, RollDodgeScriptData>(database, 131680390409050537, "Dodge", d => { d.Distance = 2; d.RunDistance = 3; d.Speed = new[] { 1f, 1.25f, 1.5f }; }).UseSpecificAnimation = "rollover";
            Statue = Script<ShieldBashScript, ShieldBashScriptData>(database, 131860358382788768, "Stun", d => { d.StunLength = new[] { 1f, 1.5f, 2f }; d.BashRange = 1.5f; });
            Statue.UseSpecificAnimation = "bash";
            Passive(Script<RageScript, RageScriptData>(database, 131744273026683109, "Adrenaline", d => { d.MissingHealthPoints = 20; d.DamageBonus = 3; }));
            Script<ThrowSpearScript, ThrowSpearScriptData>(database, SpearsId, "Throwing Spears", d => { d.ProjectilePrefab = Spear(); d.DamagePercent = 150; });
            Reinforcements = Passive(Script<ReleaseManualWaveOnHealthLossScript, ReleaseManualWaveOnHealthLossScriptData>(database, ReinforcementsId, "Reinforcements", d => d.HealthPercentToTrigger = new[] { 50 }));

            Skill(Script<PassiveRunScript, PassiveRunScriptData>(database, 131763423319484357, "Run", d => { d.TimeLength = new[] { 3f, 5f, 8f }; d.RunAttackSkiteSpeed = 4; d.RunAttackSkiteDistance = 1; }), 6, HotkeyId.FourthActionButton);
            Skill(Passive(Script<MoraleScript, MoraleScriptData>(database, 131744272998138553, "Intimidate", d => d.KillsInRowToEnterHighMorale = 2)), 7, HotkeyId.None);
            Skill(Script<PowerJumbAttackScript, PowerJumbAttackScriptData>(database, 131744273090078038, "Impale", d =>
            {
                d.DamageFactor = new[] { 50, 75, 100 };
                d.PiercesBlock = new[] { false, false, true };
                d.ImmuneToStunAndHurt = new[] { false, true, true };
                d.OwnerSkiteDistance = 1.5f;
                d.BonusDamagePercentIfRunning = 25;
            }), 8, HotkeyId.SixthActionButton);
            Skill(Script<ReleasePetScript, ReleasePetScriptData>(database, 132220372068468409, "Burst Fire"), 9, HotkeyId.SeventhActionButton);
            Skill(Passive(Script<StrikeOfFearScript, StrikeOfFearScriptData>(database, FearId, "Strike of Fear", d => { d.FearTime = 3; d.MinAttacksToTrigger = 2; })), 10, HotkeyId.None);
            Script<ShadowDanceScript, ShadowDanceScriptData>(database, 131744273017436252, "Backslash");
            Script<ShieldChargeScript, ShieldChargeScriptData>(database, 131872712087935161, "Shield Charge");
            Script<RunAwayScript, RunAwayScriptData>(database, 131927580839740415, "Recover");
            Script<QuickFeetScript, QuickFeetScriptData>(database, 131927580859155805, "Channeling");
            Script<PhantomScript, BaseScriptData>(database, 131996170683033102, "Snap Stun");
            Script<PoisonScript, PoisonScriptData>(database, 132000455451765396, "Ward");

            Script<NetScript, NetScriptData>(database, 132064020524052257, "Throwing Net");
            Store(Script<NetScript, NetScriptData>(database, 132064020524072251, "Throwing Net II"));
            Store(Script<NetScript, NetScriptData>(database, 132150555766780103, "Throwing Net III"));
            Store(Plain(database, 132064020524032273, "Apples II"));
            Store(Plain(database, 132150555766800092, "Apples III"));
            Store(Plain(database, 132064020523952254, "Zeus Statue II"));
            Store(Plain(database, 132150555766760094, "Zeus Statue III"));

            Passive(Script<PassiveModifiersScript, PassiveModifiersScriptData>(database, 132081137644797320, "Stunning Bite", d => d.StunAfterAttack = 1));
            AbilityData petRun = Script<PassiveRunScript, PassiveRunScriptData>(database, 132065121632362154, "Pet Run", d => d.TimeLength = new[] { 2f, 2f, 2f });
            petRun.IsInstant = true;
            Animal(database);
            Pet("Pet1", PetAI.PetStrategyId.AttackAnyoneWhoAttackMe, petRun);
            Pet("Pet2", PetAI.PetStrategyId.AttackAnyoneIAttack, petRun).AIBehaviour.PreferAttackFromTheSides = true;
            Pet("Pet3", PetAI.PetStrategyId.AttackRandomlyAround, petRun);
            Pet("Pet4", PetAI.PetStrategyId.MaulDownLowHealthEnemy, petRun);

            foreach (PrefabDatabase.WorldPrefabData prefab in database.Prefabs)
            {
                AbilityData ability = prefab.LoadComponentFromGameObject<AbilityData>();
                if (ability != null && ability.GetComponent<Ability>() == null)
                {
                    ability.gameObject.AddComponent<Ability>();
                }
            }
        }

        /// <summary>
        /// The ability of that id (made when the campaign's content has none, left out of the
        /// trainer) with the script and its data.
        /// </summary>
        private static AbilityData Script<TScript, TData>(PrefabDatabase database, long id, string name, Action<TData> tune = null) where TScript : BaseScript where TData : BaseScriptData
        {
            PrefabDatabase.WorldPrefabData known = database.GetPrefab(id);
            AbilityData ability = known != null ? known.LoadComponentFromGameObject<AbilityData>() : Plain(database, id, name);
            ability.gameObject.AddComponent<TScript>();
            TData data = ability.gameObject.AddComponent<TData>();
            tune?.Invoke(data);
            return ability;
        }

        private static AbilityData Plain(PrefabDatabase database, long id, string name)
        {
            AbilityData ability = Content.AddPrefab<AbilityData>(database, "Abilities/" + name, id, name);
            ability.MinimumLevelRequiredToUnlock = 100;
            ability.Icon = Kit.Tex(name);
            return ability;
        }

        private static AbilityData Passive(AbilityData ability)
        {
            ability.CastMethod = SuperAbilityCastMethodId.Passive;
            return ability;
        }

        /// <summary>
        /// Taught by the trainer from the level on; cast at once on the key.
        /// </summary>
        private static AbilityData Skill(AbilityData ability, int level, HotkeyId key)
        {
            ability.MinimumLevelRequiredToUnlock = level;
            ability.TriggersWithHotkey_Keyboard = key;
            ability.IsInstant = true;
            return ability;
        }

        /// <summary>
        /// A store item: four charges, spent on the eighth action while moving down is held (the
        /// eighth action alone calls the gods).
        /// </summary>
        public static AbilityData Store(AbilityData item)
        {
            item.UsesCharges = true;
            item.Charges = 4;
            item.TriggersWithHotkey_Keyboard = HotkeyId.EighthActionButton;
            item.TriggersWithHotkeyHistory_Keyboard = new[] { HotkeyId.MoveDown };
            return item;
        }

        /// <summary>
        /// The thrown spear: it flies ten units in a second, falling from its height, and stops at
        /// the first foe it hurts.
        /// </summary>
        private static GameObject Spear()
        {
            return Engine.BuildAsset(() =>
            {
                Projectile spear = Kit.Add<Projectile>("Spear");
                spear.Renderer = Kit.Obj("Sprite", spear.gameObject);
                spear.Renderer.transform.localPosition = new Vector3(0, 1, 0);
                spear.TravelSpeed = 10;
                spear.HeightLossSpeed = 1;
                spear.SpearLength = 0.5f;
                spear.HitFirstEnemyOnly = true;
                return spear.gameObject;
            });
        }

        /// <summary>
        /// The pets' body: a gladiator's, with an animal's voice and its taunt.
        /// </summary>
        private static void Animal(PrefabDatabase database)
        {
            GameObject animal = Engine.BuildAsset(() => UnityEngine.Object.Instantiate(Resources.Load<GameObject>(Arena.GladiatorPrefabPath)));
            animal.name = "Animal";
            AvatarData data = animal.GetComponent<AvatarData>();
            data.DisplayName = "Animal";
            data.UniqueAssetId = new AssetId(AnimalPrefabId);
            data.AttackAudioTypeSound = AttackAudioType.GenericAnimal;
            data.Animations = new System.Collections.Generic.List<CreatureData.AnimationData>(data.Animations) { new CreatureData.AnimationData { Name = "terrorizing", LengthInSeconds = 1f } };
            Engine.RegisterResource("Prefabs/Animals/Animal", animal);
            database.Prefabs.Add(new PrefabDatabase.WorldPrefabData { AssetPath = "Prefabs/Animals/Animal", UniqueAssetId = data.UniqueAssetId, PrefabName = "Animal" });
        }

        private static GladiatorTemplateData Pet(string name, PetAI.PetStrategyId strategy, AbilityData run)
        {
            GladiatorTemplateData pet = new GladiatorTemplateData { name = name, DisplayName = name, GeneratedTexture = Kit.Tex(name), PetStrategy = strategy, AttackAnimations = new[] { "bite" } };
            pet.StartingAttributes.Health = pet.StartingAttributes.MaxHealth = 60;
            pet.StartingAttributes.MinDamage = 3;
            pet.StartingAttributes.MaxDamage = 5;
            pet.StartingAttributes.MovementSpeed = 3;
            pet.StartingAttributes.HorizontalRange = 1;
            pet.AIBehaviour.TauntSfx = new[] { Kit.Clip("Roar") };
            pet.AIBehaviour.AbilityToUseBeforeAnAttack = run;
            Engine.RegisterResource("Gladiators/Animals/" + name, pet);
            return pet;
        }

        /// <summary>
        /// The traps by the stands (a spear on the left, a pit on the right), the gold bag of a
        /// fallen fighter, and what the hero brings along as the scene's argument.
        /// </summary>
        public static void Build(ZoneManager zone, GladiatorWaveManagerTrigger waves)
        {
            TrapGroundSpear spear = Trap<TrapGroundSpear>(zone, -4.5f, 0.8f, 0.4f);
            spear.SpearMesh = Kit.Add<DefaultMeshRenderer>("Spear", spear.gameObject);
            spear.SpearMesh.gameObject.AddComponent<MeshRenderer>();
            spear.DamagePerImpact = 15;
            spear.SpearStayInAttackPositionTime = 1;
            spear.UVAttack = new Vector2(0, -0.5f);
            spear.SpearAttackSpeed = 2;
            spear.TriggerFx = new[] { Kit.Clip("SpearTrap") };
            Trap<TrapHole>(zone, 4.5f, 1f, 0.6f).HumanFallIntoHole = new[] { Kit.Clip("FallIntoHole") };
            waves.GoldOnGladiatorDeathPrefab = Engine.BuildAsset(() =>
            {
                GoldBagLoot bag = Kit.Add<GoldBagLoot>("GoldBagLoot");
                bag.UpSpeed = 2;
                bag.VerticalDistance = 1;
                return bag.gameObject;
            });
            Bring(Runner.SceneArgument);
        }

        private static T Trap<T>(ZoneManager zone, float x, float width, float height) where T : Component
        {
            T trap = Kit.Add<T>(typeof(T).Name, zone.EnviromentRoot);
            trap.transform.localPosition = new Vector3(x, 2.5f, 0);
            BoxCollider2D box = trap.gameObject.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = true;
            return trap;
        }

        /// <summary>
        /// Comma-separated names of what the hero brings to the match: a god whose ultimate it
        /// holds, a pet by its template, or abilities, learned once more each (e.g.
        /// "Pet2,Run,Impale,Ares").
        /// </summary>
        private static void Bring(string names)
        {
            PlayerProfile.CampaignData campaign = VillageScene.Manager<PlayerProfile>().ActiveCampaign;
            foreach (string name in (names ?? "").Split(','))
            {
                PrefabDatabase.WorldPrefabData ability = VillageScene.Manager<GameDataManager>().PrefabDatabaseRef.Prefabs.Find(p => p.PrefabName == name && p.LoadComponentFromGameObject<AbilityData>() != null);
                if (CrowdContent.Ultimate(name) != 0)
                {
                    // The temple, where the god is chosen, is not part of the scripts.
                    campaign.MyGladiator.UltimateAbility = new AssetId(CrowdContent.Ultimate(name));
                }
                else if (Resources.Load<GladiatorTemplateData>("Gladiators/Animals/" + name) != null)
                {
                    campaign.Pet = name;
                }
                else if (ability != null)
                {
                    campaign.UpgradedSkills.Add(ability.UniqueAssetId);
                }
            }
        }
    }
}
