/*
 * Drives the game's core combat, movement, ability, notice, pooling and tooltip code through a
 * test host, one fixed frame at a time. Each test gets a new instance, so the constructor's engine
 * reset, fresh temp data folder, scene registration, Arena load and first frame give every test a
 * freshly loaded arena. The helpers spawn gladiators from the arena prefab, turn seconds into
 * whole frames, compare positions within 0.01 and build ability prefabs at run time. Tests place
 * creatures, act on them, run frames and then assert on states, health, positions, events and
 * shown text.
 */
using System.Collections.Generic;
using System.IO;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Every timing check counts in these 1/60 s frames; Run turns seconds into a number of
        /// them.
        /// </summary>
        private const float Step = 1f / 60f;

        public CoreTests()
        {
            // Reset comes before the data path and scene load so nothing from an earlier test's
            // engine carries over.
            Engine.Reset();
            // A new unique temp folder per test, so one test never reads files another test wrote.
            Application.persistentDataPath = Directory.CreateTempSubdirectory("core").FullName;
            Scenes.Register();
            Engine.LoadScene("Arena");
            // One frame lets the loaded scene start before the test acts on it.
            Engine.RunFrame(Step);
        }

        private static Avatar Spawn(FactionData faction, float x, CreatureForwardDirectionId facing = CreatureForwardDirectionId.Right)
        {
            // The gladiator comes from the same prefab path the arena uses; the faction, set next,
            // decides which side it fights for.
            Avatar avatar = ZoneManager.Instance.CreateFromPrefab(Resources.Load<GameObject>(Arena.GladiatorPrefabPath)).GetComponent<Avatar>();
            avatar.CreatureDataRef.FactionReference = faction;
            avatar.Position = new Vector2(x, 0);
            // Heroes at 0 facing right and enemies at 1 facing left start face to face, one unit
            // apart.
            avatar.FaceDirection(facing);
            return avatar;
        }

        private static void Run(float seconds)
        {
            // Rounding rather than truncating keeps 0.8 s at 48 frames even if the float quotient
            // lands just under 48; zero or negative seconds run no frame.
            for (int frame = (int)System.Math.Round(seconds / Step); frame > 0; frame--)
            {
                Engine.RunFrame(Step);
            }
        }

        private static void Near(Vector2 expected, Vector2 actual)
        {
            // The 0.01 tolerance absorbs float drift from frame-by-frame movement; on failure the
            // message shows both vectors.
            Assert.True(Vector2.Distance(expected, actual) < 0.01f, expected + " != " + actual);
        }

        /// <summary>
        /// An ability prefab of the given scripts, each with its data.
        /// </summary>
        private static AbilityData AbilityPrefab<TScript, TData>(bool passive, System.Action<TData> tune) where TScript : BaseScript where TData : BaseScriptData
        {
            AbilityData data = null;
            // BuildAsset runs the lambda, which sets data, so the method returns the AbilityData
            // component of the prefab just built.
            Engine.BuildAsset(() =>
            {
                GameObject prefab = new GameObject(typeof(TScript).Name);
                data = prefab.AddComponent<AbilityData>();
                // Only passive abilities change CastMethod; active ones keep the component's
                // default.
                if (passive)
                {
                    data.CastMethod = SuperAbilityCastMethodId.Passive;
                }
                data.UseSpecificAnimation = "rollover";
                prefab.AddComponent<Ability>();
                prefab.AddComponent<TScript>();
                // tune gets the freshly added data component before the prefab is returned, so
                // callers set distances or speeds in place.
                tune(prefab.AddComponent<TData>());
                return prefab;
            });
            return data;
        }

        /// <summary>
        /// Attacks once and waits until the attack is over.
        /// </summary>
        private static void Strike(Creature attacker)
        {
            attacker.AttackForward(true, null, null, null);
            // 0.8 s is 48 frames, the wait the tests use for one whole attack to land and end.
            Run(0.8f);
        }

        [Fact]
        public void R3_TwoHostileGladiatorsFightToADeath()
        {
            Avatar hero = Spawn(Arena.Heroes, 0);
            Avatar enemy = Spawn(Arena.Enemies, 1, CreatureForwardDirectionId.Left);
            List<DeathEventData> deaths = new List<DeathEventData>();
            // The world event catches a death on either side, whoever wins.
            ZoneManager.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnAfterDeath, (who, args) => deaths.Add((DeathEventData)args));

            // Both attack every frame for at most 3600 frames (60 s). The loop stops after the
            // frame in which the first death is recorded, so Assert.Single also checks that only
            // one death event fired.
            for (int frame = 0; frame < 60 * 60 && deaths.Count == 0; frame++)
            {
                hero.AttackForward(true, null, null, null);
                enemy.AttackForward(true, null, null, null);
                Engine.RunFrame(Step);
            }

            DeathEventData death = Assert.Single(deaths);
            Creature winner = death.Killer;
            Assert.Equal(StateId.Dead, death.DeadUnit.State);
            Assert.Equal(0f, death.DeadUnit.Attributes.Health);
            Assert.NotEqual(StateId.Dead, winner.State);
            Assert.True(death.DeadUnit.ShieldWeaponDropFx.activeSelf && death.DeadUnit.BloodDropFxForever.activeSelf);
            Assert.Equal("death", death.DeadUnit.GetComponent<CreatureAnimationClientObject>().SkeletonRef.state.Current.Animation);
        }

        [Fact]
        public void R3_AKillingBlowRaisesItsEventsInOrder()
        {
            Avatar hero = Spawn(Arena.Heroes, 0);
            Avatar enemy = Spawn(Arena.Enemies, 1, CreatureForwardDirectionId.Left);
            // A second hero stands at 1.2, behind the enemy, while the blow lands; it is not
            // subscribed.
            Spawn(Arena.Heroes, 1.2f);
            // One health point makes the next hit a killing blow.
            enemy.Attributes.Health = 1;
            Engine.RunFrame(Step);
            List<string> heard = new List<string>();
            // Every event id is subscribed on both creatures, so heard keeps the full order in
            // which each raises them; the enemy's state changes also record the new state.
            foreach (GameServerObjectEventId id in System.Enum.GetValues(typeof(GameServerObjectEventId)))
            {
                hero.SubscribeEvent(id, (who, args) => heard.Add("hero " + id));
                enemy.SubscribeEvent(id, (who, args) => heard.Add("enemy " + id + (id == GameServerObjectEventId.StateJustChanged ? " " + ((StateChangedEventData)args).NewState : "")));
            }
            ZoneManager.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnAfterDeath, (who, args) => heard.Add("world OnAfterDeath"));
            // By the time the attacker's after-attack event fires, its single defender must
            // already be Dead.
            hero.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, (who, args) => Assert.Equal(StateId.Dead, Assert.Single(((PerformBasicAttackEventData)args).DefenderRef).State));

            Strike(hero);

            // Death, with its world event, completes inside the damage step, before the
            // receive-side after events and the attacker's own after-attack event.
            Assert.Equal(new[] { "hero StateJustChanged", "hero OnBeforePerformBasicAttack", "enemy OnBeforeReceiveBasicAttackFromEnemy",
                "hero OnBeforeIApplyDamageSourceToEnemy", "enemy OnHealthModified", "enemy OnBeforeDeath", "enemy StateJustChanged Dead",
                "enemy OnAfterDeath", "world OnAfterDeath", "enemy OnAfterReceiveDamageSource", "enemy OnAfterReceiveBasicAttackFromEnemy",
                "hero OnAfterPerformBasicAttack", "hero StateJustChanged" }, heard);
        }

        [Fact]
        public void R3_BlockDodgeAndCriticalStrike()
        {
            Avatar hero = Spawn(Arena.Heroes, 0);
            Avatar enemy = Spawn(Arena.Enemies, 1, CreatureForwardDirectionId.Left);
            // The damage bonus stays on for all three strikes below.
            hero.Attributes.TotalBonusPercentDamage = 50;

            // A block facing the attacker lets through 20..40 % of 15..21 damage and is not hurt.
            enemy.AddModifiedState(ModifiedStateId.Blocking);
            Strike(hero);
            // Worked range: the most let through is 21 × 0.4 = 8.4 and the least is 15 × 0.2 = 3,
            // so health ends between 91.6 and 97.
            Assert.InRange(enemy.Attributes.Health, 100 - 21 * 0.4f, 100 - 15 * 0.2f);
            // A blocked hit leaves the enemy Stopped, not Hurt.
            Assert.Equal(StateId.Stopped, enemy.State);

            // Piercing goes through the block; a critical strike doubles the damage.
            enemy.Attributes.Health = 100;
            // The handler runs before the attack resolves and adds both modifiers to that attack's
            // data.
            OnEvenTriggeredDelegate pierceAndCrit = (who, args) => ((PerformBasicAttackEventData)args).DamageModifiers.AddRange(new[] { DamageSourceModifierId.PiercesBlock, DamageSourceModifierId.CriticalStrike });
            hero.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, pierceAndCrit);
            hero.AttackForward(true, null, null, null);
            Run(0.4f);
            // Doubling 15..21 gives 30..42, so health lands between 58 and 70 while the enemy is
            // still Hurt.
            Assert.InRange(enemy.Attributes.Health, 100 - 42f, 100 - 30f);
            Assert.Equal(StateId.Hurt, enemy.State);
            // The hurt state and the attack finish before the next part.
            Run(0.5f);

            // A dodge takes nothing.
            enemy.Attributes.Health = 100;
            // The pierce handler comes off, so the third strike is a plain one.
            hero.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, pierceAndCrit);
            // The enemy adds itself to the dodgers before the attack lands, so the whole hit is
            // skipped.
            enemy.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, (who, args) => ((PerformBasicAttackEventData)args).CreaturesWhoDodgedAttack.Add(enemy));
            Strike(hero);
            Assert.Equal(100f, enemy.Attributes.Health);
        }

        [Fact]
        public void R4_AFighterBlocksAsItsSettingsSayForTheSideItsFoeIsOnWhileIdleOrMovingAndNear()
        {
            Avatar hero = Spawn(Arena.Heroes, 0f);
            // The foe keeps the default facing, right, so the hero at 0 is behind it.
            Avatar foe = Spawn(Arena.Enemies, 1f);
            AIBaseGladiator ai = foe.gameObject.AddComponent<AIBaseGladiator>();
            ai.BehaviourSettings.BlockAttacksFromFront_WhenIdle = true;
            // Only the front setting is on and the hero is behind, so no block starts.
            ai.BlockIfSettingsSay(hero);
            Assert.False(foe.IsInModifiedState(ModifiedStateId.Blocking));

            ai.BehaviourSettings.BlockAttacksFromBehind_WhenIdle = true;
            // With the behind setting on, the foe blocks and turns left to face the hero; the
            // second call shows a repeat does not switch it off.
            ai.BlockIfSettingsSay(hero);
            ai.BlockIfSettingsSay(hero);
            Assert.True(foe.IsInModifiedState(ModifiedStateId.Blocking));
            Assert.Equal(CreatureForwardDirectionId.Left, foe.ForwardDirection);

            foe.Move(new Vector2(1f, 2f));
            // Moving, the foe is not idle, so the idle settings give no block and the one it held
            // is dropped.
            ai.BlockIfSettingsSay(hero);
            Assert.False(foe.IsInModifiedState(ModifiedStateId.Blocking));
            foe.Stop();
            hero.Position = new Vector2(-2f, 0f);
            // Stopped again, but with the hero moved to x = −2 it no longer blocks.
            ai.BlockIfSettingsSay(hero);
            Assert.False(foe.IsInModifiedState(ModifiedStateId.Blocking));
        }

        [Fact]
        public void R3_MovementPushesKnockdownAndModifiedStates()
        {
            Avatar hero = Spawn(Arena.Heroes, 0);
            hero.AddModifiedState(ModifiedStateId.IsRunning);
            hero.AddModifiedState(ModifiedStateId.IsRunning);
            hero.RemoveModifiedState(ModifiedStateId.IsRunning);
            // Two adds and one remove still leave IsRunning set.
            Assert.True(hero.IsInModifiedState(ModifiedStateId.IsRunning));

            // 2.5 speed + 3 bonus, held at most 4 by the tighter clamp: the 12 long path takes 3 s.
            hero.ExtraMovementBonus.Add(new MovementBonusModifierData { Amount = 3 });
            hero.MaxMovementSpeedRequiredClamps.Add(new MovementBonusModifierData { Amount = 5 });
            hero.MaxMovementSpeedRequiredClamps.Add(new MovementBonusModifierData { Amount = 4 });
            // The path runs (0,0) → (4,0) → (4,−4) → (0,−4). At 4 units/s, 1.5 s covers 6 units,
            // ending halfway down the second leg at (4,−2).
            hero.Move(new Vector2(0, -4), new List<Vector3> { new Vector3(4, 0, 0), new Vector3(4, -4, 0) });
            Run(1.5f);
            Assert.Equal(StateId.Move, hero.State);
            Near(new Vector2(4, -2), hero.Position);
            // MovingTo holds the final target, not the current waypoint.
            Assert.Equal(new Vector2(0, -4), hero.MovementController.MovingTo);
            // 3.1 s in all passes the 3 s the path needs, so the hero has stopped at the target,
            // facing left from the last leg.
            Run(1.6f);
            Assert.Equal(Creature.StateId.Stopped, hero.State);
            Near(new Vector2(0, -4), hero.Position);
            Assert.Equal(CreatureForwardDirectionId.Left, hero.ForwardDirection);

            hero.PushDirection(new Vector2(2, 0), 4, 1, PushbackType.StunPushback, 1f);
            Run(0.5f);
            // Half a second after the push the hero has moved one unit right and is stunned; by
            // 1.1 s it is Stopped again.
            Near(new Vector2(1, -4), hero.Position);
            Assert.Equal(StateId.Stunned, hero.State);
            Run(0.6f);
            Assert.Equal(StateId.Stopped, hero.State);

            hero.FlyFall(null, 0.5f, new Vector2(-1, 0), 2, 1, 0.5f);
            Run(0.4f);
            // The fall has not landed at 0.4 s but has by 0.6 s; the hero is still stunned half a
            // second later.
            Assert.False(hero.FlyFallHasLanded);
            Run(0.2f);
            Assert.True(hero.FlyFallHasLanded);
            Run(0.5f);
            Assert.Equal(StateId.Stunned, hero.State);
        }

        [Fact]
        public void R3_ACastMakesAFreshAbilityWithItsOwnerLevelAndTheStatesBeforeIt()
        {
            Avatar hero = Spawn(Arena.Heroes, 0);
            // A roll whose Distance is 1 and RunDistance is 3, given at level 1 to the first free
            // memory slot.
            hero.CreateAbilityOnFirstAvailableMemorySlot(AbilityPrefab<RollDodgeScript, RollDodgeScriptData>(false, d => { d.Distance = 1; d.RunDistance = 3; d.Speed = new[] { 1f, 2f }; }), 1);
            // One frame so the new ability is in place before it is used.
            Engine.RunFrame(Step);

            List<UseAbilityEventData> casts = new List<UseAbilityEventData>();
            hero.SubscribeEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, (who, args) => casts.Add((UseAbilityEventData)args));
            // IsRunning is set only around the call, so the cast's CastState shows the states
            // taken at cast time, not later ones.
            hero.AddModifiedState(ModifiedStateId.IsRunning);
            hero.UseAbility(0, null);
            hero.RemoveModifiedState(ModifiedStateId.IsRunning);
            Ability roll = Assert.Single(casts).AbilityRef;
            Assert.True(roll.CreatureOwnerRef == hero && roll.Level == 1 && casts[0].CastState.Contains(ModifiedStateId.IsRunning));
            Assert.Equal(StateId.UseAbility, hero.State);
            Assert.True(hero.IsInModifiedState(ModifiedStateId.RollDodge));
            Run(0.4f);
            // Unity's bool conversion on the ability is false once the instance has been
            // destroyed, 0.4 s later.
            Assert.False(roll);
            Assert.Equal(StateId.Stopped, hero.State);
            // x near 3 matches RunDistance rather than Distance, the hero having been running at
            // the cast.
            Assert.InRange(hero.Position.x, 2.8f, 3.4f);
        }

        [Fact]
        public void R18_ServerNoticesShowOverTheirCreatures()
        {
            // 3.5 s lets the player's avatar appear before it is read.
            Run(3.5f);
            Avatar enemy = Spawn(Arena.Enemies, 3);
            ServerPlayer player = InputManager.Instance.PlayerRef;
            Avatar hero = player.MyAvatar;

            player.NotifyPresentation(new AreaEvent_CreatureSpeakData { CreatureRef = enemy.gameObject, Message = "Ave!" });
            // This notice names no creature; it is shown over the player's own avatar as its enum
            // name.
            player.NotifyPresentation(new ReportToClientMessage_Data { Message = ReportToClientMessage_Data.MessageId.AlreadyMemorized });
            Run(1f);
            Assert.Equal("Ave!", enemy.GetComponent<CreatureClientObject>().OverheadChatInstance.TextRef.text);
            Assert.True(hero.GetComponent<AvatarClientObject>().OverheadChatInstance.isActiveAndEnabled);
            // Two seconds in, the hero's notice has hidden while the enemy's speech still shows.
            Run(1f);
            Assert.False(hero.GetComponent<AvatarClientObject>().OverheadChatInstance.isActiveAndEnabled);
            Assert.True(enemy.GetComponent<CreatureClientObject>().OverheadChatInstance.isActiveAndEnabled);
            Assert.Equal("AlreadyMemorized", hero.GetComponent<AvatarClientObject>().OverheadChatInstance.TextRef.text);
        }

        [Fact]
        public void X2_PoolsHelpersLookUpsAndDamageArithmetic()
        {
            VariablePools.VariablePool<Creature> pool = new VariablePools.VariablePool<Creature>();
            List<Creature> list = pool.Get();
            list.Add(Spawn(Arena.Heroes, 0));
            // Release empties the list and the next Get hands back the same instance.
            pool.Release(list);
            Assert.Same(list, pool.Get());
            Assert.Empty(list);

            // Grid cell (1,1) maps to world (1.84, 0).
            Assert.Equal(new Vector2(1.84f, 0), GameServerHelpers.GetGridCellWorldCoordinates(1, 1));
            // An index equal to the count is out of bounds, while −1 against an empty list is not.
            Assert.True(GameServerHelpers.IsOutOfBounds(3, new int[3]));
            Assert.False(GameServerHelpers.IsOutOfBounds(-1, new List<int>()));

            PrefabDatabase database = GameDataManager.Instance.PrefabDatabaseRef;
            // A lookup by id, by AssetId and by path all give the same prefab; an unknown id gives
            // null.
            Assert.Same(database.GetPrefab(Arena.GladiatorPrefabId), database.GetPrefab(new AssetId(Arena.GladiatorPrefabId)));
            Assert.Same(database.GetPrefab(Arena.GladiatorPrefabPath), database.GetPrefab(Arena.GladiatorPrefabId));
            Assert.Null(database.GetPrefab(1L));

            // CompletedAndWillAutoExit counts as completed gameplay; PressSpaceToHeadToExit does
            // not.
            GameServer.Instance.State = GameServer.StateId.CompletedAndWillAutoExit;
            Assert.True(GameServer.Instance.IsGameCompletedInTermsOfGameplay());
            GameServer.Instance.State = GameServer.StateId.PressSpaceToHeadToExit;
            Assert.False(GameServer.Instance.IsGameCompletedInTermsOfGameplay());

            // Worked value: 10 + 2 = 12, plus 50 % is 18, less 25 % is 13.5.
            Assert.Equal(13.5f, new DamageSourceEventArgs(10) { FlatDamageModifier = 2, PercentDamageModifier = 50, DamageReductionPercent = 25 }.FinalDamageToApply);
        }

        [Fact]
        public void X3_BoundOverheadIconFollowsFadesOutAndIsRecycled()
        {
            Avatar hero = Spawn(Arena.Heroes, 0);
            GameObject fear = BaseScript.PlayVisualEffect("FearEffect", hero);
            // Once bound, the icon moves with the hero.
            fear.GetComponent<IVisualEffect>().BindToObject(hero.gameObject);
            hero.Position = new Vector2(2, 1);
            Run(0.5f);
            Assert.Equal(new Vector3(2, 1, 0), fear.transform.position);
            Assert.Equal(UIAlphaFader.StateId.Visible, fear.GetComponent<UIAlphaFader>().State);

            fear.GetComponent<IVisualEffect>().FadeAndStop();
            Run(0.1f);
            // Fading takes more than 0.1 s but is done, and the icon inactive, by 0.4 s.
            Assert.True(fear.activeSelf);
            Run(0.3f);
            Assert.False(fear.activeSelf);
            // Playing the same effect again reuses the inactive object.
            Assert.Same(fear, BaseScript.PlayVisualEffect("FearEffect", hero));
        }

        [Fact]
        public void R13_TooltipsCastChecksAndHitRange()
        {
            GameObject go = new GameObject("Scripts");
            AmplifyDamageScriptData amplify = go.AddComponent<AmplifyDamageScriptData>();
            amplify.AmountInPercent = 10;
            // With only a percentage set, the text ends with "damage amplification".
            Assert.Equal("+10% damage amplification", amplify.GetTooltipDescription());
            amplify.AmountInRawDamage = 5;
            amplify.DamageType = new[] { DamageType.Physical, DamageType.Divine };
            // Once raw damage and types are set, the type names stand where "damage" was.
            Assert.Equal("+10% +5 Physical, Divine amplification", amplify.GetTooltipDescription());
            ThrowSpearScriptData spear = go.AddComponent<ThrowSpearScriptData>();
            Assert.Equal("\n武 器 伤 害 ： 100%", spear.GetTooltipDescription());
            spear.DamageFlat = 7;
            // Setting DamageFlat replaces the 100% in the text with 7.
            Assert.Equal("\n武 器 伤 害 ： 7", spear.GetTooltipDescription());
            ShieldBashScriptData bash = go.AddComponent<ShieldBashScriptData>();
            bash.StunLength = new[] { 1f, 2f };
            Assert.Equal("\n持 续 时 间 ： 1/2秒 \nRange: 1", bash.GetTooltipDescription());
            // Level values are joined with "/", each followed by the suffix.
            Assert.Equal("10%/20%", bash.GetLevelBasedNumbers(new[] { 10, 20 }, "%"));

            AbilityData ability = go.AddComponent<AbilityData>();
            go.AddComponent<ShieldPushbackScriptData>().RangeToEnterToTrigger = 2.5f;
            // The hit range comes from the ShieldPushback data on the same GameObject as the
            // ability.
            Assert.Equal(2.5f, ability.GetMaxHitRange());
            go.AddComponent<PassiveRunScriptData>();
            Avatar hero = Spawn(Arena.Heroes, 0);
            // With PassiveRun data present, a standing hero cannot cast; once moving it can,
            // unless it is in RollDodge.
            Assert.False(ability.CanBeCastedAtAll(hero));
            hero.Move(new Vector2(3, 0));
            Assert.True(ability.CanBeCastedAtAll(hero));
            hero.AddModifiedState(ModifiedStateId.RollDodge);
            Assert.False(ability.CanBeCastedAtAll(hero));
        }
    }
}
