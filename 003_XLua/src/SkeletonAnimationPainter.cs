/*
 * Spine skeleton painting component built on SkeletonAtlasPainter. Init links the
 * SkeletonAnimation and SkeletonUtility to the base painter and records every atlas material's
 * texture, mask texture and shader in _matCache. It then builds painters from the atlas pages and
 * hides the skeleton's MeshRenderer. StartDraw picks the paint level under the pointer and
 * switches to that level's animation; ClickDraw, Drawing and EndDraw pass straight to the base
 * class. SynchronizeWithMaterial points draw-affix slot attachments at each painter's canvas
 * material. UpdateAtlasesByTextures and UpdateAtlasesByPaths put finished atlas textures onto the
 * cached materials and show the mesh again, and OnDestroy writes the recorded values back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;
using UnityEngine.UI;

public class SkeletonAnimationPainter : SkeletonAtlasPainter
{
    /// <summary>
    /// Fallback animation that SetAnimationByLevel uses when no entry in matchs has the level it is
    /// given.
    /// </summary>
    [Header("Animation Setting")]
    [Tooltip("默认动画")]
    [SerializeField]
    protected AnimationMessage autoMatch;
    /// <summary>
    /// Skin returned by UnshareSkin; it is compared with the skeleton's current skin so that
    /// unsharing runs again whenever the two differ.
    /// </summary>
    private Skin customSkin;

    [Header("Animation Painter")]
    [Header("Target Setting")]
    [Tooltip("网格词缀：判断网格和网格处理")]
    public string meshAffix = "_mesh";
    [Tooltip("检测到层级时，对应动画设置。未设置的层级，按默认处理。")]
    [SerializeField]
    protected List<PaintLevelMatching> matchs = new List<PaintLevelMatching>();
    /// <summary>
    /// One entry for each material of each atlas asset, kept in atlas order; this order becomes the
    /// MeshRenderer's material order in UpdateAtlasesByTextures.
    /// </summary>
    private List<MatCache> _matCache = new List<MatCache>();
    private class MatCache
    {
        public Texture oriTexture;
        public Texture oriMaskTexture;
        public Material mat;
        public Shader oriShader;
    }
    [System.Serializable]
    public class AnimationMessage
    {
        public string animationName = string.Empty;
        public bool loop = true;
        public float timeScale = 1f;
    }

    [System.Serializable]
    public class PaintLevelMatching : AnimationMessage
    {
        /// <summary>
        /// Paint level that this animation entry applies to, compared with the value returned by
        /// CheckLevel.
        /// </summary>
        public int level = -1;
    }

    /// <summary>
    /// InitMatCache records the materials' starting state so that OnDestroy can put it back. The
    /// renderer is hidden here and is turned on again by HidePainters or UpdateAtlasesByTextures.
    /// </summary>
    public void Init()
    {
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        SkeletonUtility skeletonUtility = GetComponent<SkeletonUtility>();
        Init(skeletonAnimation, skeletonUtility, drawAffix, boxAffix);
        InitMatCache();
        InitPainters(_skeletonAnimation.skeletonDataAsset.GetAtlasArray());

        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// 根据点击位置，决定处于的绘画层级。
    /// 根据绘画层级，播放预先设置的绘制动画（如果有的话）
    /// </summary>
    public int StartDraw(Vector3 screenPos, Camera camera = null)
    {
        // The level is found first, then the animation is set, and then SetDrawLevel is called, so
        // that later ClickDraw and Drawing calls paint on that level; the level is also returned
        // to the caller.
        int level = CheckLevel(screenPos, camera);
        SetAnimationByLevel(level);
        SetDrawLevel(level);
        return level;
    }

    public override void ClickDraw(Vector3 screenPos, Camera camera = null)
    {
        base.ClickDraw(screenPos, camera);
    }

    public override void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
    {
        base.Drawing(screenPos, camera, drawOutside);
    }

    public override void EndDraw()
    {
        base.EndDraw();
    }

    public void UndoDraw(out int undoNum, out int redoNum)
    {
        // After the step is taken, the out values give how many undo and redo steps remain.
        PopUndoRecording(out undoNum, out redoNum);
    }

    public void RedoDraw(out int undoNum, out int redoNum)
    {
        PopRedoRecording(out undoNum, out redoNum);
    }

    private void SetAnimationByLevel(int level)
    {
        // If an entry matches, only that entry is used; autoMatch is consulted only when no entry
        // has this level.
        var pa = matchs.Find((p) => { return p.level == level; });
        if (pa != null)
        {
            // Returns early when no name is set or the animation is already playing, so clicking
            // the same level again does not restart it.
            if (string.IsNullOrEmpty(pa.animationName) || _skeletonAnimation.AnimationName == pa.animationName)
                return;
            // loop and timeScale are set before AnimationName because assigning AnimationName
            // starts the animation on track 0 using the current loop value.
            _skeletonAnimation.loop = pa.loop;
            _skeletonAnimation.timeScale = pa.timeScale;
            _skeletonAnimation.AnimationName = pa.animationName;
        }
        else
        {
            if (string.IsNullOrEmpty(autoMatch.animationName) || _skeletonAnimation.AnimationName == autoMatch.animationName)
                return;
            _skeletonAnimation.loop = autoMatch.loop;
            _skeletonAnimation.timeScale = autoMatch.timeScale;
            _skeletonAnimation.AnimationName = autoMatch.animationName;
        }
    }


    /// <summary>
    /// 同步Attachment。默认使用drawAffix词缀机制。
    /// </summary>
    public void SynchronizeWithMaterial(SkeletonAnimation skeletonAnimation = null)
    {
        if (skeletonAnimation == null)
            skeletonAnimation = _skeletonAnimation;
        var skin = skeletonAnimation.Skeleton.Skin;
        // The skin is unshared, with its attachments copied, so the attachment changes below
        // affect this skeleton's copies and not the shared skeleton data.
        if (this.customSkin == null || this.customSkin != skin)
        {
            this.customSkin = skeletonAnimation.skeleton.UnshareSkin(true, true, skeletonAnimation.AnimationState);
        }

        var skeleton = skeletonAnimation.skeleton;
        for (int i = 0; i < skeleton.slots.Count; i++)
        {
            var slot = skeleton.slots[i];

            // Only slots whose names contain drawAffix are changed; when drawAffix is empty,
            // nothing is done.
            if (!string.IsNullOrEmpty(drawAffix) && slot.Data.Name.Contains(drawAffix))
            {
                if (slot.Data.Name.Contains(meshAffix))
                {
                    // The mesh attachment is looked up by name in the skin; it can differ from the
                    // slot's current attachment.
                    string attName = slot.Data.Name.Substring(0, slot.Data.Name.IndexOf(meshAffix));
                    PainterNode cpn = GetPainterNode(attName);
                    if (cpn == null)
                        continue;
                    Material mat = cpn.painter.CanvasMat;
                    if (mat == null)
                        continue;
                    MeshAttachment ma = skeleton.GetAttachment(slot.Data.Index, attName) as MeshAttachment;
                    if (ma != null)
                    {
                        // The painter region's rotate flag is passed along, so the canvas texture
                        // keeps the orientation it had in the atlas.
                        CreateMeshAttachmentByMaterial(slot, ma, mat, cpn.region.rotate);
                    }
                }
                else
                {
                    PainterNode cpn = GetPainterNode(slot.data.name);
                    if (cpn == null)
                        continue;
                    Material mat = cpn.painter.CanvasMat;
                    if (mat == null)
                        continue;
                    // Region slots use whatever attachment is current on the slot, so a slot that
                    // shows no region at this moment is skipped.
                    RegionAttachment ra = slot.Attachment as RegionAttachment;
                    if (ra != null)
                    {
                        CreateRegionAttachmentByMaterial(slot, ra, mat, cpn.region.rotate);
                    }
                }
            }
        }
    }

    public void UnsynchronizeWithMaterial(SkeletonAnimation skeletonAnimation = null)
    {
        if (skeletonAnimation == null)
            skeletonAnimation = _skeletonAnimation;
        // Restores each slot's setup attachment. The unshared skin and any attachments already
        // pointed at a canvas material stay as they are.
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
    }

    public void ShowPainters()
    {
        // Both ShowPainters and HidePainters do nothing without a SkeletonUtility. Showing turns
        // on the bone root, under which the painters live, and hides the mesh; hiding does the
        // reverse.
        if (_skeletonUtility)
        {
            _skeletonUtility.boneRoot.gameObject.SetActive(true);
            this.gameObject.GetComponent<MeshRenderer>().enabled = false;
        }

    }

    public void HidePainters()
    {
        if (_skeletonUtility)
        {
            _skeletonUtility.boneRoot.gameObject.SetActive(false);
            this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

    }

    /// <summary>
    /// Returns null when the material, its texture or the attachment is missing. The UVs 0,1,1,0
    /// span the whole canvas texture, because the region made by CreateRegion covers the entire
    /// texture.
    /// </summary>
    private Material CreateRegionAttachmentByMaterial(Slot slot, RegionAttachment attachment, Material mat, bool rotate)
    {
        if (slot == null || mat == null || mat.mainTexture == null)
            return null;
        if (attachment == null)
            return null;
        attachment.RendererObject = CreateRegion(mat, rotate);
        attachment.SetUVs(0f, 1f, 1f, 0f, rotate);
        return mat;
    }

    /// <summary>
    /// The region is always built without rotation. UpdateUVs then recomputes each vertex's UVs
    /// from the full-texture Region U/V bounds set just above.
    /// </summary>
    private Material CreateMeshAttachmentByMaterial(Slot slot, MeshAttachment attachment, Material mat, bool rotate)
    {
        if (slot == null || mat == null || mat.mainTexture == null)
            return null;
        if (attachment == null)
            return null;
        attachment.RendererObject = CreateRegion(mat, false);
        attachment.RegionU = 0f;
        attachment.RegionV = 1f;
        attachment.RegionU2 = 1f;
        attachment.RegionV2 = 0f;
        attachment.UpdateUVs();
        return mat;
    }

    /// <summary>
    /// Builds a one-page region that spans the whole main texture at its own pixel size. The page
    /// is made from the material, so the renderer draws the attachment with that material.
    /// </summary>
    private AtlasRegion CreateRegion(Material mat, bool rotate)
    {
        if (mat.mainTexture == null)
        {
            return null;
        }
        Texture texture = mat.mainTexture;
        AtlasRegion item = new AtlasRegion
        {
            width = texture.width,
            height = texture.height,
            index = -1,
            originalWidth = texture.width,
            originalHeight = texture.height,
            rotate = rotate,
            u = 0f,
            v = 1f,
            u2 = 1f,
            v2 = 0f,
            x = 0,
            y = 0
        };
        item.page = mat.ToSpineAtlasPage();
        return item;
    }

    /// <summary>
    /// 生成当前绘画图集
    /// </summary>
    public void CreateAtlases(out Texture2D[] altases, out Texture2D[] maskAltases)
    {
        // Writes each painter's canvas and mask into atlas textures; the work is done entirely by
        // the base class.
        WriteAtlasTexture2Ds(out altases, out maskAltases);
    }

    /// <summary>
    /// 初始化应用的材质列表
    /// </summary>
    private void InitMatCache()
    {
        // Falls back to the SkeletonGraphic's data asset when the object has no SkeletonAnimation.
        // Each call appends entries to the cache, so the callers below invoke it only when the
        // cache is empty.
        if (_skeletonAnimation == null)
            _skeletonAnimation = GetComponent<SkeletonAnimation>();
        AtlasAssetBase[] aas;
        if (_skeletonAnimation)
            aas = _skeletonAnimation.SkeletonDataAsset.atlasAssets;
        else
        {
            if (_skeletonGraphic == null)
                _skeletonGraphic = GetComponent<SkeletonGraphic>();
            aas = _skeletonGraphic.SkeletonDataAsset.atlasAssets;
        }
        foreach (AtlasAssetBase aa in aas)
        {
            foreach (Material mat in aa.Materials)
            {
                var pc = new MatCache();
                pc.mat = mat;
                pc.oriTexture = mat.mainTexture;
                // The mask texture is recorded as well, so OnDestroy can restore it after
                // UpdateAtlasesByTextures has replaced it.
                pc.oriMaskTexture = mat.GetTexture("_ParticleMaskTex");
                pc.oriShader = mat.shader;
                _matCache.Add(pc);
            }
        }
    }

    /// <summary>
    /// Matching is by texture name. A cached material takes an atlas only when the atlas name
    /// equals the name of its current main texture; masks, the data asset and the renderer are not
    /// touched.
    /// </summary>
    public void SetAtlases(Texture[] atlases)
    {
        if (atlases == null || atlases.Length == 0)
            return;
        foreach (var pc in _matCache)
        {
            for (int i = 0; i < atlases.Length; i++)
            {
                if (pc.mat.mainTexture.name.Equals(atlases[i].name))
                {
                    pc.mat.mainTexture = atlases[i];
                }
            }
        }
    }

    /// <summary>
    /// 设置应用的材质内容
    /// </summary>

    public void UpdateAtlasesByTextures(Texture2D[] atlases, Texture2D[] maskAtlases)
    {
        if (atlases == null || atlases.Length == 0)
            return;
        // The cache is filled here if it is empty, so atlases can be applied without Init having
        // been called.
        if (_matCache == null || _matCache.Count == 0)
            InitMatCache();//调用材质初始化方法
        if (_skeletonAnimation)
            _skeletonAnimation.SkeletonDataAsset.Clear();//清空SkeletonDataAsset内部记录
        else
            _skeletonGraphic.SkeletonDataAsset.Clear();
        //获取应用中的所有材质
        foreach (var pc in _matCache)
        {
            Texture tex = pc.mat.mainTexture;
            for (int i = 0; i < atlases.Length; i++)
            {
                if (tex && tex.name.Equals(atlases[i].name))
                {
                    pc.mat.mainTexture = atlases[i];
                    // The mask is found by name: for an atlas named body, the mask must be named
                    // body followed by maskAffix.
                    string maskName = atlases[i].name + maskAffix;
                    for (int j = 0; j < maskAtlases.Length; j++)
                    {
                        if (maskAtlases[j] && maskName.Equals(maskAtlases[j].name))
                        {
                            pc.mat.SetTexture("_ParticleMaskTex", maskAtlases[j]);
                            if (_skeletonGraphic)
                            {
                                // A SkeletonGraphic renders with its own material instance, so the
                                // mask and _ParticleTexScale are copied onto that material as
                                // well.
                                Material mat = _skeletonGraphic.materialForRendering;
                                mat.SetTexture("_ParticleMaskTex", maskAtlases[j]);
                                mat.SetVector("_ParticleTexScale", pc.mat.GetVector("_ParticleTexScale"));
                            }
                            break;
                        }
                    }
                    // Each material takes only the first atlas whose name matches.
                    break;
                }
            }
        }

        var mr = GetComponent<MeshRenderer>();
        if (mr == null)
            return;
        var mats = new Material[_matCache.Count];
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i] = _matCache[i].mat;
        }
        // The renderer gets the cached materials in cache order. The painter bone root is then
        // hidden so that the painted skeleton is shown instead of the painters.
        mr.materials = mats;
        if (_skeletonUtility)
            _skeletonUtility.boneRoot.gameObject.SetActive(false);
        mr.enabled = true;
    }

    /// <summary>
    /// Each texture is named after its file name without the extension; for example, body.png
    /// becomes body, which must match the name of a cached material's texture. A path that contains
    /// maskAffix anywhere is treated as a mask.
    /// </summary>
    public void UpdateAtlasesByPaths(string[] paths, bool fixTransparency = false)
    {
        if (paths == null || paths.Length == 0)
            return;
        List<Texture2D> atlases = new List<Texture2D>();
        List<Texture2D> maskAtlases = new List<Texture2D>();
        for (int i = 0; i < paths.Length; i++)
        {
            //加载贴图
            Texture2D tex = Texture2DIO.LoadTexture2DByIO(paths[i]);
            //获取当前路径的文件名
            string name = Path.GetFileName(paths[i]);
            //设定贴图名称
            tex.name = name.Substring(0, name.LastIndexOf('.'));
            // When asked, the loaded texture is passed through Texture2DIO.FixTransparency before
            // it is used.
            Texture2D altas = fixTransparency ? Texture2DIO.FixTransparency(tex) : tex;
            if (paths[i].Contains(maskAffix))
                maskAtlases.Add(altas);
            else
                atlases.Add(altas);
        }
        UpdateAtlasesByTextures(atlases.ToArray(), maskAtlases.ToArray());
    }

    public void SetShader(Shader shader)
    {
        if (shader == null)
            return;
        if (_matCache == null || _matCache.Count == 0)
            InitMatCache();//调用材质初始化方法
        //获取应用中的所有材质
        foreach (var mc in _matCache)
        {
            // Every cached material gets the same shader; the original shader is still in the
            // cache for OnDestroy to restore.
            mc.mat.shader = shader;
        }
    }

    void OnDestroy()
    {//避免修改源资源，记录最初的贴图，在游戏结束后进行还原
        foreach (var pc in _matCache)
        {
            // The shader, main texture and mask are all written back, and the cache is then
            // emptied.
            pc.mat.shader = pc.oriShader;
            pc.mat.mainTexture = pc.oriTexture;
            pc.mat.SetTexture("_ParticleMaskTex", pc.oriMaskTexture);
        }
        _matCache.Clear();
    }
}
