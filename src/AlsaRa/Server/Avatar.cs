using System;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// A gladiator: a creature with hair, an ultimate ability, and a player when it is the hero.
    /// </summary>
    [Serializable]
    public class Avatar : Creature
    {
        [NonSerialized]
        public ServerPlayer PlayerRef;

        public AvatarHairId HairType;
        public AvatarFaciaHairId FacialHairType;

        /// <summary>
        /// The slot of the ultimate, outside the memorized abilities; it is cast once a match.
        /// </summary>
        [NonSerialized]
        public MemorizedAbility UltimateAbility = new MemorizedAbility();

        /// <summary>
        /// Walks the way of the stick, within the arena's bounds, while free to move, facing that
        /// way. While channeling an ability that allows moving, it walks without leaving the cast.
        /// </summary>
        public void MoveBasedOnDirection(Vector2 direction)
        {
            if (State == global::StateId.UseAbility && SubState == CreatureSubStateId.Channeling && SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
            {
                if (LastAbilityCasted != null)
                {
                    LastAbilityCasted.OnMoveDuringChanneling();
                }
            }
            else if (State == global::StateId.Stopped || State == global::StateId.Move || State == global::StateId.DirectionalMove)
            {
                MovementController.StopMoving();
                if (State != global::StateId.DirectionalMove)
                {
                    ChangeState(global::StateId.DirectionalMove);
                    GetComponent<CreatureAnimationClientObject>().Walk(IsInModifiedState(global::ModifiedStateId.IsRunning));
                }
            }
            else
            {
                return;
            }
            DirectionMovement.BeginMove();
            DirectionMovement.UpdateDirection(direction);
            FaceDirectionBasedOnPoint(Position + direction);
        }

        /// <summary>
        /// Casts the ultimate, once, when the arena's crowd favours the hero enough to call the
        /// gods; the crowd's ultimate timer then runs, longer with the amulet of time for the gods.
        /// </summary>
        public void CastUltimateAbility()
        {
            ArenaCrowndManager crowd = ArenaCrowndManager.Instance;
            if (!UsedUltimate && (crowd == null || crowd.HasEnoughFavorToCallGods()) && CastAbility(UltimateAbility, new ServerAbilityCastTargetData() { Caster = this }))
            {
                UsedUltimate = true;
                AudioManager.Instance.PlaySfx(ArenaAudioManager.Instance.CastUltimate);
                if (crowd != null)
                {
                    PlayerProfile.CampaignData campaign = PlayerProfile.Instance.ActiveCampaign;
                    if (campaign != null && campaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraTimeForGods))
                    {
                        crowd.UltimateMaxTime += AmuletStoreBuilding.GetExtraTimeForGodsForAmulet();
                    }
                    crowd.IsUltimateActiveTimer = crowd.UltimateMaxTime;
                }
            }
        }
    }
}
