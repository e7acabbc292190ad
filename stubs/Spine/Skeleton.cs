// Stand-in for the Spine runtime's data model (namespace Spine): skeleton data (bones, slots, skins,
// animation names and durations), the posed Skeleton with bones and slots, skins and region, mesh
// and bounding-box attachments, and the texture atlas (pages and regions). Data is built from code
// (SkeletonData.AddBone/AddSlot/AddAnimation, DefaultSkin.SetAttachment, new Atlas(pages, regions));
// there is no JSON/binary loader. Fields the callers read directly are public.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public void Add(T item)
        {
            if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Count * 2));
            Items[Count++] = item;
        }

        // Not in Spine; the painter indexes the list directly.
        public T this[int index]
        {
            get
            {
                if ((uint)index >= (uint)Count) throw new ArgumentOutOfRangeException(nameof(index));
                return Items[index];
            }
        }

        // Grows the list with default items up to index (Spine's tracks list does this).
        internal void ExpandTo(int index)
        {
            while (Count <= index) Add(default(T));
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Holds only a name and a duration; Spine's Animation also carries timelines that pose bones
    /// and slots, so nothing here changes a pose.
    /// </summary>
    public class Animation
    {
        internal Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; private set; }
        public float Duration { get; private set; }
    }

    public class BoneData
    {
        public int index;
        public string name;
        public BoneData parent;
        public float x, y, rotation, scaleX = 1f, scaleY = 1f;

        internal BoneData(int index, string name, BoneData parent)
        {
            this.index = index;
            this.name = name;
            this.parent = parent;
        }
    }

    public class SlotData
    {
        public int index;
        public string name;
        public BoneData boneData;
        public string attachmentName;

        internal SlotData(int index, string name, BoneData boneData)
        {
            this.index = index;
            this.name = name;
            this.boneData = boneData;
        }

        public int Index { get { return index; } }
        public string Name { get { return name; } }
    }

    public class SkeletonData
    {
        public ExposedList<BoneData> bones = new ExposedList<BoneData>();
        public ExposedList<SlotData> slots = new ExposedList<SlotData>();
        public ExposedList<Skin> skins = new ExposedList<Skin>();
        public Skin defaultSkin;
        public ExposedList<Animation> animations = new ExposedList<Animation>();
        // Stand-in only: an empty placeholder data (a SkeletonGraphic with no data asset) makes any
        // skin it is asked for, empty, instead of failing.
        internal bool makesMissingSkins;

        // The data starts with its (empty) "default" skin, as loaded Spine data has.
        public SkeletonData() { defaultSkin = AddSkin("default"); }
        public Skin DefaultSkin { get { return defaultSkin; } }

        // Stand-in builders. Bones are added parents first.
        public BoneData AddBone(string name, string parentName = null, float x = 0f, float y = 0f, float rotation = 0f, float scaleX = 1f, float scaleY = 1f)
        {
            var parent = parentName == null ? null : FindBone(parentName) ?? throw new ArgumentException("Parent bone not found: " + parentName);
            var b = new BoneData(bones.Count, name, parent) { x = x, y = y, rotation = rotation, scaleX = scaleX, scaleY = scaleY };
            bones.Add(b);
            return b;
        }

        public SlotData AddSlot(string name, string boneName, string attachmentName = null)
        {
            var s = new SlotData(slots.Count, name, FindBone(boneName) ?? throw new ArgumentException("Bone not found: " + boneName));
            s.attachmentName = attachmentName;
            slots.Add(s);
            return s;
        }

        internal Skin AddSkin(string name)
        {
            var s = new Skin(name);
            skins.Add(s);
            return s;
        }

        public Animation AddAnimation(string name, float duration)
        {
            var a = new Animation(name, duration);
            animations.Add(a);
            return a;
        }

        BoneData FindBone(string boneName) { foreach (var b in bones) if (b.name == boneName) return b; return null; }
        internal int FindSlotIndex(string slotName) { foreach (var s in slots) if (s.name == slotName) return s.index; return -1; }

        internal Skin FindSkin(string skinName)
        {
            foreach (var s in skins) if (s.Name == skinName) return s;
            return makesMissingSkins && skinName != null ? AddSkin(skinName) : null;
        }

        internal Animation FindAnimation(string animationName) { foreach (var a in animations) if (a.Name == animationName) return a; return null; }
    }

    public abstract class Attachment
    {
        protected Attachment(string name) { Name = name ?? throw new ArgumentNullException(nameof(name)); }
        public string Name { get; private set; }

        // A copy with its own arrays (for SkinUtilities.UnshareSkin).
        internal virtual Attachment Copy() { return (Attachment)MemberwiseClone(); }
    }

    /// <summary>
    /// Spine's RegionAttachment also keeps corner offsets computed by UpdateOffset and a tint
    /// color; this stub has neither.
    /// </summary>
    public class RegionAttachment : Attachment
    {
        public const int BLX = 0, BLY = 1, ULX = 2, ULY = 3, URX = 4, URY = 5, BRX = 6, BRY = 7;
        public float x, y, rotation, scaleX = 1f, scaleY = 1f, width, height;
        public float[] uvs = new float[8];
        public RegionAttachment(string name) : base(name) { }
        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }
        public float Rotation { get { return rotation; } set { rotation = value; } }
        public float ScaleX { get { return scaleX; } set { scaleX = value; } }
        public float ScaleY { get { return scaleY; } set { scaleY = value; } }
        public object RendererObject { get; set; }

        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            if (rotate)
            {
                uvs[URX] = u; uvs[URY] = v2; uvs[BRX] = u; uvs[BRY] = v;
                uvs[BLX] = u2; uvs[BLY] = v; uvs[ULX] = u2; uvs[ULY] = v2;
            }
            else
            {
                uvs[ULX] = u; uvs[ULY] = v2; uvs[URX] = u; uvs[URY] = v;
                uvs[BRX] = u2; uvs[BRY] = v; uvs[BLX] = u2; uvs[BLY] = v2;
            }
        }

        internal override Attachment Copy()
        {
            var c = (RegionAttachment)base.Copy();
            c.uvs = (float[])uvs.Clone();
            return c;
        }
    }

    /// <summary>
    /// Derives straight from Attachment, unlike Spine's MeshAttachment, a VertexAttachment that
    /// also holds vertices, bone weights, triangles and hull data; here only the UV arrays exist.
    /// </summary>
    public class MeshAttachment : Attachment
    {
        public float[] regionUVs = new float[0], uvs = new float[0];
        public MeshAttachment(string name) : base(name) { }
        public object RendererObject { get; set; }
        public float RegionU { get; set; }
        public float RegionV { get; set; }
        public float RegionU2 { get; set; }
        public float RegionV2 { get; set; }

        // Maps the 0..1 region UVs into the atlas region.
        public void UpdateUVs()
        {
            // The region is taken as unrotated, unlike Spine, which turns the mapping for a
            // rotated atlas region. Example: RegionU 0.5, RegionU2 0.75 and a region u of 0.5 give
            // 0.5 + 0.5 * 0.25 = 0.625.
            float u = RegionU, v = RegionV, w = RegionU2 - RegionU, h = RegionV2 - RegionV;
            if (uvs.Length != regionUVs.Length) uvs = new float[regionUVs.Length];
            for (int i = 0; i + 1 < regionUVs.Length; i += 2)
            {
                uvs[i] = u + regionUVs[i] * w;
                uvs[i + 1] = v + regionUVs[i + 1] * h;
            }
        }

        internal override Attachment Copy()
        {
            var c = (MeshAttachment)base.Copy();
            c.regionUVs = (float[])regionUVs.Clone();
            c.uvs = (float[])uvs.Clone();
            return c;
        }
    }

    /// <summary>
    /// Derives straight from Attachment, unlike Spine's BoundingBoxAttachment, a VertexAttachment
    /// whose vertices may be weighted to several bones.
    /// </summary>
    public class BoundingBoxAttachment : Attachment
    {
        // Polygon x,y pairs in the slot bone's local space (unweighted).
        public float[] vertices = new float[0];
        public BoundingBoxAttachment(string name) : base(name) { }
        public float[] Vertices { get { return vertices; } set { vertices = value; } }

        internal override Attachment Copy()
        {
            var c = (BoundingBoxAttachment)base.Copy();
            c.vertices = (float[])vertices.Clone();
            return c;
        }
    }

    public class Skin
    {
        readonly Dictionary<KeyValuePair<int, string>, Attachment> m_attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();
        internal Skin(string name) { Name = name ?? throw new ArgumentNullException(nameof(name)); }
        public string Name { get; private set; }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            if (attachment == null) throw new ArgumentNullException(nameof(attachment));
            m_attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment a;
            m_attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out a);
            return a;
        }

        public void FindAttachmentsForSlot(int slotIndex, List<Attachment> attachments)
        {
            foreach (var e in m_attachments) if (e.Key.Key == slotIndex) attachments.Add(e.Value);
        }

        internal void CopyTo(Skin destination, bool overwrite, bool cloneAttachments)
        {
            foreach (var e in m_attachments)
            {
                if (!overwrite && destination.GetAttachment(e.Key.Key, e.Key.Value) != null) continue;
                destination.SetAttachment(e.Key.Key, e.Key.Value, cloneAttachments ? e.Value.Copy() : e.Value);
            }
        }

        // After a skin change: slots showing an attachment of the old skin get this skin's one of the same name.
        internal void AttachAll(Skeleton skeleton, Skin oldSkin)
        {
            foreach (var e in oldSkin.m_attachments)
            {
                var slot = skeleton.slots.Items[e.Key.Key];
                if (slot.Attachment != e.Value) continue;
                var a = GetAttachment(e.Key.Key, e.Key.Value);
                if (a != null) slot.Attachment = a;
            }
        }
    }

    public class Bone
    {
        public BoneData data;
        public Skeleton skeleton;
        public Bone parent;
        public ExposedList<Bone> children = new ExposedList<Bone>();
        public float x, y, rotation, scaleX, scaleY;
        public float a, b, c, d, worldX, worldY;

        internal Bone(BoneData data, Skeleton skeleton, Bone parent)
        {
            this.data = data;
            this.skeleton = skeleton;
            this.parent = parent;
            SetToSetupPose();
        }

        internal void SetToSetupPose()
        {
            x = data.x;
            y = data.y;
            rotation = data.rotation;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
        }

        // World transform from the local one and the parent's (shear and transform modes ignored).
        internal void UpdateWorldTransform()
        {
            double r = rotation * Math.PI / 180.0;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float la = cos * scaleX, lb = -sin * scaleY, lc = sin * scaleX, ld = cos * scaleY;
            // A root bone's world position is its local x, y; Spine also applies the skeleton's
            // own position and scale here, which this Skeleton lacks.
            if (parent == null)
            {
                a = la; b = lb; c = lc; d = ld;
                worldX = x;
                worldY = y;
                return;
            }
            float pa = parent.a, pb = parent.b, pc = parent.c, pd = parent.d;
            worldX = pa * x + pb * y + parent.worldX;
            worldY = pc * x + pd * y + parent.worldY;
            a = pa * la + pb * lc;
            b = pa * lb + pb * ld;
            c = pc * la + pd * lc;
            d = pc * lb + pd * ld;
        }
    }

    public class Slot
    {
        public SlotData data;
        public Bone bone;
        Attachment m_attachment;

        internal Slot(SlotData data, Bone bone)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
            this.bone = bone ?? throw new ArgumentNullException(nameof(bone));
        }

        public SlotData Data { get { return data; } }
        public Bone Bone { get { return bone; } }
        /// <summary>
        /// A plain setter; Spine's also resets the slot's attachment time and deform values when
        /// the attachment changes.
        /// </summary>
        public Attachment Attachment { get { return m_attachment; } set { m_attachment = value; } }

        internal void SetToSetupPose()
        {
            m_attachment = data.attachmentName == null ? null : bone.skeleton.GetAttachment(data.index, data.attachmentName);
        }
    }

    public class Skeleton
    {
        public SkeletonData data;
        public ExposedList<Bone> bones = new ExposedList<Bone>();
        public ExposedList<Slot> slots = new ExposedList<Slot>();
        public Skin skin;

        internal Skeleton(SkeletonData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
            foreach (var bd in data.bones)
            {
                var parent = bd.parent == null ? null : bones.Items[bd.parent.index];
                var bone = new Bone(bd, this, parent);
                if (parent != null) parent.children.Add(bone);
                bones.Add(bone);
            }
            foreach (var sd in data.slots)
            {
                var slot = new Slot(sd, bones.Items[sd.boneData.index]);
                slots.Add(slot);
            }
            SetSlotsToSetupPose();
            UpdateWorldTransform();
        }

        public SkeletonData Data { get { return data; } }
        public ExposedList<Slot> Slots { get { return slots; } }
        internal Bone RootBone { get { return bones.Count == 0 ? null : bones.Items[0]; } }
        public Skin Skin { get { return skin; } }
        internal Bone FindBone(string boneName) { foreach (var b in bones) if (b.data.name == boneName) return b; return null; }
        public Slot FindSlot(string slotName) { foreach (var s in slots) if (s.data.name == slotName) return s; return null; }
        public int FindSlotIndex(string slotName) { var s = FindSlot(slotName); return s == null ? -1 : s.data.index; }

        public void SetSkin(string skinName)
        {
            var s = data.FindSkin(skinName);
            if (s == null) throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            SetSkin(s);
        }

        // As Spine: with a previous skin, slots showing its attachments switch to the new skin's;
        // without one, slots get the new skin's attachment for their setup-pose name.
        internal void SetSkin(Skin newSkin)
        {
            if (newSkin != null)
            {
                if (skin != null) newSkin.AttachAll(this, skin);
                else
                {
                    foreach (var slot in slots)
                    {
                        var n = slot.data.attachmentName;
                        if (n == null) continue;
                        var a = newSkin.GetAttachment(slot.data.index, n);
                        if (a != null) slot.Attachment = a;
                    }
                }
            }
            skin = newSkin;
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            return GetAttachment(data.FindSlotIndex(slotName), attachmentName);
        }

        // The active skin first, then the default skin.
        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (attachmentName == null) throw new ArgumentNullException(nameof(attachmentName));
            var a = skin?.GetAttachment(slotIndex, attachmentName);
            if (a != null) return a;
            return data.defaultSkin?.GetAttachment(slotIndex, attachmentName);
        }

        public void SetBonesToSetupPose() { foreach (var b in bones) b.SetToSetupPose(); }
        public void SetSlotsToSetupPose() { foreach (var s in slots) s.SetToSetupPose(); }
        internal void SetToSetupPose() { SetBonesToSetupPose(); SetSlotsToSetupPose(); }
        /// <summary>
        /// Runs bones in list order with no constraints; parents still come first because AddBone
        /// only accepts a parent already added. Spine instead follows its update cache, which also
        /// applies IK, transform and path constraints.
        /// </summary>
        internal void UpdateWorldTransform() { foreach (var b in bones) b.UpdateWorldTransform(); }
    }

    public class AtlasPage
    {
        public string name;
        public int width, height;
        public object rendererObject;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public string name;
        public int x, y, width, height;
        public float u, v, u2, v2;
        public int originalWidth, originalHeight;
        public int index;
        public bool rotate;
    }

    public class Atlas : IEnumerable<AtlasRegion>
    {
        readonly List<AtlasPage> m_pages;
        readonly List<AtlasRegion> m_regions;

        /// <summary>
        /// A null list becomes an empty one; Spine's Atlas is read from atlas text with a texture
        /// loader instead.
        /// </summary>
        public Atlas(List<AtlasPage> pages, List<AtlasRegion> regions)
        {
            m_pages = pages ?? new List<AtlasPage>();
            m_regions = regions ?? new List<AtlasRegion>();
        }

        internal List<AtlasPage> Pages { get { return m_pages; } }
        public IEnumerator<AtlasRegion> GetEnumerator() { return m_regions.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
