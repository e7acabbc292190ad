/*
 * Hosts one painter component picked by PaintTypes, keeps its settings, and keeps texture
 * snapshots for undo and redo. Choosing a type through PType or InitPainterType adds the matching
 * TexturePainter component, destroys the one made before, copies stored settings into it, calls
 * its Init and reads back the render textures and canvas material it made. Each settings property
 * stores its value and forwards it to the current painter when one exists. Drawing calls pass
 * through and do nothing without a painter. Undo and redo copy snapshots into the textures of
 * CanvasMat, so that material must be set before they run.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SkeletonPainter {
    public class TexturePainterManager : MonoBehaviour {
        /// <summary>
        /// 画笔类型
        /// </summary>
        public enum PaintTypes {
            /// <summary>
            /// Any value without its own case, None included, makes PType and InitPainterType
            /// destroy the current painter and leave none.
            /// </summary>
            None = 0,       //无
            Line = 1,       //粒子线
            GlitterLine = 2,//闪烁粒子线
            Scribble = 3,   //涂鸦画笔（平滑画线）
            SequenceImage = 4, //序列帧图片
            Bucket = 5,        //油漆桶
            Spray = 6,      //喷漆
        }

        /// <summary>
        /// One undo snapshot: Main holds a copy of the drawing texture and Mask a copy of the
        /// particle mask. The node owns both textures, so once Destroy has run its fields are null
        /// and it must not be copied back.
        /// </summary>
        class CacheNode {
            public Texture2D Main;
            public Texture2D Mask;
            public CacheNode() { }
            public CacheNode(Texture2D main, Texture2D mask) {
                Main = main; Mask = mask;
            }
            /// <summary>
            /// Unity's bool check skips textures that are unset or already destroyed, so a second
            /// call does nothing.
            /// </summary>
            public void Destroy() {
                if (Main) {
                    Object.DestroyImmediate(Main);
                    Main = null;
                }
                if (Mask) {
                    Object.DestroyImmediate(Mask);
                    Mask = null;
                }
            }
        }

        #region 序列化
        /// <summary>
        /// 枚举显示画笔类型
        /// </summary>
        [SerializeField]
        [Header("Type Setting")]
        private PaintTypes _pType;
        /// <summary>
        /// 画笔实例
        /// </summary>
        [SerializeField]
        private ITexturePainter _iPainter;
        /// <summary>
        /// recordingMaxNum caps how many snapshots _renderCache holds; PushRecording drops the
        /// oldest to make room, and 0 or any negative value means no limit.
        /// </summary>
        [Header("Undo Setting")]
        [Tooltip("最大撤可销次数，0为无限制")]
        public int recordingMaxNum = 0;
        /// <summary>
        /// 是否已经初始化
        /// </summary>
        private bool m_inited = false;

        #endregion



        #region  属性定义 Painter的字段 
        /// <summary>
        /// 屏幕元素显示的图层
        /// </summary>
        public string LayerName {
            // Reads and writes the GameObject's layer by name; unlike the properties below it is
            // not forwarded to the painter.
            get { return LayerMask.LayerToName(gameObject.layer); }
            set { gameObject.layer = LayerMask.NameToLayer(value); }
        }

        /// <summary>
        /// Each property below keeps a serialized field that the next painter creation copies in,
        /// and also pushes a change straight into the live painter when there is one.
        /// </summary>
        [SerializeField]
        #region 字段
        [Header("Interface Setting")]
        private string sortingLayerName = "Default";
        /// <summary>
        /// 精灵层级索引
        /// </summary>
        public string SortingLayerName {
            get { return sortingLayerName; }
            set {
                sortingLayerName = value;
                if (_iPainter != null)
                    _iPainter.SortingLayerName = value;
            }
        }

        [SerializeField]
        private int sortingOrder = 0;
        /// <summary>
        /// 精灵图层索引
        /// </summary>
        public int SortingOrder {
            get { return sortingOrder; }
            set {
                sortingOrder = value;
                if (_iPainter != null)
                    _iPainter.SortingOrder = value;
            }
        }


        [SerializeField]
        private Vector2 canvasSize = Vector2.one * 100;
        /// <summary>
        /// 画布大小
        /// </summary>
        public Vector2 CanvasSize {
            get { return canvasSize; }
            set {
                canvasSize = value;
                if (_iPainter != null)
                    _iPainter.CanvasSize = value;
            }
        }

        [SerializeField]
        private Color canvasColor = Color.white;
        /// <summary>
        /// 画布颜色
        /// </summary>
        public Color CanvasColor {
            // CanvasColor is copied only by the parameterless CopyParam; building a painter from
            // an IPainter leaves the painter's own colour.
            get { return canvasColor; }
            set {
                canvasColor = value;
                if (_iPainter != null)
                    _iPainter.CanvasColor = value;
            }
        }

        [SerializeField]
        private CullMode cullMode = CullMode.Back;
        /// <summary>
        /// 是否筛选正面
        /// </summary>
        public CullMode CullMode {
            get { return cullMode; }
            set {
                cullMode = value;
                if (_iPainter != null)
                    _iPainter.CullMode = value;
            }
        }

        [SerializeField]
        private RenderTexture rt = null;
        /// <summary>
        /// 纹理
        /// </summary>
        public RenderTexture Rt {
            // InitPainterType overwrites this field with the painter's Rt after Init, so a value
            // set here before a type change lasts only if the painter keeps it.
            get { return rt; }
            set {
                rt = value;
                if (_iPainter != null)
                    _iPainter.Rt = value;
            }
        }

        [SerializeField]
        private Material canvasMat;
        /// <summary>
        /// 画布遮罩材质
        /// </summary>
        public Material CanvasMat {
            // Undo and redo write into this material's mainTexture and _ParticleMaskTex, so it
            // must hold the canvas render textures as RenderTexture objects.
            get { return canvasMat; }
            set {
                canvasMat = value;
                if (_iPainter != null)
                    _iPainter.CanvasMat = value;
            }
        }

        [SerializeField]
        private UnityEngine.RenderTexture pMRt = null;
        /// <summary>
        /// 粒子遮罩
        /// </summary>
        public RenderTexture PMRt {
            // PushRecording snapshots this texture as the mask half of each entry, next to rt.
            get { return pMRt; }
            set {
                pMRt = value;
                if (_iPainter != null)
                    _iPainter.PMRt = value;
            }
        }

        [SerializeField]
        private Color[] penColors;
        /// <summary>
        /// 色彩数组（画刷颜色）
        /// </summary>
        public Color[] PenColors {
            get { return penColors; }
            set {
                penColors = value;
                if (_iPainter != null)
                    _iPainter.PenColors = value;
            }
        }

        [SerializeField]
        private Texture[] penTexs;
        /// <summary>
        /// 图片数组（画刷图片）
        /// </summary>
        public Texture[] PenTexs {
            get { return penTexs; }
            set {
                penTexs = value;
                if (_iPainter != null)
                    _iPainter.PenTexs = value;
            }
        }


        [SerializeField]
        private Texture maskTex;
        /// <summary>
        /// 遮罩贴图（底图）
        /// </summary>
        public Texture MaskTex {
            get { return maskTex; }
            set {
                maskTex = value;
                if (_iPainter != null)
                    _iPainter.MaskTex = value;
            }
        }

        [SerializeField]
        private Texture sourceTex = null;
        /// <summary>
        /// 源图片（底图）遮罩贴图下方
        /// </summary>
        public Texture SourceTex {
            get { return sourceTex; }
            set {
                sourceTex = value;
                if (_iPainter != null)
                    _iPainter.SourceTex = value;
            }
        }

        [SerializeField]
        private bool drawParticle = false;
        /// <summary>
        /// 是否绘制粒子
        /// </summary>
        public bool DrawParticle {
            get { return drawParticle; }
            set {
                drawParticle = value;
                if (_iPainter != null)
                    _iPainter.DrawParticle = value;
            }
        }

        [SerializeField]
        private float brushScale = 0.01f;
        /// <summary>
        /// 笔刷大小
        /// </summary>
        public float BrushScale {
            get { return brushScale; }
            set {
                brushScale = value;
                if (null != _iPainter)
                    _iPainter.BrushScale = value;
            }
        }

        [SerializeField]
        private float drawLerpDamp = 1f;
        /// <summary>
        /// 缩放速率
        /// </summary>
        public float DrawLerpDamp {
            get { return drawLerpDamp; }
            set {
                drawLerpDamp = value;
                if (_iPainter != null)
                    _iPainter.DrawLerpDamp = value;
            }
        }

        [SerializeField]
        private float changeRate = 1f;
        /// <summary>
        /// 颜色变化速率
        /// </summary>
        public float ChangeRate {
            get { return changeRate; }
            set {
                changeRate = value;
                if (_iPainter != null)
                    _iPainter.ChangeRate = value;
            }
        }


        [SerializeField]
        private bool isAutoInit = false;
        /// <summary>
        /// 是否自动初始化
        /// </summary>
        public bool IsAutoInit {
            get { return isAutoInit; }
            set {
                isAutoInit = value;
                if (_iPainter != null)
                    _iPainter.IsAutoInit = value;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// 绘画类型
        /// </summary>
        public PaintTypes PType {
            get { return _pType; }
            set {
                // Assigning the current type returns at once, so it never rebuilds the painter or
                // clears its drawing.
                if (_pType == value) return;
                _pType = value;
                // Each drawable type goes through InitPainterType<T>, which replaces the painter
                // and copies the manager's stored settings into it.
                switch (_pType) {
                    case PaintTypes.Line:
                        InitPainterType<LinePainter>();
                        break;
                    case PaintTypes.Scribble:
                        InitPainterType<ScribblePainter>();
                        break;
                    case PaintTypes.GlitterLine:
                        InitPainterType<GlitterLinePainter>();
                        break;
                    case PaintTypes.SequenceImage:
                        InitPainterType<SequenceImagePainter>();
                        break;
                    case PaintTypes.Bucket:
                        InitPainterType<BucketPainter>();
                        break;
                    case PaintTypes.Spray:
                        InitPainterType<SprayPainter>();
                        break;
                    default:
                        // None or an unlisted value removes the painter component, clears m_inited
                        // so the next creation has nothing to destroy, and resets the type to
                        // None.
                        if (_iPainter != null)
                            Destroy(_iPainter.SelfComponent);
                        _iPainter = null;
                        m_inited = false;
                        _pType = PaintTypes.None;
                        break;
                }
            }
        }

        /// <summary>
        /// A lower cap takes effect on the next PushRecording, which trims the oldest entries until
        /// the new one fits.
        /// </summary>
        public int RecordingMaxNum {
            get { return recordingMaxNum; }
            set { recordingMaxNum = value; }
        }

        /// <summary>
        /// 获取画笔实例
        /// </summary>
        public ITexturePainter Painter {
            // Null whenever no type is set or the last type was None.
            get { return _iPainter; }
        }

        //缓存条目
        private int cursor = -1;
        /// <summary>
        /// Undo history, oldest first; cursor is the index of the snapshot now shown and is -1
        /// while the list is empty, and entries after it are the states that redo can reach.
        /// </summary>
        private System.Collections.Generic.List<CacheNode> _renderCache = new System.Collections.Generic.List<CacheNode>();

        /// <summary>
        /// 初始化绘画类型 
        /// </summary> 
        public ITexturePainter InitPainterType(PaintTypes type) {
            // A matching type returns the existing painter unchanged, which is null when None is
            // requested while already None.
            if (_pType == type) return _iPainter; //type already inited
            // _pType is set before the switch; unlike the PType setter, the default case keeps the
            // passed value instead of resetting to None.
            _pType = type;
            switch (type) {
                case PaintTypes.Line:
                    return InitPainterType<LinePainter>();
                case PaintTypes.Scribble:
                    return InitPainterType<ScribblePainter>();
                case PaintTypes.GlitterLine:
                    return InitPainterType<GlitterLinePainter>();
                case PaintTypes.SequenceImage:
                    return InitPainterType<SequenceImagePainter>();
                case PaintTypes.Bucket:
                    return InitPainterType<BucketPainter>();
                case PaintTypes.Spray:
                    return InitPainterType<SprayPainter>();
                default:
                    if (_iPainter != null) Destroy(_iPainter.SelfComponent);
                    _iPainter = null;
                    m_inited = false;
                    return null;
            }
        }

        /// <summary>
        /// 通过泛型提前绘画类型
        /// </summary> 
        public T InitPainterType<T>() where T : TexturePainter {
            // particleSetting is static, so the SpineParticleSetting asset is loaded from
            // Resources once and shared by every manager; if it is missing an error is logged and
            // painters get null.
            if (particleSetting == null) {
                particleSetting = Resources.Load<SpineParticleSetting>("SpineParticleSetting");
                if (particleSetting == null) Debug.LogError("Resources 资源目录中无法找到 配置文件 -> SpineParticleSetting");
            }
            //如果有已经初始化了则销毁
            if (m_inited) {
                Destroy(_iPainter.SelfComponent);
                _iPainter = null;
            }

            //创建对象并添加组建
            _iPainter = gameObject.AddComponent<T>();
            // Returns null without reading back textures if the component could not be added.
            if (_iPainter == null) return null;

            // Settings go in before Init so the painter is built with them; rt, canvasMat and pMRt
            // are then read back from what Init produced, set on the fields directly so nothing is
            // pushed back into the painter.
            CopyParam();
            _iPainter.Init();
            rt = _iPainter.Rt; //生产的RenderTexture赋值
            canvasMat = _iPainter.CanvasMat;
            pMRt = _iPainter.PMRt;  //生产的遮罩贴图 RenderTexture 赋值
            m_inited = true;
            return _iPainter as T;
        }

        /// <summary>
        /// 通过泛型初始化绘画类型
        /// </summary>  
        public T InitPainterType<T>(IPainter painterParam) where T : TexturePainter {
            if (particleSetting == null) {
                particleSetting = Resources.Load<SpineParticleSetting>("SpineParticleSetting");
                if (particleSetting == null) Debug.LogError("Resources 资源目录中无法找到 配置文件 -> SpineParticleSetting");
            }
            //如果有已经初始化了则销毁
            if (m_inited) {
                Destroy(_iPainter.SelfComponent);
                _iPainter = null;
            }

            //创建对象并添加组建
            _iPainter = gameObject.AddComponent<T>();
            if (_iPainter == null) return null;

            CopyParam(painterParam);
            _iPainter.Init();
            rt = _iPainter.Rt; //生产的RenderTexture赋值
            canvasMat = _iPainter.CanvasMat;
            pMRt = _iPainter.PMRt;  //生产的遮罩贴图 RenderTexture 赋值
            m_inited = true;
            return _iPainter as T;
        }


        #region Painter的封装函数
        /// <summary>
        /// ClickDraw, Drawing, EndDraw and ClearCanvas forward to the current painter and are
        /// ignored when no type is set.
        /// </summary>
        public void ClickDraw(Vector3 screenPos, Camera camera) {
            if (_iPainter != null) {
                _iPainter.ClickDraw(screenPos, camera);
            }
        }

        /// <summary>
        /// 支持在物体外绘制 withOutside
        /// </summary>
        public void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false) {
            if (_iPainter != null) {
                _iPainter.Drawing(screenPos, camera, drawOutside);
            }
        }

        /// <summary>
        /// 结束绘画
        /// </summary>  
        public void EndDraw() {
            if (_iPainter != null) {
                _iPainter.EndDraw();
            }
        }

        /// <summary>
        /// 擦除画布
        /// </summary>
        public void ClearCanvas() {
            if (_iPainter != null) {
                _iPainter.ClearCanvas();
            }
        }

        /// <summary>
        /// 记录撤销
        /// </summary> 
        public void PushRecording(out int undoNum, out int redoNum) {
            // Each call snapshots rt and pMRt as RGB24 Texture2D copies. Entries after the cursor
            // (undone states) are dropped first. At the cap the oldest entries are removed and
            // their textures are destroyed. Example: with a cap of 3, a fourth push leaves 3
            // entries, cursor 2, undoNum 2.
            while (_renderCache.Count > cursor + 1) {
                _renderCache[cursor + 1].Destroy();
                _renderCache.RemoveAt(cursor + 1);
            }
            while (recordingMaxNum > 0 && _renderCache.Count >= recordingMaxNum) {
                CacheNode oldNode = _renderCache[0];         //删除超出的记录
                _renderCache.RemoveAt(0);
                oldNode.Destroy();
            }
            _renderCache.Add(new CacheNode(Texture2DIO.RenderTextureToTexture2D(rt, TextureFormat.RGB24), Texture2DIO.RenderTextureToTexture2D(pMRt, TextureFormat.RGB24)));
            // The new snapshot becomes current with nothing left to redo; the first push gives
            // undoNum 0, since that snapshot is the base state the others return to.
            cursor = _renderCache.Count - 1;
            undoNum = cursor;
            redoNum = 0;
        }

        /// <summary>
        /// 撤销
        /// </summary> 
        public void PopUndoRecording(out int undoNum, out int redoNum) {
            if (_renderCache.Count == 0) { undoNum = 0; redoNum = 0; return; }
            // Stepping below the first snapshot restores nothing and clamps cursor at 0. Example
            // with 3 entries and cursor 2: undo moves to 1 and copies it back (undo 1, redo 1),
            // the next moves to 0 (undo 0, redo 2), and a third only clamps and reports the same
            // counts.
            if (--cursor < 0) { cursor = 0; undoNum = 0; redoNum = _renderCache.Count - 1; return; }
            CacheNode sourceNode = _renderCache[cursor];
            // The mask is copied only when the snapshot has one; the as casts give null when the
            // material's textures are not RenderTexture objects.
            if (sourceNode.Mask) sourceNode.Mask.RenderingTexture2D(canvasMat.GetTexture("_ParticleMaskTex") as RenderTexture);
            sourceNode.Main.RenderingTexture2D(canvasMat.mainTexture as RenderTexture);
            undoNum = cursor;
            redoNum = _renderCache.Count - cursor - 1;
        }

        /// <summary>
        /// 重做
        /// </summary> 
        public void PopRedoRecording(out int undoNum, out int redoNum) {
            if (_renderCache.Count == 0) { undoNum = 0; redoNum = 0; return; }
            // Example with 3 entries and cursor 0: redo moves to 1 and copies it back (undo 1,
            // redo 1); at cursor 2 a further redo only clamps and reports redo 0, as it does right
            // after any push.
            if (++cursor > _renderCache.Count - 1) { cursor = _renderCache.Count - 1; undoNum = cursor; redoNum = 0; return; }
            CacheNode sourceNode = _renderCache[cursor];
            if (sourceNode.Mask) sourceNode.Mask.RenderingTexture2D(canvasMat.GetTexture("_ParticleMaskTex") as RenderTexture);
            sourceNode.Main.RenderingTexture2D(canvasMat.mainTexture as RenderTexture);
            undoNum = cursor;
            redoNum = _renderCache.Count - cursor - 1;
        }

        //将texture转换到当前rt
        //set last image to current rt 
        public void SetRtFromTex(Texture2D tex, Texture2D maskTex) {
            // Writes a saved image straight into rt and, when a mask is given, into pMRt; here
            // maskTex is the parameter, not the field of the same name, and a null tex does
            // nothing.
            if (tex == null) return;
            if (rt == null) {
                // A missing texture is made at canvasSize truncated to whole pixels, for example
                // 100.7 gives 100, as ARGB32 with a 24-bit depth buffer; it is set on the field,
                // not through Rt or PMRt, so the painter is not told of it.
                rt = new RenderTexture((int)canvasSize.x, (int)canvasSize.y, 24, RenderTextureFormat.ARGB32);
                rt.filterMode = FilterMode.Bilinear;
                rt.useMipMap = false;
            }
            if (pMRt == null) {
                pMRt = new RenderTexture((int)canvasSize.x, (int)canvasSize.y, 24, RenderTextureFormat.ARGB32);
                pMRt.filterMode = FilterMode.Bilinear;
                pMRt.useMipMap = false;
            }
            if (maskTex) maskTex.RenderingTexture2D(pMRt);//将图片保存到遮罩中的数据来还原绘制的图片
            tex.RenderingTexture2D(rt);
        }
        #endregion

        #region 其他变量

        /// <summary>
        /// 复制画布参数并赋值给组建
        /// </summary>
        private bool CopyParam(IPainter painterParam) {
            // Returns false and copies nothing when either side is null; otherwise copies every
            // setting except CanvasColor, taking ParticleSetting from painterParam instead of the
            // shared static one.
            if (_iPainter == null || painterParam == null) return false;
            _iPainter.SortingLayerName = painterParam.SortingLayerName;
            _iPainter.SortingOrder = painterParam.SortingOrder;
            _iPainter.CanvasSize = painterParam.CanvasSize;
            _iPainter.CullMode = painterParam.CullMode;
            _iPainter.Rt = painterParam.Rt;
            _iPainter.CanvasMat = painterParam.CanvasMat;
            _iPainter.PMRt = painterParam.PMRt;
            _iPainter.PenColors = painterParam.PenColors;
            _iPainter.PenTexs = painterParam.PenTexs;
            _iPainter.MaskTex = painterParam.MaskTex;
            _iPainter.SourceTex = painterParam.SourceTex;
            _iPainter.DrawParticle = painterParam.DrawParticle;
            _iPainter.BrushScale = painterParam.BrushScale;
            _iPainter.DrawLerpDamp = painterParam.DrawLerpDamp;
            _iPainter.ChangeRate = painterParam.ChangeRate;
            _iPainter.IsAutoInit = painterParam.IsAutoInit;
            _iPainter.ParticleSetting = painterParam.ParticleSetting;
            return true;
        }

        private bool CopyParam() {
            // Pushes the manager's own stored settings, CanvasColor included, and the shared
            // particleSetting into the new painter.
            if (_iPainter == null) return false;
            _iPainter.SortingLayerName = sortingLayerName;
            _iPainter.SortingOrder = sortingOrder;
            _iPainter.CanvasSize = canvasSize;
            _iPainter.CanvasColor = canvasColor;
            _iPainter.CullMode = cullMode;
            _iPainter.Rt = rt;
            _iPainter.CanvasMat = canvasMat;
            _iPainter.PMRt = pMRt;
            _iPainter.PenColors = penColors;
            _iPainter.PenTexs = penTexs;
            _iPainter.SourceTex = sourceTex;
            _iPainter.MaskTex = maskTex;
            _iPainter.DrawParticle = drawParticle;
            _iPainter.BrushScale = brushScale;
            _iPainter.DrawLerpDamp = drawLerpDamp;
            _iPainter.ChangeRate = changeRate;
            _iPainter.IsAutoInit = isAutoInit;
            _iPainter.ParticleSetting = particleSetting;
            return true;
        }
        #endregion
        /// <summary>
        /// Static, so it outlives any one manager and is shared by all of them;
        /// InitPainterType&lt;T&gt; fills it on first use.
        /// </summary>
        private static SpineParticleSetting particleSetting = null;

        void OnDestroy() {
            // The nodes own their textures, so each is destroyed here; the painter component
            // itself is not removed by this method.
            foreach (CacheNode node in _renderCache) node.Destroy();
            _renderCache.Clear();
        }
    }
}
