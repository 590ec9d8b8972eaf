/*
 * Tests abilities, items, traps and pets by loading the arena scene through a Runner that steps
 * frames and plays scripted key presses. Play, PlayWithSpears and Foe set up each test, and Learn
 * hands back the memory slot that UseAbility expects. Each test then asserts on health, states,
 * modified states, positions and the texts shown. NoMoreWaves turns off the wave manager so that
 * only the fighters a test spawns are present. xUnit builds a new instance for each test, so every
 * test gets its own temporary directory and a fresh Engine.Reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using AlsaRa.Server.Triggers;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AbilityTests
    {
        /// <summary>
        /// A new temporary subdirectory for each test instance, so saved data from one test does
        /// not reach another.
        /// </summary>
        private readonly Runner runner = new Runner(Directory.CreateTempSubdirectory("abilities").FullName);

        public AbilityTests()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Loads the arena with what the hero brings (the scene's argument), lets the test change
        /// the match before its first frame, and returns the hero once it has walked in.
        /// </summary>
        private Avatar Play(string brings = null, Action before = null)
        {
            // The argument has to be set before Register and LoadScene read it. Clearing it
            // straight afterwards keeps it out of any later load in the same test.
            Runner.SceneArgument = brings;
            Scenes.Register();
            Engine.LoadScene("Arena");
            Runner.SceneArgument = null;
            // Runs after the scene has loaded but before any frame is stepped, so its changes to
            // the campaign take effect when the hero is built.
            before?.Invoke();
            // 3.5 seconds is enough for the walk-in to end, so the hero that is returned is in
            // place and under control.
            runner.Wait(3.5f);
            return InputManager.Instance.PlayerRef.MyAvatar;
        }

        /// <summary>
        /// A recruit of the arena's templates standing at x on the hero's row, facing the hero.
        /// </summary>
        private static Creature Foe(float x, float y = -1f)
        {
            // y = -1 is the row the hero stands on after walking in. Facing left turns the foe
            // toward a hero standing to its left.
            GladiatorTemplateData recruit = Resources.Load<GladiatorTemplateData>("Gladiators/Greek/Recruit");
            Creature foe = SpawnGladiatorTrigger.Spawn(recruit, new Vector3(x, y, 0), recruit.Tactics, Arena.Enemies).GetComponent<Creature>();
            foe.FaceDirection(CreatureForwardDirectionId.Left);
            return foe;
        }

        /// <summary>
        /// Learns the ability of that id and returns its memory slot.
        /// </summary>
        private int Learn(Creature creature, long id)
        {
            AbilityData data = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(id).LoadComponentFromGameObject<AbilityData>();
            creature.CreateAbilityOnFirstAvailableMemorySlot(data);
            // One frame lets the new ability take its place before its slot is looked up.
            // FindIndex gives -1 if no memorised ability uses this data.
            runner.Frames(1);
            return creature.MemorizedAbilities.FindIndex(m => m.DataRef == data);
        }

        /// <summary>
        /// The wave manager sends no one in from now on, so only the test's fighters are about.
        /// </summary>
        private static void NoMoreWaves()
        {
            ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().enabled = false;
        }

        private bool WaitFor(Func<bool> done, float seconds)
        {
            // Steps one frame at a time until done is true or the given seconds run out. It
            // returns done's last value, so the caller can assert on it.
            for (float t = 0; t < seconds && !done(); t += Runner.FrameStep)
            {
                runner.Frames(1);
            }
            return done();
        }

        private void Strike(Creature attacker)
        {
            // 0.35 seconds gives the blow time to land before the test checks its effects.
            attacker.AttackForward(true, null, null, null);
            runner.Wait(0.35f);
        }

        private static bool Shown(string text)
        {
            // Matches floating texts such as "+7" or "High Morale" exactly.
            return VisualEffectsManagement.Instance.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == text);
        }

        [Fact]
        public void R8_AThrownBagLandsReadyToPickUpAndAFallenFighterDropsGold()
        {
            Avatar hero = Play();
            GoldBagLoot bag = UnityEngine.Object.Instantiate(ArenaCrowndManager.Instance.ItemsToThrow[0]).GetComponent<GoldBagLoot>();
            bag.SetItemType(ArenaItemToThrowId.GoldBag);
            bag.Gold = 7;
            // The bag starts 2 to the hero's left and 5 above it. After 1.1 seconds it must lie 2
            // to the hero's right on its row, ready to pick up.
            bag.transform.position = hero.Position + new Vector2(-2, 5);
            bag.Play();
            runner.Wait(1.1f);
            Assert.True(bag.IsReadyToPickup);
            Assert.Equal(hero.Position + new Vector2(2, 0), (Vector2)bag.transform.position);

            hero.Move(bag.transform.position);
            runner.Wait(0.5f);
            // Uses the implicit bool conversion of a UnityEngine.Object, which is false once the
            // bag has been destroyed by the pickup.
            Assert.False(bag);
            Assert.Equal(7, ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger>().ExtraGoldEarnedDuringArena);
            Assert.True(Shown("+7"));

            runner.Wait(3f);
            GameAIManager.Instance.AliveGladiators[0].Die(hero, DeathType.Killed);
            runner.Wait(0.6f);
            // The 7 from the bag is counted only as extra arena gold. The 10 denarii come from the
            // gladiator killed here.
            Assert.Equal(10, PlayerProfile.Instance.ActiveCampaign.Dinari);
            Assert.Equal("10", UIGame.Instance.GoldText.text);
        }

        [Fact]
        public void R9_TheSpearTrapStrikesOncePerCycleAndSparesTheInvulnerable()
        {
            Play();
            TrapGroundSpear trap = ZoneManager.Instance.EnviromentRoot.GetComponentInChildren<TrapGroundSpear>();
            // The invulnerable foe and the first plain foe are spawned two frames apart at the
            // same point. The late one arrives 0.3 seconds later, after the spear has struck.
            Creature immune = Foe(-4.5f, 2.5f);
            immune.AddModifiedState(ModifiedStateId.Invulnerable);
            runner.Frames(2);
            Creature foe = Foe(-4.5f, 2.5f);
            runner.Wait(0.3f);
            Creature late = Foe(-4.5f, 2.5f);
            runner.Wait(0.1f);

            // Foes start at 30 health. Only the plain foe loses 15, because the immune one is
            // spared and the late one is not struck again in the same cycle.
            Assert.Equal(new[] { 30f, 15f, 30f }, new[] { immune, foe, late }.Select(c => c.Attributes.Health));
            // The spear mesh is offset by -0.5 while the strike is up and back at 0 about 1.5
            // seconds later.
            Assert.Equal(-0.5f, trap.SpearMesh.UVOffset.y);
            runner.Wait(1.5f);
            Assert.Equal(0f, trap.SpearMesh.UVOffset.y);
        }

        [Fact]
        public void R9_ThePitKillsWhatIsKnockedIntoIt()
        {
            Avatar hero = Play();
            Creature foe = Foe(3f, 2.5f);
            // The foe starts at x = 3 on row 2.5 and is knocked to the right. It is still flying
            // at 0.2 seconds and dead by 0.5 seconds, with its visuals hidden.
            foe.FlyFall(hero, 0.5f, new Vector2(1, 0), 5, 1.5f, 0);
            runner.Wait(0.2f);
            Assert.Equal(StateId.FlyFall, foe.State);
            runner.Wait(0.3f);
            Assert.Equal(StateId.Dead, foe.State);
            Assert.Contains(Achievement.DEATHPIT_ACH, SteamAchievements.Instance.Unlocked);
            Assert.False(foe.GetComponent<CreatureClientObject>().VisualsRoot.activeSelf);
        }

        /// <summary>
        /// The hero brings two throwing spears, and no wave comes.
        /// </summary>
        private Avatar PlayWithSpears()
        {
            Avatar hero = Play(null, () =>
            {
                // Set in the hook so that the hero is built already holding the spears, with their
                // 2 charges.
                PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem = new AssetId(AbilityContent.SpearsId);
                PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges = 2;
            });
            NoMoreWaves();
            return hero;
        }

        [Fact]
        public void R10_ThrowingSpearsFlyOnTheStoreItemsKeysHurtTheFirstFoeAndAreStoppedByAShield()
        {
            Avatar hero = PlayWithSpears();
            // The store item's charges appear as the charges of the hero's first memorised
            // ability.
            Assert.Equal(2, hero.MemorizedAbilities[0].Charges);
            Creature first = Foe(2f);
            Creature behind = Foe(4f);

            // The eighth action alone calls the gods; with moving down held it throws a spear.
            runner.Do("Q wait 0.5");
            Assert.Equal(2, hero.MemorizedAbilities[0].Charges);
            runner.Do("hold S Q release S wait 0.6");
            // One and a half blows of 9 to 13.
            Assert.InRange(first.Attributes.Health, 10.4f, 16.6f);
            // The foe behind, at x = 4, stays untouched, so a spear stops at the first foe it
            // hits.
            Assert.Equal(30f, behind.Attributes.Health);
            Assert.Equal(1, PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges);
            Assert.Equal("1", UIPortait.Instance.AmmoText.text);

            float health = first.Attributes.Health;
            first.AddModifiedState(ModifiedStateId.Blocking);
            runner.Do("wait 0.5 hold S Q release S wait 0.6");
            // A blocking foe keeps its health, but the throw still uses up the last charge and
            // never counts as the ultimate.
            Assert.Equal(health, first.Attributes.Health);
            Assert.Equal(30f, behind.Attributes.Health);
            Assert.Equal(0, PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges);
            Assert.False(hero.UsedUltimate);
        }

        [Fact]
        public void R11_APetFollowsItsMasterFedAndBitesWhoeverHurtsIt()
        {
            // The food bonuses are added before the first frame, so the pet is built with them.
            // The pet shows 50 % bonus damage and two memorised abilities.
            Avatar hero = Play("Pet1", () => PlayerProfile.Instance.ActiveCampaign.PetBonuses.AddRange(new[] { PetFoodBonusId.AttacksTwice, PetFoodBonusId.DoubleDamage, PetFoodBonusId.AttackStunsFor1Second }));
            NoMoreWaves();
            Creature pet = hero.MyPets[0].GetComponent<Creature>();
            Assert.Equal(50f, pet.Attributes.TotalBonusPercentDamage);
            Assert.Equal(2, pet.MemorizedAbilities.Count);
            runner.Wait(2.5f);
            Assert.InRange(Vector2.Distance(pet.Position, hero.Position), 1.5f, 3f);

            Creature foe = Foe(hero.Position.x + 1f);
            List<StateId> states = new List<StateId>();
            // Records every state the foe enters, so a stun that has already ended can still be
            // found after the wait.
            foe.SubscribeEvent(GameServerObjectEventId.StateJustChanged, (who, args) => states.Add(((StateChangedEventData)args).NewState));
            Strike(foe);
            runner.Wait(2.5f);
            Assert.Equal(AIGladiatorWhatIAmDoingNowId.AttackingEnemy, pet.GetComponent<AIBaseGladiator>().WhatIAmDoingNow);
            // Starting from 30, the pet's bites must take between 9 and 15 from the foe.
            Assert.InRange(foe.Attributes.Health, 15f, 21f);
            Assert.Contains(StateId.Stunned, states);
        }

        [Fact]
        public void R11_PetsAttackByTheirStrategiesTauntWhenIdleAndAreReleasedAtTheNearestEnemy()
        {
            Avatar hero = Play();
            NoMoreWaves();
            Dictionary<string, int> bites = new Dictionary<string, int>();
            foreach (string name in new[] { "Pet2", "Pet3", "Pet4" })
            {
                WorldStartLocationTrigger.SpawnPet(name, hero, hero.Position + new Vector2(-1, 0), new List<PetFoodBonusId>());
                bites[name] = 0;
                // The foreach variable is a new variable on each pass in C# 5 and later, so each
                // handler counts the bites of its own pet.
                hero.MyPets.Last().GetComponent<Creature>().SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, (who, args) => bites[name]++);
            }
            Creature foe = Foe(hero.Position.x + 1f);
            // 500 health keeps the foe alive through every bite in the test.
            foe.Attributes.Health = foe.Attributes.MaxHealth = 500;
            Strike(hero);
            runner.Wait(1.5f);
            // After 1.5 seconds Pet2 has already bitten while Pet3 has not. Pet3 bites within six
            // seconds, and Pet4 only plays "terrorizing" until the learned ability is used.
            Assert.True(bites["Pet2"] > 0 && bites["Pet3"] == 0);
            Assert.True(WaitFor(() => bites["Pet3"] > 0, 6f));
            Assert.True(WaitFor(() => hero.MyPets[2].GetComponent<CreatureAnimationClientObject>().SkeletonRef.state.Current.Animation == "terrorizing", 8f));
            Assert.Equal(0, bites["Pet4"]);

            hero.UseAbility(Learn(hero, 132220372068468409), null);
            Assert.True(WaitFor(() => bites["Pet4"] > 0, 2f));
        }

        [Fact]
        public void R11_APetAttackingAtRandomWithNoFoeAboutStillFollowsItsMaster()
        {
            Avatar hero = Play("Pet3");
            NoMoreWaves();
            Creature pet = hero.MyPets[0].GetComponent<Creature>();
            runner.Wait(5f);
            // The hero walks right for 1.5 seconds and then stands for 2; the pet must end up
            // within 3 units of it.
            runner.Do("hold D wait 1.5 release D wait 2");
            Assert.InRange(Vector2.Distance(pet.Position, hero.Position), 0f, 3f);
        }

        [Fact]
        public void R10_AnAimedSpearHitsAFoeOffTheThrowersRowAndOneWithNoThrowerKnocksItDown()
        {
            Avatar hero = PlayWithSpears();
            ThrowSpearScriptData data = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(AbilityContent.SpearsId).LoadComponentFromGameObject<ThrowSpearScriptData>();
            // Changes the shared ability data in place, so the aimed throw reaches 5 units and
            // hits a foe one row above the hero.
            data.ThrowType = ProjectileType.HitTargets;
            data.Range = 5f;
            Creature foe = Foe(hero.Position.x + 2f, hero.Position.y + 1f);
            runner.Do("hold S Q release S wait 0.6");
            Assert.True(foe.Attributes.Health < 30f);

            Creature fallen = Foe(2f);
            Projectile spear = ZoneManager.Instance.CreateFromPrefab(data.ProjectilePrefab).GetComponent<Projectile>();
            spear.EnemiesFallOnGroundOnImpact = true;
            // A spear launched with no thrower, starting at x = 0 on the row of the foe at x = 2.
            // Knocking the foe down must not log any exception.
            spear.Position = new Vector2(0f, fallen.Position.y);
            Engine.TakeLog();
            spear.Launch(null, Vector2.right, new List<GameObject>(), 5f);
            runner.Wait(0.3f);
            Assert.Equal(StateId.FlyFall, fallen.State);
            Assert.DoesNotContain(Engine.TakeLog(), line => line.StartsWith("Exception"));
        }

        /// <summary>
        /// The percent the hero's blows are raised by just before they land.
        /// </summary>
        private static float Amplified(Creature creature)
        {
            // Handlers raise PercentDamageModifier on the args in place, so a blow of 10 shows how
            // much they add: 0 before morale and 20 after.
            DamageSourceEventArgs args = new DamageSourceEventArgs(10f);
            creature.RaiseEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, args);
            return args.PercentDamageModifier;
        }

        [Fact]
        public void R12_Morale_KillsInARowRaiseItUntilItsTimeRunsOut()
        {
            Avatar hero = Play();
            Learn(hero, 131744272998138553);
            Assert.Equal(0f, Amplified(hero));
            // Two foes with 1 health each die to a single strike, which gives the two kills in a
            // row.
            Foe(-2f).Attributes.Health = 1;
            Foe(-2.2f).Attributes.Health = 1;
            Strike(hero);
            Assert.True(hero.IsInModifiedState(ModifiedStateId.HighMorale));
            Assert.True(Shown("High Morale"));
            Assert.Equal(20f, Amplified(hero));
            runner.Wait(5f);
            Assert.False(hero.IsInModifiedState(ModifiedStateId.HighMorale));
        }

        [Fact]
        public void R12_PassiveModifiers_EveryAttackStuns()
        {
            Avatar hero = Play();
            Learn(hero, 132081137644797320);
            Creature foe = Foe(-2f);
            Strike(hero);
            Assert.Equal(StateId.Stunned, foe.State);
        }

        [Fact]
        public void R12_PushbackAttack_PushesWhoIsHitButNotWhoBlocks()
        {
            Avatar hero = Play();
            Learn(hero, 131826339860827119);
            Creature foe = Foe(-2f);
            Creature blocker = Foe(-2.2f);
            blocker.AddModifiedState(ModifiedStateId.Blocking);
            Strike(hero);
            runner.Wait(0.5f);
            // The foe is pushed from -2 to -1, one unit away from the hero, while the blocker
            // stays at -2.2.
            Assert.Equal(-1f, foe.Position.x, 2);
            Assert.Equal(-2.2f, blocker.Position.x, 2);
        }

        [Fact]
        public void R12_Rage_GrowsWithTheHealthLostAndHardensTheBlows()
        {
            Avatar hero = Play();
            Learn(hero, 131744273026683109);
            hero.ReceiveDamageSource(45f, null, DamageType.Physical);
            Assert.True(Shown("Rage(2)!"));
            // Two rage levels add 3 each to a blow of 9 to 13 (+8 %).
            NoMoreWaves();
            Creature foe = Foe(-1.8f);
            runner.Do("J wait 0.4");
            Assert.InRange(foe.Attributes.Health, 9.9f, 14.3f);
            hero.Heal(30f, null);
            Assert.True(Shown("Unraged!"));
        }

        [Fact]
        public void R12_PassiveRun_RunsUntilTheNextAttack()
        {
            Avatar hero = Play();
            int run = Learn(hero, 131763423319484357);
            // The hero heads for x = 8 from -3. With the run on, it covers about 4.3 to 4.6 units
            // in one second.
            hero.Move(new Vector2(8, -1));
            hero.UseAbility(run, null);
            runner.Wait(1f);
            Assert.True(hero.IsInModifiedState(ModifiedStateId.IsRunning));
            Assert.InRange(hero.Position.x, 1.3f, 1.6f);
            Strike(hero);
            Assert.False(hero.IsInModifiedState(ModifiedStateId.IsRunning));
        }

        [Fact]
        public void R12_PowerJumbAttack_LeapsForwardWithACriticalStrike()
        {
            Avatar hero = Play();
            int impale = Learn(hero, 131744273090078038);
            Creature foe = Foe(-1.5f);
            foe.Attributes.Health = foe.Attributes.MaxHealth = 100;
            hero.UseAbility(impale, null);
            runner.Wait(0.6f);
            // A Greek blow of 9 to 13 (+8 %), half again as strong, doubled.
            Assert.InRange(foe.Attributes.Health, 100 - 42.2f, 100 - 29.1f);
            // The hero ends at the foe's x of -1.5, having leapt from -3.
            Assert.Equal(-1.5f, hero.Position.x, 2);
        }

        [Fact]
        public void R12_RollDodge_RollsThroughAHitUnharmed()
        {
            Avatar hero = Play();
            int dodge = Learn(hero, 131680390409050537);
            Creature foe = Foe(-2f);
            foe.AttackForward(true, null, null, null);
            hero.UseAbility(dodge, null);
            runner.Wait(0.7f);
            // Health stays at the full 110, and the roll carries the hero from -3 to about -1.
            Assert.Equal(110f, hero.Attributes.Health);
            Assert.Equal(-1f, hero.Position.x, 1);
            Assert.False(hero.IsInModifiedState(ModifiedStateId.RollDodge));
        }

        [Fact]
        public void R12_ShieldBash_StunsWhoIsInFrontAndBlocksTheirBlows()
        {
            Avatar hero = Play();
            int bash = Learn(hero, 131860358382788768);
            Creature stunned = Foe(-2f);
            Creature steady = Foe(-2.1f);
            steady.AddModifiedState(ModifiedStateId.CannotBeStuned);
            steady.AttackForward(true, null, null, null);
            hero.UseAbility(bash, null);
            runner.Wait(0.4f);
            Assert.Equal(StateId.Stunned, stunned.State);
            // The hero ends between 106.5 and 108.8 health, so the steady foe's blow lands, but
            // only in part.
            Assert.InRange(hero.Attributes.Health, 110 - 7 * 0.5f, 110 - 4 * 0.3f);
        }

        [Fact]
        public void R12_StrikeOfFear_EverySecondBlowMakesTheFoeRunOffOutOfControlForAWhile()
        {
            Play("Strike of Fear");
            NoMoreWaves();
            Creature foe = Foe(-1.8f);
            runner.Do("J wait 1");
            Assert.Null(foe.GetComponent<AfraidScript>());
            runner.Do("J wait 0.4");
            Assert.NotNull(foe.GetComponent<AfraidScript>());
            Assert.True(foe.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI) && foe.IsInModifiedState(ModifiedStateId.IsRunning));
            Assert.Equal(StateId.Move, foe.State);
            Vector2 waypoint = foe.MovementController.MovingTo;
            // A waypoint at least 3 units from where the foe stood, at (-1.8, -1).
            Assert.True(Vector2.Distance(waypoint, new Vector2(-1.8f, -1)) >= 3f);

            // The arena's AI leaves it be while it is afraid.
            GameAIManager.Instance.AliveGladiators.Add(foe);
            runner.Wait(0.5f);
            Assert.Equal(waypoint, foe.MovementController.MovingTo);
            runner.Wait(2.6f);
            Assert.Null(foe.GetComponent<AfraidScript>());
            Assert.False(foe.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI) || foe.IsInModifiedState(ModifiedStateId.IsRunning));
        }

        [Fact]
        public void R12_TheScriptsWithoutBodiesLoadOnTheirAbilities()
        {
            Avatar hero = Play();
            Dictionary<long, Type> scripts = new Dictionary<long, Type>
            {
                { 132064020524052257, typeof(NetScript) }, { 132000455451765396, typeof(PoisonScript) }, { 131927580859155805, typeof(QuickFeetScript) },
                { 131996170683033102, typeof(PhantomScript) }, { 131927580839740415, typeof(RunAwayScript) }, { 131744273017436252, typeof(ShadowDanceScript) },
                { 131872712087935161, typeof(ShieldChargeScript) }
            };
            foreach (KeyValuePair<long, Type> script in scripts)
            {
                // Stop and the reset of energy to 3 give each cast the same starting point.
                // LastAbilityCasted must then hold exactly one script of the expected type.
                hero.Stop();
                hero.Attributes.Energy = 3;
                hero.UseAbility(Learn(hero, script.Key), null);
                Assert.IsType(script.Value, hero.LastAbilityCasted.Scripts.Single());
            }
        }
    }
}
