// What the arena's fights need before any scene: the two factions and the prefabs of the
// gladiator and of the effects a fight plays.
using System;
using AlsaRa.Server;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the arena's shared content once and keeps it in static fields: two hostile factions,
    /// a prefab database, the gladiator prefab and the effect prefabs a fight plays. Register does
    /// all the work only while Database is null, so later calls change nothing. It creates the
    /// factions and records them as an enemy pair, builds the gladiator through BuildGladiator, and
    /// registers it under its path and id before the effects are built. Collider, Part and Effect
    /// hang child objects and components on new GameObjects, and Effect registers each effect
    /// prefab under "Prefabs/Effects/".
    /// </summary>
    public static class Arena
    {
        /// <summary>
        /// This id goes both into the prefab's AvatarData and into the database entry, so a lookup
        /// by id and the prefab itself agree.
        /// </summary>
        public const long GladiatorPrefabId = 131718268015648527;
        /// <summary>
        /// The gladiator is registered under this path, and ArenaScene.AddContent and
        /// AbilityContent.Animal pass the same path to Resources.Load.
        /// </summary>
        public const string GladiatorPrefabPath = "Prefabs/Gladiators/Gladiator";

        /// <summary>
        /// The player's side and the side the arena sends against it; they are enemies.
        /// </summary>
        public static FactionData Heroes;
        /// <summary>
        /// The wave manager's FactionRef is set to this side, and the allies are set to Heroes.
        /// </summary>
        public static FactionData Enemies;

        /// <summary>
        /// Null until the first Register, so it also marks whether the arena content has been
        /// built.
        /// </summary>
        public static PrefabDatabase Database;

        public static void Register()
        {
            // ArenaScene.AddContent calls Register on every run, so without this guard the
            // factions, the database and every prefab would be made again.
            if (Database == null)
            {
                Heroes = new FactionData { name = "Heroes" };
                Enemies = new FactionData { name = "Enemies" };
                // FactionsData is new here because its Enemies list gets the one pair on the next
                // line.
                Database = new PrefabDatabase { name = "PrefabDatabase", FactionsData = new FactionRelationshipData() };
                // This single Heroes–Enemies pair is what ArenaScene.AddContent copies into other
                // databases.
                Database.FactionsData.Enemies.Add(new FactionRelationshipData.EnemyPair { FactionA = Heroes, FactionB = Enemies });
                Engine.RegisterResource(GladiatorPrefabPath, Engine.BuildAsset(BuildGladiator));
                Database.Prefabs.Add(new PrefabDatabase.WorldPrefabData { AssetPath = GladiatorPrefabPath, UniqueAssetId = new AssetId(GladiatorPrefabId), PrefabName = "Gladiator" });
                // The returned GameObject is not kept, because RegisterEffects registers each
                // effect prefab itself.
                Engine.BuildAsset(RegisterEffects);
            }
        }

        private static BoxCollider2D Collider(GameObject parent, string name, float width, float height)
        {
            // The child sits at the parent's origin, and isTrigger makes it report overlaps
            // without pushing bodies apart.
            BoxCollider2D box = ArenaScene.At(name, parent, 0, 0).AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = true;
            return box;
        }

        /// <summary>
        /// A gladiator with a sword: its faction is set when it is spawned.
        /// </summary>
        private static GameObject BuildGladiator()
        {
            GameObject root = new GameObject("Gladiator");
            Avatar avatar = root.AddComponent<Avatar>();
            avatar.Attributes.MinDamage = 10;
            avatar.Attributes.MaxDamage = 14;
            // When a shield blocks, it stops between 60 and 80 percent of the damage.
            avatar.Attributes.ShieldDamageBlockPercentageMin = 60;
            avatar.Attributes.ShieldDamageBlockPercentageMax = 80;
            avatar.Attributes.ShieldMaterial = new[] { Kit.Clip("WoodenShieldHit") };
            avatar.Attributes.InitiateAttackClip = Kit.Clip("BattleCry");
            avatar.Attributes.WeaponAttackAnimations = new[] { "attack", "attack2" };

            AvatarData data = root.AddComponent<AvatarData>();
            data.DisplayName = "Gladiator";
            data.UniqueAssetId = new AssetId(GladiatorPrefabId);
            data.AttackAudioTypeSound = AttackAudioType.Gladiator;
            // The hitbox is 0.6 wide and 1.6 tall for horizontal and height checks, and a flat 0.6
            // by 0.4 box is used for vertical reach.
            data.HitboxForHorizontalAndHeight = Collider(root, "Hitbox Horizontal", 0.6f, 1.6f);
            data.HitboxForVertical = Collider(root, "Hitbox Vertical", 0.6f, 0.4f);
            // This collider goes in no field and stays only as a child of the root.
            Collider(root, "Position Collider", 0.3f, 0.2f);
            // "attack" and "attack2" match WeaponAttackAnimations and the templates' attack
            // animations, and "bash" and "rollover" are the specific animations the Stun and Dodge
            // abilities ask for.
            foreach (var animation in new[] { ("idle", 1f), ("walk", 0.8f), ("run", 0.6f), ("attack", 0.6f), ("attack2", 0.7f), ("hurt", 0.4f), ("stunned", 1f), ("flyfall", 0.8f), ("death", 1f), ("surrender", 1f), ("skill", 0.8f), ("bash", 0.6f), ("rollover", 0.6f), ("victory", 2f) })
            {
                data.Animations.Add(new CreatureData.AnimationData { Name = animation.Item1, LengthInSeconds = animation.Item2 });
            }

            AvatarClientObject client = root.AddComponent<AvatarClientObject>();
            client.VisualsRoot = ArenaScene.At("Visuals", root, 0, 0);
            client.VisualsRoot.AddComponent<MeshRenderer>();
            CreatureAnimationClientObject animations = root.AddComponent<CreatureAnimationClientObject>();
            // The skeleton sits on the Visuals child, next to the MeshRenderer added just before
            // it.
            animations.SkeletonRef = client.VisualsRoot.AddComponent<SkeletonAnimation>();
            // The health bar, chat and charges markers sit above the head at heights 1.8, 2.1 and
            // 2.4.
            client.HealthBarInstance = ArenaScene.At("HealthBar", root, 0, 1.8f).AddComponent<HealthBar>();
            GameObject chat = ArenaScene.At("OverheadChat", root, 0, 2.1f);
            // The chat starts hidden and is deactivated before its components are added.
            chat.SetActive(false);
            client.OverheadChatInstance = chat.AddComponent<OverheadChat>();
            client.OverheadChatInstance.TextRef = chat.AddComponent<Text>();
            client.OffensiveChargesUI = ArenaScene.At("OffensiveCharges", root, 0, 2.4f);
            client.OffensiveChargesUI.SetActive(false);
            return root;
        }

        private static GameObject RegisterEffects()
        {
            // The lifetime is 0 here and in every non-timed effect below.
            Effect<VisualEffectClientObject>("BloodDropForever", 0f);
            Effect<VisualEffectClientObject>("ShieldBlockImpactFx", 0.5f);
            Effect<VisualEffectClientObject>("ShieldBashEffect", 0.6f);
            Effect<VisualEffectClientObject>("DefaultShakeEffect", 0.3f);
            GameObject text = Effect<VisualEffectClientObject>("DefaultTextEffect", 1f);
            ArenaScene.At("Text", text, 0, 0).AddComponent<Text>();
            GameObject fear = Effect<OverheadIconEffect>("FearEffect", 0f);
            fear.AddComponent<UIAlphaFader>();
            ArenaScene.At("Icon", fear, 0, 1.9f).AddComponent<Image>();
            // Effect returns the prefab GameObject, so GetComponent fetches the typed component
            // back to fill its part slots.
            BodyPartDismemberEffect gear = Effect<BodyPartDismemberEffect>("BodyDismemberEffect", 0f).GetComponent<BodyPartDismemberEffect>();
            gear.Shield = Part(gear.gameObject, "Shield");
            gear.Weapon = Part(gear.gameObject, "Weapon");
            gear.Helmet = Part(gear.gameObject, "Helmet");
            HeadRollEffect head = Effect<HeadRollEffect>("DecapitateHeadRoll", 0f).GetComponent<HeadRollEffect>();
            head.Head = Part(head.gameObject, "Head");
            // BuildAsset needs a GameObject back, so the last prefab is returned; Register ignores
            // it.
            return head.gameObject;
        }

        private static GameObject Part(GameObject effect, string name)
        {
            GameObject part = ArenaScene.At(name, effect, 0, 0);
            part.AddComponent<MeshRenderer>();
            return part;
        }

        /// <summary>
        /// Registers an effect prefab where VisualEffectsManagement looks for it.
        /// </summary>
        private static GameObject Effect<T>(string name, float lifeTime) where T : IVisualEffect
        {
            GameObject prefab = new GameObject(name);
            T effect = prefab.AddComponent<T>();
            // The lifeTime argument takes effect only when the component is a
            // VisualEffectClientObject or a type derived from it.
            if (effect is VisualEffectClientObject timed)
            {
                timed.LifeTime = lifeTime;
            }
            // Every effect prefab is registered under "Prefabs/Effects/" plus its name, e.g.
            // "Prefabs/Effects/FearEffect".
            Engine.RegisterResource("Prefabs/Effects/" + name, prefab);
            return prefab;
        }
    }
}
