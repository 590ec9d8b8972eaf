/*
 * A thrown arena pickup that shows one of several item models, drops into place and rewards the
 * local player. SetItemType picks the visible model, and DropAt places it above the drop point and
 * starts MakeFadeIn, which lowers it and then marks it ready. Once it is ready, Update checks each
 * frame whether the player's avatar is within PickupDistance and applies the effect for the item
 * type: gold, healing or a statue ability. IgnoreCollisions stops its colliders from hitting other
 * loot under the ground-items root.
 */
using System.Collections;
using System.Collections.Generic;
using AlsaRa.Server.Scripts;
using AlsaRa.Server.Triggers;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class GoldBagLoot : ArenaThrowItemEffect
    {
        public GameObject[] Items;
        public ArenaItemToThrowId ItemType;

        public float PickupDistance;

        public int Gold;

        public float UpSpeed;

        public float VerticalDistance;

        public AudioClip[] PickupSfx;

        public AbilityData StatueAbility;

        private Vector2 DropPosition;

        private void OnDestroy()
        {
            this.enabled = false;
        }

        /// <summary>
        /// Items is indexed by the enum value, so its order must match ArenaItemToThrowId; every
        /// model is hidden, then only the chosen one, now RootObjectParent, is shown again.
        /// </summary>
        public void SetItemType(ArenaItemToThrowId id)
        {
            ItemType = id;
            RootObjectParent = Items[(int) id];
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].SetActive(false);
            }

            RootObjectParent.SetActive(true);
        }

        /// <summary>
        /// Starts the object VerticalDistance above position; MakeFadeIn then brings it down to the
        /// stored DropPosition.
        /// </summary>
        public void DropAt(Vector2 position)
        {
            DropPosition = position;
            this.transform.position = position;
            this.transform.position += new Vector3(0, VerticalDistance, 0f);
            StartCoroutine(MakeFadeIn(VerticalDistance, UpSpeed));
        }

        void Update()
        {
            if (IsReadyToPickup)
            {
                if (SingletonMonoBehaviour<InputManager>.Instance != null)
                {
                    // Distance is measured from the avatar to the visible model, not to this
                    // object's own transform.
                    if (Vector2.Distance(
                        SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.MyAvatar.transform.position,
                        RootObjectParent.transform.position) <= PickupDistance)
                    {
                        // Bag gold goes to the wave manager's arena total, and a "+" text appears
                        // 0.69 units above the avatar.
                        if (ItemType == ArenaItemToThrowId.Bag)
                        {
                            SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>()
                                .ExtraGoldEarnedDuringArena += this.Gold;


                            BaseScript.PlayTextEffect("DefaultTextEffect",
                                SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.MyAvatar.Position +
                                new Vector2(0f, 0.69f), "+" + Gold);
                        }
                        else if (ItemType == ArenaItemToThrowId.Cabbage)
                        {
                            // Cabbage passes 10 and Apple passes 5 to Helper.Percent with the
                            // character's max health; the heal source is null.
                            var healAmount = Helper.Percent(
                                SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>()
                                    .Attributes.MaxHealth, 10);

                            SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>()
                                .Heal(healAmount, null);
                        }
                        else if (ItemType == ArenaItemToThrowId.Apple)
                        {
                            var healAmount = Helper.Percent(
                                SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>()
                                    .Attributes.MaxHealth, 5);

                            SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>()
                                .Heal(healAmount, null);
                        }
                        else if (ItemType == ArenaItemToThrowId.ZeusStatue)
                        {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(
                                SingletonMonoBehaviour<ArenaAudioManager>.Instance.CastUltimate);

                            // The statue spawns a new copy of StatueAbility and fires OnUseAbility
                            // on it, with the player's avatar as both caster and target caster.
                            var ability = SingletonMonoBehaviour<ZoneManager>.Instance
                                .CreateFromPrefabAndGetComponent<Ability>(this.StatueAbility.gameObject);
                            ability.RaiseEvent(GameServerObjectEventId.OnUseAbility,
                                new UseAbilityEventData()
                                {
                                    CasterRef = SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.MyAvatar,
                                    AbilityRef = ability,
                                    Targets = new ServerAbilityCastTargetData()
                                    {
                                        Caster = SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.MyAvatar
                                    }
                                });
                        }


                        // Random.Range with ints excludes the upper bound, so any clip from index
                        // 0 to Length-1 can play; the loot is then destroyed so the pickup happens
                        // once.
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(
                            PickupSfx[Random.Range(0, PickupSfx.Length)]);
                        Destroy(this.gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// For each other GoldBagLoot under GroundItemsRoot, turns off collision between each of
        /// this item's model colliders and that item's floor collider and all its model colliders;
        /// children without the component, and this object itself, are skipped.
        /// </summary>
        public void IgnoreCollisions()
        {
            for (int i = 0; i < SingletonMonoBehaviour<ZoneManager>.Instance.GroundItemsRoot.transform.childCount; i++)
            {
                var otherItem = SingletonMonoBehaviour<ZoneManager>.Instance.GroundItemsRoot.transform.GetChild(i)
                    .GetComponent<GoldBagLoot>();

                if (otherItem == null || otherItem == this)
                {
                    continue;
                }

                for (int j = 0; j < Items.Length; j++)
                {
                    Physics2D.IgnoreCollision(Items[j].GetComponent<Collider2D>(), otherItem.FloorCollider.GetComponent<Collider2D>());
                    for (int k = 0; k < otherItem.Items.Length; k++)
                    {
                        Physics2D.IgnoreCollision(Items[j].GetComponent<Collider2D>(), otherItem.Items[k].GetComponent<Collider2D>());
                    }
                } 
            }
        }

        IEnumerator MakeFadeIn(float height, float speed)
        {
            // Unscaled time keeps the drop moving when Time.timeScale changes; the length is
            // 1/speed seconds, so an UpSpeed of 2 gives 0.5 s.
            float timeStarted = Time.unscaledTime;
            float timeLength = 1 / speed;

            while (Time.unscaledTime - timeStarted < timeLength)
            {
                float newHeight = Interpolations.GetValue(height, 0, InterpolationTypeId.BackEaseIn, timeStarted,
                    timeLength);
                // Position is rebuilt from DropPosition each frame, and the eased height (from
                // height down to 0, BackEaseIn) is added on top, so no offset builds up.
                this.transform.position = DropPosition;
                this.transform.position += new Vector3(0, newHeight, 0f);
                yield return null;
            }


            // After the drop, the item snaps to the ground, is flagged ready, adds Gold to the
            // campaign's Dinari, refreshes the gold display, shows the amount and is destroyed.
            this.transform.position = DropPosition;
            IsReadyToPickup = true;
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari += Gold;
            SingletonMonoBehaviour<UIGame>.Instance.UpdateGold();
            BaseScript.PlayTextEffect("DefaultTextEffect", DropPosition + new Vector2(0f, 1f), Gold.ToString());
            Destroy(this.gameObject);
        }
    }
}
