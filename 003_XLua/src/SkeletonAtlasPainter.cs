/*
 * Builds paintable objects on a Spine skeleton's bones, sends pointer input to them, and copies
 * the painted pixels back into atlas-page textures. CreatePainters goes through every atlas
 * region. A region whose name contains drawAffix gets an empty TexturePainterManager object under
 * the matching SkeletonUtility bone. Other regions get SpriteRenderers, and bounding-box
 * attachments get polygon colliders. InitPainters then sets up each TexturePainterManager from the
 * inspector fields and registers it in _listPainters, the list that the forwarding properties,
 * undo calls and draw calls go through. ClickDraw, Drawing and EndDraw reach either every
 * registered painter or only the level chosen by SetDrawLevel, and WriteAtlasTexture2Ds and
 * ReflashAtlases move pixels between painters and full page textures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using SkeletonPainter;
using UnityEngine.UI;

public class SkeletonAtlasPainter : MonoBehaviour {
    /// <summary>
    /// Links one registered painter to the atlas region it was set up from and to the level parsed
    /// from its name.
    /// </summary>
    public class PainterNode {
        public TexturePainterManager painter;
        public AtlasRegion region;
        /// <summary>
        /// Holds -1 when no level could be parsed, and SetDrawLevel only selects levels of 0 or
        /// more, so such a node is reached only when ignoreLevels is set.
        /// </summary>
        public int level;

        public PainterNode() {}

        public PainterNode(TexturePainterManager painter, AtlasRegion region, int level) {
            this.painter = painter;
            this.region = region;
            this.level = level;
        }
    }

    #region Inspector
    /// <summary>
    /// The four-argument Init overwrites both affixes. An empty drawAffix makes CreatePainters and
    /// WriteAtlasTexture2Ds treat no region as drawable, while InitPainters treats every region as
    /// a candidate.
    /// </summary>
    [Header("Target Setting")]
    [Tooltip("涂抹有效词缀：带有该词缀的骨骼和槽判断为需要涂抹的节点")]
    public string drawAffix = "_draw";
    [Tooltip("区域有效词缀：带有该词缀的骨骼和槽判断为需要涂抹的区域")]
    public string boxAffix = "_box";
    /// <summary>
    /// ReflashAtlases looks for a mask texture named page texture name plus this affix, and
    /// WriteAtlasTexture2Ds names its mask atlases the same way, so output of one can be fed to the
    /// other.
    /// </summary>
    [Tooltip("粒子遮罩有效词缀：粒子遮罩图判断标志， 遮罩图名称为对应图集名 + 词缀")]
    public string maskAffix = "_mask";
    /// <summary>
    /// Sorting layer and order are copied onto SpriteRenderers when they are created and onto
    /// painters in InitPainters. The property setters update only registered painters, not
    /// SpriteRenderers that already exist.
    /// </summary>
    [Header("Paint Canvas Setting")]
    [SerializeField]
    protected string m_sortingLayerName = "Default";
    [SerializeField]
    protected int m_sortingOrder;
    [Tooltip("画布底色")]
    [SerializeField]
    protected Color m_canvasColor = Color.white;
    /// <summary>
    /// InitPainters passes this value to InitPainterType, and the PaintType setter later writes it
    /// to each registered painter's PType.
    /// </summary>
    [Header("Pen Setting")]
    [Tooltip("画笔类型")]
    [SerializeField]
    protected TexturePainterManager.PaintTypes m_paintType = TexturePainterManager.PaintTypes.Line;
    [SerializeField]
    protected Texture[] m_penTextures;
    [SerializeField]
    [Range(0.1f, 5f)]
    protected float m_brushScale = 1f;
    [SerializeField]
    [Range(0.01f, 2f)]
    protected float m_drawLerpDamp = 0.02f;
    [SerializeField]
    protected Color[] m_penColors;
    [SerializeField]
    [Range(0, 100)]
    protected float m_changeRate = 1f;
    [SerializeField]
    protected bool m_drawParticle;
    [SerializeField]
    private Texture m_sourceTex;
    /// <summary>
    /// isAutoInit is only copied to each painter's IsAutoInit in InitPainters. ignoreLevels, when
    /// true, sends draw calls to every registered painter and bypasses the SetDrawLevel selection.
    /// </summary>
    [Header("Auto Setting")]
    [SerializeField]
    protected bool isAutoInit;
    [SerializeField]
    protected bool ignoreLevels;
    [Header("Undo Setting")]
    [Tooltip("最大撤可销次数，0为无限制")]
    [SerializeField]
    private int recordingMaxNum;
    #endregion
    #region Property
    /// <summary>
    /// Set by Init. ClearPainters fills them from components on this GameObject when they are null.
    /// </summary>
    protected SkeletonUtility _skeletonUtility;
    protected SkeletonAnimation _skeletonAnimation;
    protected SkeletonGraphic _skeletonGraphic;

    /// <summary>
    /// The setter moves this GameObject, every registered painter and every SpriteRenderer under
    /// the skeleton utility to the named layer. CreatePainters reads the getter to place new
    /// colliders on the same layer.
    /// </summary>
    public string LayerName {
        get {
            return LayerMask.LayerToName(gameObject.layer);
        }
        set {
            gameObject.layer = LayerMask.NameToLayer(value);
            foreach (PainterNode node in _listPainters) {
                node.painter.LayerName = value;
            }
            var comp = _skeletonUtility.transform.GetComponentsInChildren<SpriteRenderer>();
            foreach (var sp in comp) {
                sp.gameObject.layer = LayerMask.NameToLayer(value);
            }
        }
    }

    /// <summary>
    /// Each setter from here on stores the value and forwards it to every node in _listPainters.
    /// Painters registered later by InitPainters receive the stored value only for the settings
    /// that InitPainters copies.
    /// </summary>
    public string SortingLayerName {
        get {
            return m_sortingLayerName;
        }
        set {
            m_sortingLayerName = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.SortingLayerName = value;
            }
        }
    }

    public int SortingOrder {
        get {
            return m_sortingOrder;
        }
        set {
            m_sortingOrder = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.SortingOrder = value;
            }
        }
    }

    public TexturePainterManager.PaintTypes PaintType {
        get {
            return m_paintType;
        }
        set {
            m_paintType = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.PType = value;
            }
        }
    }

    public Color CanvasColor {
        get {
            return m_canvasColor;
        }
        set {
            m_canvasColor = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.CanvasColor = value;
            }
        }
    }

    public Texture[] PenTextures {
        get {
            return m_penTextures;
        }
        set {
            m_penTextures = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.PenTexs = value;
            }
        }
    }

    /// <summary>
    /// InitPainters does not copy m_drawParticle, so this value reaches a painter only through this
    /// setter after the painter is registered.
    /// </summary>
    public bool DrawParticle {
        get {
            return m_drawParticle;
        }
        set {
            m_drawParticle = value;
            foreach (PainterNode node in _listPainters)
            {
                node.painter.DrawParticle = value;
            }
        }
    }

    public float BrushScale {
        get {
            return m_brushScale;
        }
        set {
            m_brushScale = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.BrushScale = value;
            }
        }
    }

    public float DrawLerpDamp {
        get {
            return m_drawLerpDamp;
        }
        set {
            m_drawLerpDamp = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.DrawLerpDamp = value;
            }
        }
    }

    public Texture SourceTex {
        get {
            return m_sourceTex;
        }
        set {
            m_sourceTex = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.SourceTex = value;
            }
        }
    }

    public Color[] PenColors {
        get {
            return m_penColors;
        }
        set {
            m_penColors = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.PenColors = value;
            }
        }
    }

    public float ChangeRate {
        get {
            return m_changeRate;
        }
        set {
            m_changeRate = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.ChangeRate = value;
            }
        }
    }

    public int RecordingMaxNum {
        get {
            return recordingMaxNum;
        }
        set {
            recordingMaxNum = value;
            foreach (PainterNode node in _listPainters) {
                node.painter.recordingMaxNum = value;
            }
        }
    }

    /// <summary>
    /// Returns the last level accepted by SetDrawLevel, and -1 before any call.
    /// </summary>
    public int LevelCache {
        get {
            return _levelCache;
        }
    }

    public bool IgnoreLevels {
        get {
            return ignoreLevels;
        }
        set {
            ignoreLevels = value;
        }
    }
    #endregion
    #region Variables
    /// <summary>
    /// Filled only by InitPainters and emptied by ClearPainters. Creating painter objects does not
    /// add them here.
    /// </summary>
    private List<PainterNode> _listPainters = new List<PainterNode>();
    #endregion

    #region Method
    private int _levelCache = -1;
    /// <summary>
    /// Holds the nodes of the selected level. SetDrawLevel replaces the list instance with the
    /// result of FindAll instead of refilling it.
    /// </summary>
    private List<PainterNode> _drawNodeCache = new List<PainterNode>();

    /// <summary>
    /// Keeps the affixes currently stored in the fields.
    /// </summary>
    public void Init(SkeletonAnimation skeletonAnimation, SkeletonUtility skeletonUtility) {
        Init(skeletonAnimation, skeletonUtility, drawAffix, boxAffix);
    }

    //初始化绘制设置
    public void Init(SkeletonAnimation skeletonAnimation, SkeletonUtility skeletonUtility, string drawAffix, string boxAffix) {
        // Clearing the selection list means level-filtered draw calls reach no painter until
        // SetDrawLevel fills it again.
        this.drawAffix = drawAffix;
        this.boxAffix = boxAffix;
        _skeletonUtility = skeletonUtility;
        _skeletonAnimation = skeletonAnimation;
        _drawNodeCache.Clear();
    }
    //创建骨骼绘画节点（根据设置好的骨骼和词缀）
    public void CreatePainters() {
        // Uses the skeleton references set by Init or filled in by ClearPainters.
        CreatePainters(_skeletonAnimation, _skeletonUtility);
    }
    //创建骨骼绘画节点
    public void CreatePainters(SkeletonAnimation skeletonAnimation, SkeletonUtility skeletonUtility) {
        if (skeletonAnimation == null || skeletonUtility == null) {
            print("Skeleton is null! Create painters fail.");
            return;
        }
        CreatePainters(skeletonAnimation, skeletonUtility, drawAffix);
    }

    //创建骨骼绘画节点
    public void CreatePainters(SkeletonAnimation skeletonAnimation, SkeletonUtility skeletonUtility, string drawAffix) {
        // A region gets an object only when its slot's bone has one of these SkeletonUtility bone
        // components.
        List<SkeletonUtilityBone> bones = skeletonUtility.boneComponents;
        Atlas[] atlases = skeletonAnimation.skeletonDataAsset.GetAtlasArray();

        // Any missing or empty bone list or atlas array stops the method before anything is
        // created.
        if (bones == null || bones.Count() == 0 || atlases == null || atlases.Length == 0) {
            print("Create painter Error!");
            return;
        }


        //创建painter
        foreach (var atlas in atlases) {
            if (atlas.Count() == 0) {
                continue;
            }
            foreach (var region in atlas) {
                // The region name doubles as the slot name, and later as the attachment name, so
                // each region must share its name with a slot to be used.
                var slot = skeletonAnimation.skeleton.FindSlot(region.name);
                if (slot == null) {
                    print("Slot:" + region.name + " can not found.");
                    continue;
                }
                // Objects are pushed along local z by slot index times zSpacing. For example, slot
                // index 3 with zSpacing 0.01 gives 0.03.
                var slotLocalZ = skeletonAnimation.skeleton.FindSlotIndex(region.name) * skeletonAnimation.zSpacing;

                var bone = slot.bone;
                if (bone == null) {
                    print("Bone:" + slot.data.name + " don`t have bone.");
                    continue;
                }
                // The utility bone is matched by reference to the slot's Bone, not by name.
                var utilityBone = bones.Find(b => b.bone == bone);
                if (utilityBone == null) {
                    print("Bone:" + bone.data.name + " can not found.");
                    continue;
                }
                // Only RegionAttachments pass the cast. Any other attachment type under this name
                // is skipped.
                var att = skeletonAnimation.skeleton.GetAttachment(slot.data.name, region.name) as RegionAttachment;
                if (att == null) {
                    continue;
                }
                if (!string.IsNullOrEmpty(drawAffix) && region.name.Contains(drawAffix)) {
                    // The region pixels are copied into a temporary texture that CreatePainter
                    // receives and that is destroyed right after it returns.
                    Texture2D maskTex = region.ToTexture(TextureFormat.ARGB32, false);
                    // Regions packed turned in the page have region.rotate set, and 90 degrees is
                    // taken off the attachment rotation for them. The object is named after the
                    // attachment, which InitPainters later matches against region names.
                    CreatePainter(
                        skeletonUtility.GetBoneRoot(),
                        utilityBone.transform,
                        att.Name,
                        maskTex,
                        new Vector3(att.X, att.Y, slotLocalZ),
                        Quaternion.Euler(0f, 0f, region.rotate ? (att.rotation - 90f) : (att.rotation)),
                        new Vector3(att.ScaleX, att.ScaleY, 1f)
                    );
                    DestroyImmediate(maskTex);
                }
                else {
                    // Regions without the draw affix become plain sprites built from the region
                    // with 100 passed as pixels per unit, and are placed exactly like painters.
                    CreateSpriteRenderer(
                         skeletonUtility.GetBoneRoot(),
                        utilityBone.transform,
                        att.Name,
                        region.ToSprite(100),
                        new Vector3(att.X, att.Y, slotLocalZ),
                        Quaternion.Euler(0f, 0f, region.rotate ? (att.rotation - 90f) : (att.rotation)),
                        new Vector3(att.ScaleX, att.ScaleY, 1f)
                    );
                }
            }
        }

        print("Painters Create.");

        //创建碰撞器
        var skeleton = skeletonAnimation.skeleton;
        // Uses the active skin, or the skeleton data's default skin when none is set.
        var skin = skeleton.Skin;
        if (skeleton.Skin == null)
            skin = skeleton.Data.DefaultSkin;

        for (int i = 0; i < skeleton.Slots.Count; i++) {
            var slot = skeleton.Slots.Items[i];
            List<Attachment> attLs = new List<Attachment>();
            // Collects every attachment the skin holds for this slot. Each one is offered to
            // AddBoundingBoxGameObject, and results of null are skipped.
            skin.FindAttachmentsForSlot(skeleton.FindSlotIndex(slot.Data.Name), attLs);

            foreach (var att in attLs) {
                // A slot whose bone has no utility bone gets no collider, as it gets no painter above.
                var utilityBone = bones.Find(b => b.bone == slot.Bone);
                if (utilityBone == null) {
                    continue;
                }
                // The last argument makes the PolygonCollider2D a trigger, parented under the
                // slot's utility bone.
                var polygonCollider = SkeletonUtility.AddBoundingBoxGameObject(skeletonAnimation.Skeleton, skin.Name, slot.Data.Name, att.Name, utilityBone.transform, true);

                if (polygonCollider != null) {
                    polygonCollider.gameObject.layer = LayerMask.NameToLayer(LayerName);
                    // Offsets the collider along z by the same slot index times zSpacing used for
                    // painters and sprites.
                    polygonCollider.transform.localPosition += Vector3.forward * skeletonAnimation.Skeleton.FindSlotIndex(slot.Data.Name) * skeletonAnimation.zSpacing;
                }
            }
        }

        print("Collider Create.");
    }

    //创建骨骼绘画贴图sprite
    private void CreatePainter(Transform root, Transform parent, string name, Texture2D maskTex, Vector3 localPosition, Quaternion localRotation, Vector3 localScale) {
        // Scaling compensates for the parent's lossy scale, so the object's world scale is
        // attachment scale times root scale. For example, root scale 2, parent scale 4 and
        // attachment scale 1 give local 0.5 and world 2. The z scale is always 1.
        maskTex.filterMode = FilterMode.Point;
        GameObject go = new GameObject(name);
        var traGo = go.transform;
        traGo.SetParent(parent);
        traGo.localPosition = localPosition;
        traGo.localRotation = localRotation;
        var rScale = root.lossyScale;
        var pScale = parent.lossyScale;
        traGo.localScale = new Vector3(localScale.x * rScale.x / pScale.x, localScale.y * rScale.y / pScale.y, 1);
        go.layer = gameObject.layer;

        // The TexturePainterManager is added without settings; InitPainters finds it by GameObject
        // name and sets it up.
        go.AddComponent<TexturePainterManager>();
    }

    //创建骨骼绘画贴图imageSprite
    private void CreateSpriteRenderer(Transform root, Transform parent, string name, Sprite sprite, Vector3 localPosition, Quaternion localRotation, Vector3 localScale) {
        var go = new GameObject(name);
        var traGo = go.transform;
        traGo.SetParent(parent);
        traGo.localPosition = localPosition;
        traGo.localRotation = localRotation;
        var rScale = root.lossyScale;
        var pScale = parent.lossyScale;
        traGo.localScale = new Vector3(localScale.x * rScale.x / pScale.x, localScale.y * rScale.y / pScale.y, 1);
        // Unlike painters, the SpriteRenderer gets its sprite and sorting settings here, because
        // InitPainters never visits it.
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        go.layer = gameObject.layer;
        sr.sortingLayerName = m_sortingLayerName;
        sr.sortingOrder = m_sortingOrder;
    }

    /// <summary>
    /// Clears the canvas of registered painters only. Painter objects that InitPainters has not
    /// registered are left untouched.
    /// </summary>
    public void ResetPainters() {
        foreach(var node in _listPainters) {
            node.painter.ClearCanvas();
        }
        print("Painters Reset.");
    }


    //清除painter节点、碰撞器和image
    public void ClearPainters()
    {
        if (_skeletonUtility == null)
        {
            _skeletonUtility = gameObject.GetComponent<SkeletonUtility>();
        }
        if (_skeletonAnimation == null)
        {
            _skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();

        }
        //清除绘画节点
        var painters = _skeletonUtility.transform.GetComponentsInChildren<TexturePainterManager>();
        // DestroyImmediate removes the objects at once. With a deferred Destroy, a following
        // CreatePainters or InitPainters in the same frame would still find them through
        // GetComponentsInChildren.
        for (int i = 0; i < painters.Length; i++)
        {
            DestroyImmediate(painters[i].gameObject);
        }
        _listPainters.Clear();
        _drawNodeCache.Clear();

        print("Painters Clear.");

        //清除其他图片
        var sprites = _skeletonUtility.transform.GetComponentsInChildren<SpriteRenderer>();
        // Removes every SpriteRenderer object under the skeleton utility, including any that
        // CreatePainters did not make.
        for (int i = 0; i < sprites.Length; i++)
        {
            DestroyImmediate(sprites[i].gameObject);
        }

        // Removes every PolygonCollider2D object under the skeleton utility, which includes the
        // bounding-box colliders made by CreatePainters.
        var colliders = _skeletonUtility.transform.GetComponentsInChildren<PolygonCollider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            DestroyImmediate(colliders[i].gameObject);
        }

        print("Other Clear.");
    }

    //根据骨骼数据初始化骨骼材质数据（根据设置好的绘制贴图）
    public void InitPainters(Atlas[] atlases) {
        // When no painter objects exist yet they are created first, which relies on the skeleton
        // references from Init.
        var painters = _skeletonUtility.transform.GetComponentsInChildren<TexturePainterManager>();
        if (painters.Length == 0) {
            CreatePainters();
            painters = _skeletonUtility.transform.GetComponentsInChildren<TexturePainterManager>();
        }

        for (int j = 0; j < atlases.Length; j++) {
            var atlas = atlases[j];
            foreach (var region in atlas) {
                // Regions without the draw affix are skipped. With an empty affix, every region is
                // tried.
                if (!string.IsNullOrEmpty(drawAffix) && !region.name.Contains(drawAffix)) {
                    continue;
                }

                // The first painter whose GameObject name equals the region name is set up and
                // registered, and the break stops the search for that region.
                for (int i = 0; i < painters.Length; i++) {
                    if (painters[i].name == region.name) {
                        var painter = painters[i];
                        // The region copy is kept as the painter's MaskTex, and its pixel size
                        // becomes CanvasSize, so it is not destroyed here.
                        Texture2D maskTex = region.ToTexture(TextureFormat.ARGB32, false);
                        painter.SortingLayerName = m_sortingLayerName;
                        painter.SortingOrder = m_sortingOrder;
                        painter.CanvasColor = m_canvasColor;
                        painter.CanvasSize = new Vector2(maskTex.width, maskTex.height);
                        painter.MaskTex = maskTex;
                        painter.SourceTex = m_sourceTex;
                        painter.IsAutoInit = isAutoInit;
                        painter.PenTexs = m_penTextures;
                        painter.BrushScale = m_brushScale;
                        painter.DrawLerpDamp = m_drawLerpDamp;
                        painter.PenColors = m_penColors;
                        painter.ChangeRate = m_changeRate;
                        painter.RecordingMaxNum = recordingMaxNum;
                        painter.InitPainterType(m_paintType);
                        // The painter's level comes from the third underscore-separated token of
                        // its object name. Example: "hair_draw_3" gives level 3, a non-numeric
                        // token or a name with fewer than three tokens stores -1.
                        var arrName = painter.gameObject.name.Split('_');
                        int level = -1;
                        if (arrName.Length > 2 && int.TryParse(arrName[2], out level)) {
                            _listPainters.Add(new PainterNode(painter, region, level));
                        }
                        else {
                            _listPainters.Add(new PainterNode(painter, region, -1));
                        }
                        break;
                    }
                }
            }
        }
    }

    public PainterNode GetPainterNode(string name) {
        foreach (var node in _listPainters) {
            if (node.region.name == name) {
                return node;
            }
        }
        return null;
    }

    //刷新骨骼绘制图集（先清空再创建）
    public void RefreshPainters() {
        ClearPainters();
        CreatePainters();
    }

    /// <summary>
    /// Calls every registered painter. The counts handed back are those of the last painter in the
    /// list, and 0 and 0 when the list is empty.
    /// </summary>
    public void PushRecording(out int undoNum, out int redoNum) {
        int uN = 0;
        int rN = 0;
        foreach (var node in _listPainters) {
            node.painter.PushRecording(out uN, out rN);
        }
        undoNum = uN;
        redoNum = rN;
    }

    /// <summary>
    /// Undoes one step on every registered painter. As with PushRecording, the counts come from the
    /// last painter, or are 0 when none are registered.
    /// </summary>
    public void PopUndoRecording(out int undoNum, out int redoNum) {
        int uN = 0;
        int rN = 0;
        foreach (var node in _listPainters) {
            node.painter.PopUndoRecording(out uN, out rN);
        }
        undoNum = uN;
        redoNum = rN;
    }

    /// <summary>
    /// Redoes one step on every registered painter and reports the last painter's counts, or 0 and
    /// 0 when the list is empty.
    /// </summary>
    public void PopRedoRecording(out int undoNum, out int redoNum) {
        int uN = 0;
        int rN = 0;
        foreach (var node in _listPainters) {
            node.painter.PopRedoRecording(out uN, out rN);
        }
        undoNum = uN;
        redoNum = rN;
    }

    public void SetDrawLevel(int level) {
        // Asking for the current level again does nothing, so strokes in progress are not cut off.
        if(level == _levelCache) {
            return;
        }
        // Ends any stroke on the old selection before switching. For example, going from level 1
        // to level 2 calls EndDraw on the level-1 painters first.
        if(_drawNodeCache.Count > 0) {
            EndDraw();
        }
        _drawNodeCache.Clear();
        // A negative level leaves the selection empty, so level-filtered drawing stops until a
        // level of 0 or more is set.
        if(level >= 0) {
            _drawNodeCache = _listPainters.FindAll(p => p.level == level);
        }
        _levelCache = level;
    }

    //输入设备点击事件（开始绘制到纹理）
    public virtual void ClickDraw(Vector3 screenPos, Camera camera = null) {
        // With ignoreLevels set, every registered painter starts a stroke; otherwise only the
        // nodes picked by SetDrawLevel do.
        if (ignoreLevels) {
            if (_listPainters.Count == 0) {
                return;
            }
            foreach (PainterNode node in _listPainters) {
                node.painter.ClickDraw(screenPos, camera);
            }
        }
        else {
            if (_drawNodeCache.Count == 0) {
                return;
            }
            foreach(var node in _drawNodeCache) {
                node.painter.ClickDraw(screenPos, camera);
            }
        }

    }

    public int CheckLevel(Vector3 screenPos, Camera camera = null) {
        // Falls back to Camera.main when no camera is given.
        if (camera == null) {
            camera = Camera.main;
        }
        var worldPos = camera.ScreenToWorldPoint(screenPos);
        // A ray with zero direction returns the colliders that contain the world point, which
        // includes the trigger boxes made in CreatePainters.
        var hits = Physics2D.RaycastAll(new Vector2(worldPos.x, worldPos.y), Vector2.zero);
        if (hits.Length > 0) {
            foreach (var hit in hits) {
                // Level is read from the third underscore-separated token of the hit box name.
                // With a name like "arm_box_2" the level is 2, and a name with fewer than three
                // tokens gives no level.
                string boxName = hit.collider.gameObject.name;
                // The first hit in array order whose name contains boxAffix and parses decides the
                // level. Hits that fail the test are passed over, and -1 means none matched.
                if (boxName.Contains(boxAffix))
                {
                    var arrName = boxName.Split('_');
                    int level = -1;
                    if (arrName.Length > 2 && int.TryParse(arrName[2], out level))
                    {
                        return level;
                    }
                }
            }
        }
        return -1;
    }

    //输入设备滑动事件（贴图到纹理）
    public virtual void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false) {
        // Passes drawOutside through unchanged, and picks its targets the same way as ClickDraw.
        if (ignoreLevels) {
            if (_listPainters.Count == 0) {
                return;
            }
            foreach (PainterNode node in _listPainters) {
                node.painter.Drawing(screenPos, camera, drawOutside);
            }
         }
        else {
            if (_drawNodeCache.Count == 0) {
                return;
            }
            foreach (var node in _drawNodeCache) {
                node.painter.Drawing(screenPos, camera, drawOutside);
            }
        }
    }

    //输入设备抬起事件（结束贴图到纹理）
    public virtual void EndDraw() {
        // Sends EndDraw either to all painters or only to the selected level, depending on
        // ignoreLevels.
        if (ignoreLevels) {
            if (_listPainters.Count == 0) {
                return;
            }
            foreach (PainterNode node in _listPainters) {
                node.painter.EndDraw();
            }
        }
        else {
            if (_drawNodeCache.Count == 0) {
                return;
            }
            foreach (var node in _drawNodeCache) {
                node.painter.EndDraw();
            }
        }
    }

    //将骨骼绘制的纹理赋到贴图上
    public void SetMaskToSource() {
        // Makes each painter's own MaskTex its SourceTex.
        foreach(PainterNode node in _listPainters) {
            node.painter.SourceTex = node.painter.MaskTex;
        }
    }

    //将骨骼绘制的纹理赋到图集上
    public void SetMaskToRt()
    {
        foreach (PainterNode node in _listPainters)
        {
            // The cast yields null when MaskTex is not a Texture2D, and null is also passed as the
            // second texture.
            node.painter.SetRtFromTex(node.painter.MaskTex as Texture2D, null);
        }
    }

    //刷新已拆分的骨骼贴图
    public void ReflashAtlases(Texture2D[] texture2Ds, Texture2D[] maskTexture2Ds)
    {
        // A page texture matches when its name plus ".png" equals the region's page name. For
        // example, texture "body" matches page "body.png", and its mask must then be named "body"
        // plus maskAffix.
        if (texture2Ds == null || texture2Ds.Length == 0) {
            print("Textures is Null!");
            return;
        }
        // Nodes with no matching page or mask texture are skipped with a message, and the rest are
        // still refreshed.
        foreach (var node in _listPainters) {
            Texture2D tex = null;
            Texture2D maskTex = null;
            AtlasRegion region = node.region;
            
            for (int i = 0; i < texture2Ds.Length; i++) {
                if ((texture2Ds[i].name + ".png").Equals(region.page.name)) {
                    tex = texture2Ds[i];
                    break;
                }
            }
            if (tex == null) {
                print("Texture Error!");
                continue;
            }

            for (int i = 0; i < maskTexture2Ds.Length; i++) {
                if (maskTexture2Ds[i].name.Equals(tex.name + maskAffix)) {
                    maskTex = maskTexture2Ds[i];
                    break;
                }
            }
            if (maskTex == null) {
                print("Mask Texture Error!");
                continue;
            }

            // Unity counts pixel rows from the bottom, while region.y counts from the top. For
            // example, page height 1024, region y 100 and height 50 start the read at row 874.
            if (!region.rotate) {
                // The copies are created with the linear flag set, and the mask copy is RGB24 with
                // no alpha.
                var t = new Texture2D(region.width, region.height, TextureFormat.RGBA32, false, true);
                var ts = tex.GetPixels(region.x, tex.height - region.height - region.y, region.width, region.height);
                t.SetPixels(ts);
                t.Apply();

                var mt = new Texture2D(region.width, region.height, TextureFormat.RGB24, false, true);
                var mts = maskTex.GetPixels(region.x, maskTex.height - region.height - region.y, region.width, region.height);
                mt.SetPixels(mts);
                mt.Apply();

                // Both copies are handed to SetRtFromTex and destroyed right after it returns.
                node.painter.SetRtFromTex(t, mt);

                DestroyImmediate(t);
                DestroyImmediate(mt);
            } else {
                // A turned region occupies height by width pixels in the page, so the read size
                // and offset use the swapped sizes.
                var t = new Texture2D(region.height, region.width, TextureFormat.RGBA32, false, true);
                var ts = tex.GetPixels(region.x, tex.height - region.width - region.y, region.height, region.width);
                t.SetPixels(ts);
                t.Apply();

                var mt = new Texture2D(region.height, region.width, TextureFormat.RGB24, false, true);
                var mts = maskTex.GetPixels(region.x, tex.height - region.width - region.y, region.height, region.width);
                mt.SetPixels(mts);
                mt.Apply();

                node.painter.SetRtFromTex(t, mt);

                DestroyImmediate(t);
                DestroyImmediate(mt);
            }
        }
    }

    //将骨骼绘画信息记录在图集上
    protected void WriteAtlasTexture2Ds( out Texture2D[] arrAtlas, out Texture2D[] arrMaskAtlas)
    {
        // Builds one page texture, plus one mask texture, per atlas. An atlas with no regions
        // leaves null in both arrays.
        Atlas[] atlases = GetSkeletonData(_skeletonAnimation);      
        arrAtlas = new Texture2D[atlases.Length];
        arrMaskAtlas = new Texture2D[atlases.Length];
        //遍历骨骼材质数据
        for (int i = 0; i < atlases.Length; i++) {
            var atlas = atlases[i];
            if (atlas.Count() == 0) {
                continue;
            }
            Texture2D tmpAtlas = null;
            Texture2D tmpMaskAtlas = null;
            foreach (var region in atlas) {
                if (tmpAtlas == null) {
                    // The page is sized from the first region's page and starts fully transparent,
                    // so regions with no painter leave their area clear.
                    tmpAtlas = new Texture2D(region.page.width, region.page.height, TextureFormat.ARGB32, false, false);
                    tmpAtlas.filterMode = FilterMode.Point;
                    var pixels32 = new Color32[region.page.width * region.page.height];
                    for (int j = 0; j < pixels32.Length; j++) {
                        pixels32[j] = Color.clear;
                    }
                    tmpAtlas.SetPixels32(pixels32);
                    // Strips the extension, for example "body.png" becomes "body", so
                    // ReflashAtlases can match the result back to page names.
                    tmpAtlas.name = region.page.name.Substring(0, region.page.name.LastIndexOf('.'));
                }

                if (!string.IsNullOrEmpty(drawAffix) && region.name.Contains(drawAffix)) {
                    var slot = _skeletonAnimation.skeleton.FindSlot(region.name);
                    // The painter is found by slot name. Regions without a slot or a registered
                    // painter leave their block transparent.
                    var node = slot == null ? null : _listPainters.Find(p => p.painter.name == slot.data.Name);
                    if (node == null)   //如果找不到对应的槽点的话，就跳出此次循环
                    {
                        continue;
                    }
                    Texture2D maskTex = region.ToTexture(TextureFormat.ARGB32, false);
                    RenderTexture rt = node.painter.Rt;
                    // ReadPixels reads from the active render texture, so the painter's Rt must be
                    // active here. Active is reset to null once both reads are done.
                    RenderTexture.active = rt;
                    if (!region.rotate) {
                        var tmpTex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false, false);
                        tmpTex.filterMode = FilterMode.Point;
                        tmpTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
                        // The painted pixels are clipped to the region's opaque pixels and blended
                        // over them by Sampling, then written into the region's block in the page.
                        var colors = Sampling(tmpTex, maskTex, region.rotate);
                        tmpAtlas.SetPixels(region.x, tmpAtlas.height - region.y - region.height, region.width, region.height, colors);
                        DestroyImmediate(tmpTex);
                    } else {
                        var tmpTex = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false, false);
                        tmpTex.filterMode = FilterMode.Point;
                        tmpTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
                        var colors = Sampling(tmpTex, maskTex, region.rotate);
                        // Turned regions are written with swapped width and height and the
                        // matching bottom-up offset.
                        tmpAtlas.SetPixels(region.x, tmpAtlas.height - region.y - region.width, region.height, region.width, colors);
                        DestroyImmediate(tmpTex);
                    }



                    // The mask atlas is created the first time a drawable region has a painter and
                    // starts filled with TexturePainter.DMaskC. It stays null for atlases where no
                    // such region exists.
                    if (tmpMaskAtlas == null) {
                        tmpMaskAtlas = new Texture2D(region.page.width, region.page.height, TextureFormat.RGB24, false);
                        var maskColors = new Color[region.page.width * region.page.height];
                        for(int j = 0;j < maskColors.Length; j++) {
                            maskColors[j] = TexturePainter.DMaskC;
                        }
                        tmpMaskAtlas.SetPixels(maskColors);
                        tmpMaskAtlas.name = tmpAtlas.name + maskAffix;
                    }
                    // Only painters that have a PMRt contribute mask pixels; the rest keep the
                    // fill value in their block.
                    if (node.painter.PMRt) {
                        var maskRt = node.painter.PMRt;
                        RenderTexture.active = maskRt;
                        if (!region.rotate) {
                            var tmpTex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false, false);
                            tmpTex.filterMode = FilterMode.Point;
                            tmpTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
                            var maskColors = SamplingMask(tmpTex, maskTex, region.rotate);
                            tmpMaskAtlas.SetPixels(region.x, tmpMaskAtlas.height - region.y - region.height, region.width, region.height, maskColors);
                            DestroyImmediate(tmpTex);
                        } else {
                            var tmpTex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false, false);
                            tmpTex.filterMode = FilterMode.Point;
                            tmpTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
                            var maskColors = SamplingMask(tmpTex, maskTex, region.rotate);
                            tmpMaskAtlas.SetPixels(region.x, tmpMaskAtlas.height - region.y - region.width, region.height, region.width, maskColors);
                            DestroyImmediate(tmpTex);
                        }
                    }

                    RenderTexture.active = null;
                    DestroyImmediate(maskTex);
                } else {
                    // Regions without the draw affix are copied straight from the atlas, turned
                    // ones with swapped sizes.
                    var spriteTex = region.ToTexture(TextureFormat.ARGB32, false);
                    if (!region.rotate) {
                        var colors = spriteTex.GetPixels32();
                        tmpAtlas.SetPixels32(region.x, tmpAtlas.height - region.y - region.height, region.width, region.height, colors);
                    }
                    else {
                        var colors = spriteTex.GetPixels32();
                        tmpAtlas.SetPixels32(region.x, tmpAtlas.height - region.y - region.width, region.height, region.width, colors);
                    }
                    DestroyImmediate(spriteTex);
                }
                // Apply runs after each region, so the page texture is uploaded once per region
                // written.
                tmpAtlas.Apply();
                if (tmpMaskAtlas)
                    tmpMaskAtlas.Apply();
            }
            arrAtlas[i] = tmpAtlas;
            arrMaskAtlas[i] = tmpMaskAtlas;
        }
    }

    /// <summary>
    /// Returns the atlas array of the animation's skeleton data asset.
    /// </summary>
    public static Atlas[] GetSkeletonData(SkeletonAnimation skeletonAnimation)
    {
        return skeletonAnimation.skeletonDataAsset.GetAtlasArray();
    }

    //计算t坐标与origin坐标关系（以origin中心）
    private Vector3 GetRelativePosition(Transform origin, Vector3 position) {
        // The offset is projected onto the origin's right and up axes and divided by its lossy
        // scale, and z is always 0. For example, an unrotated origin at (1,0,0) with scale 2 and
        // position (5,3,0) give (2,1.5,0).
        Vector3 relativePosition = position - origin.position;
        Vector3 nPos = Vector3.zero;
        var scale = origin.lossyScale;
        nPos.x = Vector3.Dot(relativePosition, origin.right.normalized) / scale.x;
        nPos.y = Vector3.Dot(relativePosition, origin.up.normalized) / scale.y;
        return nPos;
    }

    //计算t旋转与origin的角度关系
    private float GetRelativeRoutationZ(Transform orgin, Bone bone, RegionAttachment regionAttachment) {
        // The z difference of the Euler angles is taken with C# %, which keeps the sign, so the
        // result lies between -360 and 360. For example, 30 minus 350 gives -320.
        return ((orgin.rotation.eulerAngles - (bone.GetQuaternion().eulerAngles + new Vector3(0f, 0f, regionAttachment.Rotation))).z) % 360;
    }

    //将MaskTexture的值填入CloneTexture的非透明区域
    private Color[] Sampling(Texture2D sourceTexture2D, Texture2D targetTexture2D, bool attRoutate) {
        // Target pixels with alpha below 0.001 keep the default Color of (0,0,0,0). The other
        // pixels get the source pixel at the same coordinates, blended by ColorMix. The result is
        // row-major in target width, matching the block layout that SetPixels expects.
        Color[] colors = new Color[targetTexture2D.width * targetTexture2D.height];
        if (!attRoutate) {
            for (int i = 0; i < targetTexture2D.height; i++) {
                for (int j = 0; j < targetTexture2D.width; j++) {
                    var compPixel = targetTexture2D.GetPixel(j, i);
                    if (compPixel.a < 0.001f) {
                        continue;
                    }
                    colors[i * targetTexture2D.width + j] = ColorMix(sourceTexture2D.GetPixel(j, i), compPixel);
                }
            }
        }
        else {
            // Visits columns first, but computes the same indices, so the output layout matches
            // the unturned branch.
            for (int j = 0; j < targetTexture2D.width; j++) {
                for (int i = 0; i < targetTexture2D.height; i++) {
                    var compPixel = targetTexture2D.GetPixel(j, i);
                    if (compPixel.a < 0.001f) {
                        continue;
                    }
                    colors[i * targetTexture2D.width + j] = ColorMix(sourceTexture2D.GetPixel(j, i), compPixel);
                }
            }
        }
        return colors;
    }

    //将MaskTexture的值填入CloneTexture的非透明区域
    private Color[] SamplingMask(Texture2D sourceTexture2D, Texture2D targetTexture2D, bool attRoutate) {
        // Opaque target pixels become TexturePainter.MaskC when the source red is above 0.001 and
        // TexturePainter.DMaskC otherwise. Transparent target pixels stay (0,0,0,0).
        Color[] colors = new Color[targetTexture2D.width * targetTexture2D.height];
        if (!attRoutate) {
            for (int i = 0; i < targetTexture2D.height; i++) {
                for (int j = 0; j < targetTexture2D.width; j++) {
                    if (targetTexture2D.GetPixel(j, i).a < 0.001f) {
                        continue;
                    }
                    colors[i * targetTexture2D.width + j] = sourceTexture2D.GetPixel(j, i).r > 0.001f ? TexturePainter.MaskC : TexturePainter.DMaskC;
                }
            }
        }
        else {
            for (int j = 0; j < targetTexture2D.width; j++) {
                for (int i = 0; i < targetTexture2D.height; i++) {
                    if (targetTexture2D.GetPixel(j, i).a < 0.001f) {
                        continue;
                    }
                    colors[i * targetTexture2D.width + j] = sourceTexture2D.GetPixel(j, i).r > 0.001f ? TexturePainter.MaskC : TexturePainter.DMaskC;
                }
            }
        }

        return colors;
    }

    //immediate clone a Texture
    private Texture2D TextureToTexture2D(Texture texture) {
        // The texture is blitted into a temporary render texture and read back into a
        // point-filtered RGBA32 copy.
        var texture2D = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false, false);
        texture2D.filterMode = FilterMode.Point;
        var currentActiveRT = RenderTexture.active;
        var tmp = RenderTexture.GetTemporary(texture.width, texture.height, 0);
        tmp.filterMode = FilterMode.Point;
        Graphics.Blit(texture, tmp);
        RenderTexture.active = tmp;
        texture2D.ReadPixels(new Rect(0, 0, tmp.width, tmp.height), 0, 0);
        texture2D.Apply();
        // The previously active render texture is restored before the temporary one is released,
        // so the caller's render state is unchanged.
        RenderTexture.active = currentActiveRT;
        RenderTexture.ReleaseTemporary(tmp);
        return texture2D;
    }

    //mix color with transparent be 粘贴前景后背景形成的上层颜色 （affect by paintShader's BlendOperation）
    private Color ColorMix(Color src, Color back) {
        // Composites src over back. Alpha is sa + ba - sa*ba, capped at 1, and each channel is
        // back times ba times (1 - sa) plus src times sa. For example, sa 0.5 with red 1 over an
        // opaque back with red 0 gives alpha 1 and red 0.5.
        var mixColor = back;
        mixColor.a = Mathf.Min(src.a + back.a - (src.a * back.a), 1f);
        mixColor.r = (back.r * back.a) * (1 - src.a) + src.r * src.a;
        mixColor.g = (back.g * back.a) * (1 - src.a) + src.g * src.a;
        mixColor.b = (back.b * back.a) * (1 - src.a) + src.b * src.a;
        return mixColor;
    }
    #endregion

}
