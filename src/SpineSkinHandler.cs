/*
 * Swaps the image in one slot of a Spine skeleton for a texture loaded at runtime. Start picks the
 * skeleton and a default shader from whichever Spine component is present, so it has to run before
 * UpdateSlotImage. UpdateSlotImage loads the texture through ResManager and keeps one loaded asset
 * per slot, disposing the one it replaces. CreateAttachmentByTexture then builds a copy of the
 * slot's region or mesh attachment that draws the whole new texture with its own material.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine.Experimental.Rendering;

public class SpineSkinHandler : MonoBehaviour
{
    private Skeleton _skeleton = null;
    private string _shaderName = null;

    /// <summary>
    /// One loaded texture asset per slot name, so a repeated URL is skipped and the old asset can
    /// be disposed on replacement or failure.
    /// </summary>
    Dictionary<string, ResManager.Asset> _dicCachedAsset = new Dictionary<string, ResManager.Asset>();

    private void Start()
    {
        // SkeletonGraphic is checked first; with neither component present the skeleton stays
        // null.
        if (GetComponent<SkeletonGraphic>())
        {
            _skeleton = GetComponent<SkeletonGraphic>().Skeleton;
            _shaderName = "UI/Default";
        }
        else if (GetComponent<SkeletonAnimation>())
        {
            _skeleton = GetComponent<SkeletonAnimation>().Skeleton;
            _shaderName = "Sprites/Default";
        }
    }

    public void UpdateSlotImage(string slotName, string attachmentName, string resUrl, CallbackType.CallbackMaterial callback = null)
    {
        ResManager.Instance.LoadAsset(new ResManager.Asset(resUrl, ResManager.AssetType.Texture), (obj) =>
        {
            Material materialCreated = null;

            // A successful load without a texture changes nothing and reports a null material.
            if (null != obj.texture)
            {
                if (_dicCachedAsset.ContainsKey(slotName))
                {
                    ResManager.Asset oldAsset = _dicCachedAsset[slotName];
                    // Same URL as the cached one: the asset and the slot's image are kept and
                    // nothing new is built. The callback is not called.
                    if (oldAsset.url == resUrl)
                    {
                        //相同图片不做处理
                        return;
                    }
                    else
                    {
                        // The cached flag is cleared before the asset is disposed; the failure
                        // path does the same.
                        oldAsset.cached = false;
                        ResManager.Instance.DisposeAsset(oldAsset);
                        _dicCachedAsset.Remove(slotName);
                    }
                }

                // Resetting the slot to the skin's attachment of that name means the copy below is
                // always built from that attachment, not from an earlier replacement.
                _skeleton.SetAttachment(slotName, attachmentName);

                //更换图片
                _dicCachedAsset[slotName] = obj;

                // This is null when the slot holds neither a region nor a mesh attachment, yet the
                // texture is still recorded as the slot's asset.
                materialCreated = CreateAttachmentByTexture(_skeleton.FindSlot(slotName), obj.texture);
                if (null != materialCreated)
                {
                    materialCreated.mainTexture = obj.texture;
                }

                // Marked cached while it is held in the dictionary.
                obj.cached = true;
            }

            if (null != callback)
            {
                callback(materialCreated);
            }
        }, (obj) =>
        {
            //设置为空
            _skeleton.SetAttachment(slotName, null);

            // On a failed load, the slot is emptied and any texture previously stored for it is
            // released.
            if (_dicCachedAsset.ContainsKey(slotName))
            {
                ResManager.Asset asset = _dicCachedAsset[slotName];
                asset.cached = false;
                ResManager.Instance.DisposeAsset(asset);
                _dicCachedAsset.Remove(slotName);
            }

            if (null != callback)
            {
                callback(null);
            }
        });
    }

    /// <summary>
    /// Builds an unrotated one-page region covering the whole texture and clamped at the edges; for
    /// example, a 256x128 texture gives a 256x128 region on a 256x128 page.
    /// </summary>
    AtlasRegion CreateRegion(Texture2D texture)
    {
        AtlasRegion region = new AtlasRegion
        {
            width = texture.width,
            height = texture.height,
            originalWidth = texture.width,
            originalHeight = texture.height,
            rotate = false,
            page = new AtlasPage()
        };

        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = TextureWrap.ClampToEdge;
        region.page.vWrap = TextureWrap.ClampToEdge;

        return region;
    }

    /// <summary>
    /// Only region and mesh attachments are handled; other types, or an empty slot, give null and
    /// leave the slot unchanged.
    /// </summary>
    public Material CreateAttachmentByTexture(Slot slot, Texture2D texture)
    {
        if (null == slot) return null;

        if (slot.Attachment is RegionAttachment)
        {
            return CreateRegionAttachmentByTexture(slot, texture);
        }
        else if (slot.Attachment is MeshAttachment)
        {
            return CreateMeshAttachmentByTexture(slot, texture);
        }
        else
        {
            return null;
        }
    }

    public Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture)
    {
        RegionAttachment attachment = slot.Attachment as RegionAttachment;

        if (null == attachment || null == texture)
            return null;


        // The copy keeps the original size, offset and transform, so the new image fills the same
        // rectangle; offset is the same array object as the original's.
        RegionAttachment newRegionAttachment = new RegionAttachment(attachment.Name);
        {
            newRegionAttachment.RendererObject = CreateRegion(texture);
            newRegionAttachment.Width = attachment.Width;
            newRegionAttachment.Height = attachment.Height;
            newRegionAttachment.offset = attachment.offset;
            newRegionAttachment.Path = attachment.Path;
            newRegionAttachment.X = attachment.X;
            newRegionAttachment.Y = attachment.Y;
            newRegionAttachment.Rotation = attachment.Rotation;
            newRegionAttachment.ScaleX = attachment.ScaleX;
            newRegionAttachment.ScaleY = attachment.ScaleY;

            // UV corners (0,1) and (1,0) map the full texture onto the quad.
            newRegionAttachment.SetUVs(0, 1, 1, 0, false);
        }

        // Each call creates a new material with the shader chosen in Start; the atlas page's
        // rendererObject is where that material is attached for drawing.
        Material material = new Material(Shader.Find(_shaderName));
        material.mainTexture = texture;

        (newRegionAttachment.RendererObject as AtlasRegion).page.rendererObject = material;

        // Only this slot's attachment is replaced; the skin keeps its original.
        slot.Attachment = newRegionAttachment;

        return material;
    }

    public Material CreateMeshAttachmentByTexture(Slot slot, Texture2D texture)
    {
        MeshAttachment attachment = slot.Attachment as MeshAttachment;

        if (null == attachment || null == texture)
            return null;

        MeshAttachment newMeshAttachment = new MeshAttachment(attachment.Name);
        {
            newMeshAttachment.RendererObject = CreateRegion(texture);
            newMeshAttachment.Path = attachment.Path;
            // Bones, edges, triangles, vertices and region UVs share array references with the
            // original mesh, so the shape and weights stay the same.
            newMeshAttachment.Bones = attachment.Bones;
            newMeshAttachment.Edges = attachment.Edges;
            newMeshAttachment.Triangles = attachment.Triangles;
            newMeshAttachment.Vertices = attachment.Vertices;
            newMeshAttachment.WorldVerticesLength = attachment.WorldVerticesLength;
            newMeshAttachment.HullLength = attachment.HullLength;
            newMeshAttachment.RegionRotate = false;
            newMeshAttachment.RegionU = 0;
            newMeshAttachment.RegionV = 1;
            newMeshAttachment.RegionU2 = 1;
            newMeshAttachment.RegionV2 = 0;
            newMeshAttachment.RegionUVs = attachment.RegionUVs;
            // Because the region spans the whole texture, each stored region UV maps straight onto
            // it; for example, a region UV of (0.5, 0.5) lands at the texture centre.
            newMeshAttachment.UpdateUVs();
        }

        // As with regions, a fresh material is created on each call to hold the texture.
        Material material = new Material(Shader.Find(_shaderName));
        material.mainTexture = texture;

        (newMeshAttachment.RendererObject as AtlasRegion).page.rendererObject = material;

        slot.Attachment = newMeshAttachment;

        return material;
    }
}
