using UnityEngine;

namespace AlsaRa.Server.Triggers
{
    /// <summary>
    /// Puts gladiators made from templates into the arena.
    /// </summary>
    public class SpawnGladiatorTrigger : BaseTrigger
    {
        /// <summary>
        /// A gladiator of the template: the gladiator prefab dressed in the template's look, with
        /// its starting numbers, attacks and abilities, on the faction's side, fought by an AI with
        /// the given tactics (and the ability they name for before an attack). It is placed at the
        /// position, active.
        /// </summary>
        public static GameObject Spawn(GladiatorTemplateData template, Vector3 position, AIGladiatorBehaviourSettings tactics, FactionData faction)
        {
            // The same prefab id is used by WorldStartLocationTrigger for the hero.
            WorldObjectData prefab = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131718268015648527).LoadComponentFromGameObject<WorldObjectData>();
            GameObject instance = ZoneManager.Instance.CreateFromPrefab(prefab.gameObject);
            instance.name = template.name;
            instance.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(template.GeneratedTexture);

            AvatarData data = instance.GetComponent<AvatarData>();
            data.TemplateData = template;
            data.DisplayName = template.DisplayName;
            data.FactionReference = faction;

            Creature creature = instance.GetComponent<Creature>();
            creature.Attributes.CopyFrom(template.StartingAttributes);
            creature.Attributes.WeaponAttackAnimations = template.AttackAnimations;
            creature.transform.position = position;

            foreach (AbilityData ability in template.Abilities)
            {
                creature.CreateAbilityOnFirstAvailableMemorySlot(ability);
            }
            if (tactics.AbilityToUseBeforeAnAttack != null)
            {
                creature.CreateAbilityOnFirstAvailableMemorySlot(tactics.AbilityToUseBeforeAnAttack);
            }

            instance.AddComponent<AIBaseGladiator>().BehaviourSettings = tactics;
            return instance;
        }
    }
}
