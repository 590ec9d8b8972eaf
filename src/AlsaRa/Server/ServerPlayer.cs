/*
 * Turns player commands into calls on MyAvatar and shows server events on client objects. Most
 * commands return at once while the avatar is in the CannotBeIssuedCommandsFromPlayerOrAI modified
 * state, and movement also returns while it is in DisabledMovement. MyAvatar must be assigned
 * before any command method runs, because each one reads it without a null check.
 */
using UnityEngine;

/// <summary>
/// A Player in the world, transient information
/// </summary>
namespace AlsaRa.Server
{
    public class ServerPlayer
    {
        public Avatar MyAvatar;
        public PlayerStateId MyState { get; set; }
        

        /// <summary>
        /// A blocked or movement-disabled avatar drops the request silently, with no queuing or
        /// feedback.
        /// </summary>
        public void MoveTowardsDirection(Vector2 direction)
        {
            if (this.MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
            {
                return;
            }

            if (this.MyAvatar.IsInModifiedState(ModifiedStateId.DisabledMovement))
            {
                return;
            }

            this.MyAvatar.MoveBasedOnDirection(direction);
        }

        public void StopMoving()
        {
            // This channeling branch runs before the command and movement checks. An avatar
            // channeling an ability flagged CanMoveWhileChanneling is therefore halted, and its
            // last cast notified, even while it cannot be given commands.
            if (this.MyAvatar.State == StateId.UseAbility)
            {
                if (this.MyAvatar.SubState == CreatureSubStateId.Channeling)
                {
                    if (this.MyAvatar.SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
                    {
                        this.MyAvatar.DirectionMovement.StopMoving();

                        if (this.MyAvatar.LastAbilityCasted != null)
                        {
                            this.MyAvatar.LastAbilityCasted.OnStopMovingDuringChanneling();
                        }
                    }
                }
            }

            if (this.MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
            {
                return;
            }

            if (this.MyAvatar.IsInModifiedState(ModifiedStateId.DisabledMovement))
            {
                return;
            }

            // Only the Move and DirectionalMove states are stopped here; any other state is left
            // running.
            if (this.MyAvatar.State == StateId.Move || this.MyAvatar.State == StateId.DirectionalMove)
            {
                this.MyAvatar.Stop(false);
                return;
            }

        }

        public void MakeForwardAttack(CreatureForwardDirectionId? newDirection = null)
        {
            // Only the command block applies here, so DisabledMovement does not prevent a forward
            // attack. A null direction is passed on unchanged.
            if (this.MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
            {
                return;
            }

            this.MyAvatar.AttackForward(true, null, newDirection, null);
        }

        public void UseUltimate()
        {
            if (this.MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
            {
                return;
            }

            this.MyAvatar.CastUltimateAbility();
        }

        public void StopChannelingAbility()
        {
            // Ends the cast only in the UseAbility state with the Channeling sub state, and unlike
            // the other commands it ignores the command block.
            if (this.MyAvatar.State == StateId.UseAbility)
            {
                if (this.MyAvatar.SubState == CreatureSubStateId.Channeling)
                {
                    this.MyAvatar.Stop(false);
                }
            }
        }

        /// <summary>
        /// EntityAPI
        /// </summary>
        public void UseAbility(int slotIndex, ServerAbilityCastTargetData targets)
        {
            // A slot whose ability has TriggersAsCombo other than None counts as a combo and skips
            // the command-block check below. For example, a combo ability in slot 2 is still
            // forwarded while commands are blocked. An empty slot or an index outside
            // MemorizedAbilities counts as non-combo but is still passed to MyAvatar.UseAbility.
            bool isCombo = false;

            MemorizedAbility memorizedAbility = null;
            if ((slotIndex >= 0) && (slotIndex < this.MyAvatar.MemorizedAbilities.Count))
            {
                memorizedAbility = this.MyAvatar.MemorizedAbilities[slotIndex];
                if (memorizedAbility != null)
                {
                    if (memorizedAbility.DataRef.TriggersAsCombo != ComboHotkeyId.None)
                    {
                        isCombo = true;
                    }
                }
            }

            if (!isCombo)
            {
                if (this.MyAvatar.IsInModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI))
                {
                    return;
                }
            }

            this.MyAvatar.UseAbility(slotIndex, targets);


        }

        public void NotifyPresentation(AreaEventDataParams eventData)
        {
            // Switches on Id and casts to the payload class paired with that id, so an event whose
            // Id does not match its class throws at the cast. A speech bubble appears only when
            // the creature's GameObject has a CreatureClientObject. Report messages always speak
            // over the active character taken from InputManager. Any other id is only logged.
            switch (eventData.Id)
            {
                case ServerEventId.CreatureSpeak:
                    {
                        AreaEvent_CreatureSpeakData param = (AreaEvent_CreatureSpeakData)eventData;

                        CreatureClientObject objectRef = param.CreatureRef.GetComponent<CreatureClientObject>();
                        if (objectRef != null)
                        {
                            objectRef.OverheadChatInstance.Speak(param.Message);
                        }
                    }
                    break;
                case ServerEventId.ReportToClientMessage:
                    {
                        ReportToClientMessage_Data param = (ReportToClientMessage_Data)eventData;
                        InputManager.Instance.MyActiveCharacter.GetComponent<AvatarClientObject>().OverheadChatInstance.SpeakShort(param.Message.ToString() );
                    }
                    break;

                default:
                    {
                        Debug.Log("Event from server not handled: " + eventData.Id);
                    }
                    break;
            }
        }

        
    }
}
