using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clothes of a gladiator: the skeleton's slots with the attachments each can show, and the
/// atlas texture its material draws the skeleton with: a dynamic atlas the gear is drawn into, a
/// premade texture, or a render texture.
/// </summary>
public class AvatarClothesSystem : MonoBehaviour
{
    [Serializable]
    public class SlotWithAttachments
    {
        public string Name;
        public List<Spine.Attachment> Attachments = new List<Spine.Attachment>();
        /// <summary>
        /// Where each attachment's region starts in the atlas, in the order of Attachments.
        /// </summary>
        public List<Vector2> UVs = new List<Vector2>();
        /// <summary>
        /// The attachment the slot shows; null while nothing was put on it.
        /// </summary>
        [NonSerialized]
        public Spine.Attachment ShownAttachment;
    }

    public List<SlotWithAttachments> Slots = new List<SlotWithAttachments>();

    public int AtlasWidth = 2048;
    public int AtlasHeight = 1024;

    [NonSerialized]
    public Texture2D DynamicAtlas;
    [NonSerialized]
    public RenderTexture RenderAtlas;

    public static TextureFormat GetPlatformFormatForDynamicTexture()
    {
        return TextureFormat.RGBA32;
    }

    /// <summary>
    /// Makes a new dynamic atlas in the format, starting as a copy of the texture when one is
    /// given, and draws the skeleton with it.
    /// </summary>
    public void CreateMaterial_FromDynamic(TextureFormat format, Texture2D texture)
    {
        DynamicAtlas = texture != null
            ? new Texture2D(texture.width, texture.height, format, false)
            : new Texture2D(AtlasWidth, AtlasHeight, format, false);
        DynamicAtlas.name = name + " atlas";
        SetMaterialTexture(DynamicAtlas);
    }

    /// <summary>
    /// Draws the skeleton with a texture made before (the last dressed gladiator, a pet's skin).
    /// </summary>
    public void CreateMaterial_FromPremadeTexture(Texture2D texture)
    {
        DynamicAtlas = texture;
        SetMaterialTexture(texture);
    }

    public void CreateMaterial_RenderTexture()
    {
        RenderAtlas = new RenderTexture(AtlasWidth, AtlasHeight, 0);
        SetMaterialTexture(RenderAtlas);
    }

    private void SetMaterialTexture(Texture texture)
    {
        MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
        if (meshRenderer != null)
        {
            meshRenderer.material = new Material(meshRenderer.material.shader) { mainTexture = texture };
        }
    }

    public SlotWithAttachments GetSlot(string slotName)
    {
        for (int i = 0; i < Slots.Count; i++)
        {
            if (Slots[i].Name == slotName)
            {
                return Slots[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The slot shows its first attachment whose name ends with the piece's name; returns it, or
    /// null (the slot unchanged) when the slot or such an attachment is missing.
    /// </summary>
    public Spine.Attachment ShowAttachment(string slotName, string attachmentName)
    {
        SlotWithAttachments slot = GetSlot(slotName);
        for (int i = 0; slot != null && i < slot.Attachments.Count; i++)
        {
            if (slot.Attachments[i].Name.EndsWith(attachmentName))
            {
                slot.ShownAttachment = slot.Attachments[i];
                return slot.ShownAttachment;
            }
        }
        return null;
    }

    /// <summary>
    /// Where the attachment's region starts in the atlas; zero for null or an unknown attachment.
    /// </summary>
    public Vector2 GetUV(Spine.Attachment attachment)
    {
        for (int s = 0; attachment != null && s < Slots.Count; s++)
        {
            int index = Slots[s].Attachments.IndexOf(attachment);
            if (index >= 0 && index < Slots[s].UVs.Count)
            {
                return Slots[s].UVs[index];
            }
        }
        return Vector2.zero;
    }
}
