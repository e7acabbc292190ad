// Stand-in for spine-unity's components and assets (namespace Spine.Unity): SkeletonDataAsset and
// atlas assets holding code-built data, SkeletonRenderer / SkeletonAnimation (a MeshRenderer beside
// them, nothing is drawn), SkeletonGraphic (a UI Graphic), SkeletonUtility with its bone GameObjects
// and bounding-box colliders, and SkeletonExtensions. Animation states advance in Update by
// Time.deltaTime times the component's timeScale.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public abstract class AtlasAssetBase : ScriptableObject
    {
        public abstract IEnumerable<Material> Materials { get; }
        internal abstract Atlas GetAtlas();
    }

    public class SpineAtlasAsset : AtlasAssetBase
    {
        public Material[] materials = new Material[0];
        [NonSerialized] Atlas m_atlas;

        // Stand-in only: an atlas asset over a code-built atlas; the materials are its pages' rendererObjects.
        public static SpineAtlasAsset Create(Atlas atlas)
        {
            var a = ScriptableObject.CreateInstance<SpineAtlasAsset>();
            a.m_atlas = atlas;
            var mats = new List<Material>();
            foreach (var p in atlas.Pages) if (p.rendererObject is Material m && !mats.Contains(m)) mats.Add(m);
            a.materials = mats.ToArray();
            return a;
        }

        public override IEnumerable<Material> Materials { get { return materials; } }
        internal override Atlas GetAtlas() { return m_atlas; }
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAssetBase[] atlasAssets = new AtlasAssetBase[0];
        [NonSerialized] SkeletonData m_data;

        // Stand-in only: a data asset over code-built skeleton data (there is no JSON loader).
        public static SkeletonDataAsset Create(SkeletonData data, params AtlasAssetBase[] atlasAssets)
        {
            var a = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            a.m_data = data;
            a.atlasAssets = atlasAssets ?? new AtlasAssetBase[0];
            return a;
        }

        /// <summary>
        /// Returns the code-built data as it was given and only logs when there is none.
        /// spine-unity's GetSkeletonData takes a quiet flag and reads the asset's JSON or binary
        /// file.
        /// </summary>
        internal SkeletonData GetSkeletonData()
        {
            if (m_data == null) Debug.LogError("SkeletonDataAsset '" + name + "' has no skeleton data.");
            return m_data;
        }

        public Atlas[] GetAtlasArray()
        {
            var list = new List<Atlas>(atlasAssets.Length);
            foreach (var aa in atlasAssets)
            {
                if (aa == null) continue;
                var a = aa.GetAtlas();
                if (a != null) list.Add(a);
            }
            return list.ToArray();
        }

        // Spine drops its cached data here and reloads it from the source file on the next
        // GetSkeletonData; the code-built data is its own source, so it is kept.
        public void Clear() { }
    }

    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float zSpacing;
        [NonSerialized] internal bool valid;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] readonly Dictionary<Slot, Material> m_customSlotMaterials = new Dictionary<Slot, Material>();
        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public Dictionary<Slot, Material> CustomSlotMaterials { get { return m_customSlotMaterials; } }

        public virtual void Awake()
        {
            if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            Initialize(false);
        }

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            var data = skeletonDataAsset == null ? null : skeletonDataAsset.GetSkeletonData();
            if (data == null) return;
            valid = true;
            skeleton = new Skeleton(data);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] string _animationName;
        public bool loop;
        public float timeScale = 1f;
        [NonSerialized] AnimationState m_state;
        public AnimationState AnimationState { get { Initialize(false); return m_state; } }

        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                var e = m_state.GetCurrent(0);
                return e == null ? null : e.Animation.Name;
            }
            set
            {
                Initialize(false);
                if (_animationName == value && valid)
                {
                    var cur = m_state.GetCurrent(0);
                    if (cur != null && cur.Loop == loop) return;
                }
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) m_state.ClearTrack(0);
                else m_state.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            m_state = null;
            if (!valid) return;
            m_state = new AnimationState(skeleton.data);
            if (!string.IsNullOrEmpty(_animationName)) m_state.SetAnimation(0, _animationName, loop);
        }

        /// <summary>
        /// This Update advances the state and recomputes world transforms, but it never calls
        /// AnimationState.Apply. spine-unity's SkeletonAnimation applies the state to the skeleton
        /// each frame, so whether bones move here depends on AnimationState.Update alone.
        /// </summary>
        public virtual void Update()
        {
            if (!valid) return;
            m_state.Update(Time.deltaTime * timeScale);
            skeleton.UpdateWorldTransform();
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        [NonSerialized] Skeleton m_skeleton;
        [NonSerialized] AnimationState m_state;
        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }
        public Skeleton Skeleton { get { Initialize(false); return m_skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return m_state; } }
        protected override void Awake() { base.Awake(); Initialize(false); }

        // Without a data asset the stand-in gives the graphic an empty skeleton whose data makes any
        // skin asked for (so skin switches by name work on a bare component).
        public void Initialize(bool overwrite)
        {
            if (m_skeleton != null && !overwrite) return;
            var data = skeletonDataAsset == null ? null : skeletonDataAsset.GetSkeletonData();
            if (data == null) data = new SkeletonData { makesMissingSkins = true };
            m_skeleton = new Skeleton(data);
            m_state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation)) m_state.SetAnimation(0, startingAnimation, startingLoop);
        }

        public virtual void Update()
        {
            Initialize(false);
            m_state.Update(Time.deltaTime * timeScale);
            m_skeleton.UpdateWorldTransform();
        }
    }

    public class SkeletonUtility : MonoBehaviour
    {
        public Transform boneRoot;
        [NonSerialized] public List<SkeletonUtilityBone> boneComponents = new List<SkeletonUtilityBone>();
        internal Skeleton Skeleton { get { var r = GetComponent<SkeletonRenderer>(); return r == null ? null : r.Skeleton; } }

        public Transform GetBoneRoot()
        {
            if (boneRoot != null) return boneRoot;
            boneRoot = new GameObject("SkeletonUtility-SkeletonRoot").transform;
            boneRoot.SetParent(transform, false);
            boneRoot.localPosition = Vector3.zero;
            boneRoot.localRotation = Quaternion.identity;
            boneRoot.localScale = Vector3.one;
            return boneRoot;
        }

        // One GameObject per bone under the bone root, mirroring the bone tree.
        public GameObject SpawnHierarchy()
        {
            // Takes no arguments, unlike spine-unity's SpawnHierarchy, which takes a mode and
            // flags for position, rotation and scale.
            var root = Skeleton == null ? null : Skeleton.RootBone;
            if (root == null) return null;
            GetBoneRoot();
            return SpawnBone(root, boneRoot);
        }

        GameObject SpawnBone(Bone bone, Transform parent)
        {
            var go = new GameObject(bone.data.name);
            go.transform.SetParent(parent, false);
            var b = go.AddComponent<SkeletonUtilityBone>();
            b.boneName = bone.data.name;
            RegisterBone(b);
            foreach (var child in bone.children) SpawnBone(child, go.transform);
            return go;
        }

        internal void RegisterBone(SkeletonUtilityBone b)
        {
            if (!boneComponents.Contains(b)) boneComponents.Add(b);
            b.hierarchy = this;
            b.DoUpdate();
        }

        internal void UnregisterBone(SkeletonUtilityBone b) { boneComponents.Remove(b); }

        void LateUpdate()
        {
            foreach (var b in boneComponents.ToArray()) if (b != null) b.DoUpdate();
        }

        /// <summary>
        /// Collider points are the attachment's vertex list read as x,y pairs, with no slot or bone
        /// transform applied, and an odd trailing value is dropped. spine-unity computes the points
        /// through the slot's bone.
        /// </summary>
        public static PolygonCollider2D AddBoundingBoxGameObject(Skeleton skeleton, string skinName, string slotName, string attachmentName, Transform parent, bool isTrigger)
        {
            var skin = string.IsNullOrEmpty(skinName) ? skeleton.data.defaultSkin : skeleton.data.FindSkin(skinName);
            if (skin == null)
            {
                Debug.LogError("Skin " + skinName + " not found!");
                return null;
            }
            var attachment = skin.GetAttachment(skeleton.FindSlotIndex(slotName), attachmentName);
            if (attachment == null)
            {
                Debug.LogFormat("Attachment in slot '{0}' named '{1}' not found in skin '{2}'.", slotName, attachmentName, skin.Name);
                return null;
            }
            var box = attachment as BoundingBoxAttachment;
            if (box == null)
            {
                Debug.LogFormat("Attachment '{0}' was not a Bounding Box.", attachmentName);
                return null;
            }
            var go = new GameObject("[BoundingBox]" + box.Name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            var collider = go.AddComponent<PolygonCollider2D>();
            collider.isTrigger = isTrigger;
            var v = box.vertices;
            var points = new Vector2[v.Length / 2];
            for (int i = 0; i < points.Length; i++) points[i] = new Vector2(v[i * 2], v[i * 2 + 1]);
            collider.SetPath(0, points);
            return collider;
        }
    }

    // A GameObject following one bone: its local transform is the bone's local pose.
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public string boneName;
        [NonSerialized] public Bone bone;
        [NonSerialized] internal SkeletonUtility hierarchy;

        void OnEnable()
        {
            if (hierarchy == null)
            {
                for (var t = transform.parent; t != null && hierarchy == null; t = t.parent) hierarchy = t.GetComponent<SkeletonUtility>();
            }
            if (hierarchy != null) hierarchy.RegisterBone(this);
        }

        void OnDisable()
        {
            if (hierarchy != null) hierarchy.UnregisterBone(this);
        }

        internal void DoUpdate()
        {
            if (bone == null)
            {
                var sk = hierarchy == null ? null : hierarchy.Skeleton;
                if (sk == null || string.IsNullOrEmpty(boneName)) return;
                bone = sk.FindBone(boneName);
                if (bone == null) return;
            }
            transform.localPosition = new Vector3(bone.x, bone.y, 0f);
            transform.localRotation = Quaternion.Euler(0f, 0f, bone.rotation);
            transform.localScale = new Vector3(bone.scaleX, bone.scaleY, 1f);
        }
    }

    public static class SkeletonExtensions
    {
        // The material of the atlas page the attachment's region lies on.
        public static Material GetMaterial(this Attachment a)
        {
            object ro = null;
            if (a is RegionAttachment ra) ro = ra.RendererObject;
            else if (a is MeshAttachment ma) ro = ma.RendererObject;
            var region = ro as AtlasRegion;
            return region?.page?.rendererObject as Material;
        }

        public static Quaternion GetQuaternion(this Bone bone)
        {
            float half = Mathf.Atan2(bone.c, bone.a) * 0.5f;
            return new Quaternion(0f, 0f, Mathf.Sin(half), Mathf.Cos(half));
        }
    }
}
