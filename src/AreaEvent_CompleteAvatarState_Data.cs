/*
 * Carries a full snapshot of one creature: its asset and id, hair and facial hair choices,
 * position, primary and sub state, memory slot count, and equipped items.
 */
using System.Collections.Generic;

public class AreaEvent_CompleteAvatarState_Data : AreaEventDataParams
{
    public override ServerEventId Id
    {
        get
        {
            return ServerEventId.CompleteAvatarState;
        }
    }

    public AssetId AssetId;

    public ClientServerUniqueId CreatureId;

    public AvatarHairColorId HairColor;
    public AvatarHairId HairType;

    public AvatarFaciaHairId FacialHairType;
    public AvatarHairColorId FacialHairColor;

    public float X;
    public float Y;

    public StateId PrimaryState;
    public CreatureSubStateId SecondaryState;

    public int MemorySlots;

    /// <summary>
    /// Created empty rather than null, so readers can loop over it without a null check.
    /// </summary>
    public List<Item_Data> Equipment = new List<Item_Data>();

    public class Item_Data
    {
        public AssetId AssetId;
        public ClientServerUniqueId IdentifierId;
    }
}
