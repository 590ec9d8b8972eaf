/*
 * Draws a base texture and then every clothing piece of the given equipment onto whatever RTCamera
 * renders to. Each texture is put on one quad, which is then rendered. The first render clears
 * only depth, and later renders clear nothing. Each piece is therefore drawn over the earlier
 * ones, in equipment order and then piece order. The avatar's clothing system supplies the slot
 * and attachment lookups used for each piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenderClothesToTexture : MonoBehaviour {
    public Camera RTCamera;
    public MeshRenderer MeshQuadToRender;
    public GameObject Gladiator;
    public Texture2D BaseSkin;
    public void Test()
    {
        Gladiator.GetComponent<AvatarClothesSystem>().CreateMaterial_RenderTexture();
    }

    public void RenderTexture(AvatarClothesSystem avatarClothes, Texture2D baseTexture, List<AlsaRa.Server.EquipableItem> equipment, RenderTexture targetTexture)
    {
        MeshQuadToRender.material.mainTexture = baseTexture;
        // Sizes the quad at 1000 pixels per world unit, so a 2048x1024 texture gives a 2.048 by
        // 1.024 quad centred at the origin.
        MeshQuadToRender.transform.localScale = new Vector3(baseTexture.width / 1000.0f, baseTexture.height / 1000.0f, 1.0f);
        MeshQuadToRender.transform.position = new Vector3(0, 0, 0);
        RTCamera.clearFlags = CameraClearFlags.Depth;
        RTCamera.backgroundColor = new Color(0, 0, 0, 0);

        RTCamera.Render();
        // With clearing off from here on, each Render call below keeps what earlier calls drew and
        // layers its piece on top.
        RTCamera.clearFlags = CameraClearFlags.Nothing;
        //render basetexture
        //reder our equipment
        for (int i = 0; i < equipment.Count;i++)
        {

            
            
            EquipmentItemData data = equipment[i].MyData<EquipmentItemData>();
            //Go by slots
            for (int p = 0; p < data.ClothingPieces.Count;p++)
            {
                
                // A piece whose slot the clothing system cannot find is logged and skipped, and
                // the other pieces still render.
                AvatarClothesSystem.SlotWithAttachments slot = avatarClothes.GetSlot(data.ClothingPieces[p].Slot);
                if(slot == null)
                {
                    Debug.Log("failed find slot:"+data.ClothingPieces[p].Slot);
                    continue;//COULD NOT FIND
                }

                Spine.Attachment attachment = null;
                for (int a = 0; a < slot.Attachments.Count; a++)
                {
                    // Takes the first attachment whose name ends with the piece's name. If none
                    // match, attachment stays null and is still passed to GetUV.
                    if(slot.Attachments[a].Name.EndsWith(data.ClothingPieces[p].AttachmentName))
                    {
                        attachment = slot.Attachments[a];
                        break;
                    }
                }
                Vector2 uv = avatarClothes.GetUV(attachment);

                Texture2D clothingTexture = data.ClothingPieces[p].Texture;
                int x = clothingTexture.width;
                int y = clothingTexture.height;

                // Every piece reuses the same quad at the origin, scaled at the same 1000-pixel
                // ratio as the base.
                MeshQuadToRender.material.mainTexture = clothingTexture;
                MeshQuadToRender.transform.localScale = new Vector3(clothingTexture.width / 1000.0f, clothingTexture.height / 1000.0f, 1.0f);
                MeshQuadToRender.transform.position = new Vector3(0, 0, 0);
                RTCamera.Render();
            }
        }
    }
}
