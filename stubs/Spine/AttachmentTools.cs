// Stand-in for spine-unity's AttachmentTools (namespace Spine.Unity.Modules.AttachmentTools): an
// attachment's atlas region, atlas pages over materials, atlas regions copied out of their page
// texture as Texture2D/Sprite, and per-instance skin copies (UnshareSkin).
using UnityEngine;

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentRegionExtensions
    {
        public static AtlasRegion GetRegion(this Attachment attachment)
        {
            if (attachment is RegionAttachment ra) return ra.RendererObject as AtlasRegion;
            if (attachment is MeshAttachment ma) return ma.RendererObject as AtlasRegion;
            return null;
        }
    }

    public static class AtlasUtilities
    {
        public static AtlasPage ToSpineAtlasPage(this Material m)
        {
            var page = new AtlasPage { rendererObject = m, name = m.name };
            var t = m.mainTexture;
            if (t != null)
            {
                page.width = t.width;
                page.height = t.height;
            }
            return page;
        }

        // The region's pixels as Unity sees them: atlas y counts from the top of the page, texture
        // rows from the bottom; a rotated region is stored height x width in the page.
        static Rect UnityRect(AtlasRegion r, int textureHeight)
        {
            int w = r.rotate ? r.height : r.width, h = r.rotate ? r.width : r.height;
            return new Rect(r.x, textureHeight - r.y - h, w, h);
        }

        static Texture2D PageTexture(AtlasRegion r)
        {
            var m = r.page == null ? null : r.page.rendererObject as Material;
            return m == null ? null : m.mainTexture as Texture2D;
        }

        public static Sprite ToSprite(this AtlasRegion ar, float pixelsPerUnit = 100f)
        {
            var tex = PageTexture(ar);
            return tex == null ? null : Sprite.Create(tex, UnityRect(ar, tex.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
        }

        public static Texture2D ToTexture(this AtlasRegion ar, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipmaps = false)
        {
            var src = PageTexture(ar);
            var r = UnityRect(ar, src.height);
            int w = (int)r.width, h = (int)r.height;
            var output = new Texture2D(w, h, textureFormat, mipmaps) { name = ar.name };
            output.SetPixels(src.GetPixels((int)r.x, (int)r.y, w, h));
            output.Apply();
            return output;
        }
    }

    public static class SkinUtilities
    {
        // Puts a copy of the active skin (plus the default skin's entries) with copied attachments
        // on the skeleton, so changes to its attachments stay with this skeleton.
        public static Skin UnshareSkin(this Skeleton skeleton, bool includeDefaultSkin, bool unshareAttachments, AnimationState state = null)
        {
            var clone = new Skin("cloned skin");
            if (includeDefaultSkin && skeleton.data.defaultSkin != null) skeleton.data.defaultSkin.CopyTo(clone, true, unshareAttachments);
            if (skeleton.skin != null) skeleton.skin.CopyTo(clone, true, unshareAttachments);
            skeleton.SetSkin(clone);
            if (state != null) skeleton.SetToSetupPose(); // the pose is the setup pose: no timelines apply
            return clone;
        }
    }
}
