/*
 * Paints brush textures into a render texture that a generated quad shows through the canvas
 * material. A second render texture is kept as a mask of where strokes or particle areas lie. Init
 * creates both render textures, then SetCurType builds the canvas and pen materials and the quad,
 * binding the textures to the canvas material. ClickDraw stamps once. Drawing is called on each
 * pointer move: the first call of a stroke only records the position, and later calls stamp from
 * the previous to the current position through LerpDraw, then replay every recorded stamp rect
 * into the mask via LerpDrawOfMask, until EndDraw. Subclasses supply UpdateDrawingSate, which sets
 * the pen colour before each stamp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace SkeletonPainter
{
	[System.Serializable]
	public abstract class TexturePainter : MonoBehaviour, ITexturePainter, IPainter
	{

		#region interface implement

		public TexturePainter SelfComponent
		{
			get { return this; }
		}

		[SerializeField]
		protected string m_sortingLayerName = "Default";

		public string SortingLayerName
		{
			set
			{
				m_sortingLayerName = value;
				// The value is also pushed to an existing MeshRenderer. If there is none yet,
				// CreateQuad applies the stored value when it adds one.
				MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
				if (mr)
				{
					mr.sortingLayerName = value;
				}
			}
			get { return m_sortingLayerName; }
		}

		[SerializeField]
		protected int m_sortingOrder;

		public int SortingOrder
		{
			set
			{
				m_sortingOrder = value;
				MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
				if (mr)
				{
					mr.sortingOrder = value;
				}
			}
			get { return m_sortingOrder; }
		}

        [HeaderAttribute("Paint Canvas Setting")]
        [SerializeField]
		protected Vector2 m_canvasSize = new Vector2(512, 512);

		public Vector2 CanvasSize
		{
			set { m_canvasSize = value; }
			get { return m_canvasSize; }
		}

        [SerializeField]
		protected Color m_canvasColor = new Color(1, 1, 1, 1);

		public Color CanvasColor
		{
			set { m_canvasColor = value; }
			get { return m_canvasColor; }
		}

        [SerializeField]
		protected CullMode m_cullMode = CullMode.Back;
        /// <summary>
        /// These are the mask colours. MaskC marks particle areas in m_PMRt, and DMaskC marks
        /// non-particle areas; ClearCanvas also fills the mask with DMaskC.
        /// </summary>
        public static readonly Color MaskC = Color.red, DMaskC = Color.black;

		public Shader PaintShader
		{
			set
			{
				m_paintShader = value;
				Init();
			}
			get { return m_paintShader; }
		}

		public Shader CanvasShader
		{
			set
			{
				m_canvasShader = value;
				Init();
			}
			get { return m_canvasShader; }
		}

		public CullMode CullMode
		{
			set
			{
				m_cullMode = value;
			}
			get { return m_cullMode; }
		}

		public Texture SourceTex
		{
			set
			{
				m_sourceTex = value;
                if (m_penMat)
                {
					// The texture reaches the pen material only once that material exists. Before
					// SetCurType the value is only stored.
					m_penMat.SetTexture("_SourceTex", value);
                }
			}
			get { return m_sourceTex; }
		}

		public Texture MaskTex
		{
			set
			{
				m_maskTex = value;
			}
			get { return m_maskTex; }
		}

		#region 笔刷

		protected Color m_penColor = Color.white;

		public virtual Color[] PenColors
		{
			set
			{
				m_penColors = value;
				// The first palette entry becomes the current pen colour. A null or empty palette
				// falls back to white.
				if (value != null && value.Length > 0)
				{
					m_penColor = value[0];
				}
				else
				{
					m_penColor = Color.white;
				}
			}
			get { return m_penColors; }
		}

		protected int m_penTexIndex = 0;

		public Texture[] PenTexs
		{
			set
			{
				m_penTexs = value;
				// Drawing restarts from the first brush texture.
				m_penTexIndex = 0;
			}
			get { return m_penTexs; }
		}

        [SerializeField]
		[Range(0.1f, 5f)]
		protected float m_brushScale = 1f;

		public float BrushScale
		{
			set
			{
				// Clamped to 0.1 to 5, the same range the inspector slider allows.
				if (value > 5f)
				{
					value = 5f;
				}
				else if (value < 0.1f)
				{
					value = 0.1f;
				}

				m_brushScale = value;
			}
			get { return m_brushScale; }
		}

        [SerializeField]
		[Range(0.01f, 2f)]
		protected float m_drawLerpDamp = 0.02f;

		public float DrawLerpDamp
		{
			set
			{
				// Clamped to 0.01 to 2. LerpDraw spaces stamps by this fraction of the smaller
				// brush side.
				if (value > 2f)
				{
					value = 2f;
				}
				else if (value < 0.01f)
				{
					value = 0.01f;
				}

				m_drawLerpDamp = value;
			}
			get { return m_drawLerpDamp; }
		}

        [SerializeField]
		[Range(0f, 100f)]
		protected float m_changeRate = 1f;

		public float ChangeRate
		{
			set
			{
				m_changeRate = value;
			}
			get { return m_changeRate; }
		}

		#endregion

		public bool IsAutoInit
		{
			set
			{
				m_isAutoInit = value;
			}
			get { return m_isAutoInit; }
		}

		public Material m_penMat;
		public Material m_canvasMat;

		public Material CanvasMat
		{
			set
			{
				m_canvasMat = value;
			}
			get { return m_canvasMat; }
		}

		public RenderTexture Rt
		{
			set
			{
				m_rt = value;
			}
			get { return m_rt; }
		}

        public bool DrawParticle
        {
            set
			{
				m_drawParticle = value;
			}
			get { return m_drawParticle; }
        }


		public RenderTexture PMRt
        {
            set
			{
				m_PMRt = value;
			}
			get { return m_PMRt; }
        }

        public SpineParticleSetting ParticleSetting
        {
            set
			{
				m_particleSetting = value;
			}
			get { return m_particleSetting; }
        }
		#endregion

		#region Painter Setting

		[HeaderAttribute("Painter Setting")]
        [SerializeField]
		protected Texture[] m_penTexs;
        [SerializeField]
		protected Texture m_sourceTex;
        [SerializeField]
		protected Texture m_maskTex;
        [SerializeField]
		protected Shader m_paintShader;
        [SerializeField]
		protected Shader m_canvasShader;
        [SerializeField]
		protected Color[] m_penColors;

        [HeaderAttribute("Auto Setting")]
        [SerializeField]
		protected bool m_isAutoInit;

        protected bool m_isDrawing;
        protected Vector3 m_prevMousePosition;
        protected RenderTexture m_rt;
        protected RenderTexture m_PMRt;

        private SpineParticleSetting m_particleSetting; 
        protected bool m_drawParticle = false;

        protected bool m_inited;

        #endregion

        /// <summary>
        /// Reused as the canvas bounds in pixels: its size is set to m_canvasSize before each
        /// clipping test.
        /// </summary>
        protected Rect m_uv = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Pixel rects of the stamps drawn in the current stroke. The list is cleared only when a
        /// new stroke begins, so LerpDrawOfMask redraws the whole stroke on each Drawing call.
        /// </summary>
        protected List<Rect> rects = new List<Rect>();

        protected TexturePainter()
		{
		}

        protected virtual void Start()
		{
			if (m_isAutoInit)
			{
				Init();
			}
		}

		public virtual void Init()
		{
			// After the first run Init returns at once. Later calls, including those from the
			// PaintShader and CanvasShader setters, leave the existing textures and materials in
			// place.
			if(!m_inited)
			{
				bool isRtNew = false;
				// A render texture is created only when none was assigned through Rt or PMRt. New
				// ones are sized by the canvas, with point filtering and no mipmaps.
				if (m_rt == null)
				{
					m_rt = new RenderTexture((int)m_canvasSize.x, (int)m_canvasSize.y, 0, RenderTextureFormat.ARGB32);
					m_rt.filterMode = FilterMode.Point;
					m_rt.useMipMap = false;
					isRtNew = true;
				}

                if(m_maskTex)
                {
                    m_maskTex.filterMode = FilterMode.Point;
                }

                if (m_PMRt == null)
				{
					m_PMRt = new RenderTexture((int)m_canvasSize.x, (int)m_canvasSize.y, 0, RenderTextureFormat.ARGB32);
					m_PMRt.filterMode = FilterMode.Point;
					m_PMRt.useMipMap = false;
                }

				// This must follow render texture creation, because SetCurType binds m_rt and
				// m_PMRt to the canvas material.
				SetCurType();

				// Only a freshly created canvas is cleared, so a render texture supplied through
				// Rt keeps its contents.
				if (isRtNew)
				{
					ClearCanvas();
				}
				m_inited = true;
			}
		}

        public virtual void ClickDraw(Vector3 screenPos, Camera camera = null)
        {
            // Nothing is drawn without a valid brush texture at m_penTexIndex.
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex || m_penTexs[m_penTexIndex] == null)
            {
                return;
            }
            if (camera == null)
            {
                camera = Camera.main;
            }
            Vector3 paintPos = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));
            // m_uv is resized to canvas pixels for the clipping below, so the UV square is its own rect.
            if (new Rect(0, 0, 1, 1).Contains(paintPos))
            {
                //把绘制范围控制死
                var source = m_penTexs[m_penTexIndex];
                // Converts UV to canvas pixels with v flipped, because the pixel matrix below puts
                // y = 0 at the top. On a 512 by 512 canvas, UV (0.25, 0.75) becomes (128, 128).
                screenPos = new Vector3(paintPos.x * m_canvasSize.x, (1 - paintPos.y) * m_canvasSize.y, 0);

                var penW = source.width * m_brushScale;
                var penH = source.height * m_brushScale;
                // The stamp is centred on the hit point. A 32 pixel brush at scale 2 covers 64 by
                // 64 pixels.
                var rect = new Rect(screenPos.x - penW * 0.5f, screenPos.y - penH * 0.5f, penW, penH);
                m_uv.width = m_canvasSize.x;
                m_uv.height = m_canvasSize.y;
                if (Intersect(ref rect, ref m_uv))
                {
                    GL.PushMatrix();
                    GL.LoadPixelMatrix(0, m_canvasSize.x, m_canvasSize.y, 0);

                    UpdateDrawingSate(m_penMat, rect);
                    Graphics.SetRenderTarget(m_rt);
                    Graphics.DrawTexture(rect, source, m_penMat);

                    // The same stamp then goes into the mask. With particles on it uses the pen
                    // material's current colour; otherwise it uses DMaskC and restores the pen
                    // colour afterwards.
                    Graphics.SetRenderTarget(m_PMRt);
                    if (m_drawParticle)
                    {
                        Graphics.DrawTexture(rect, source, m_penMat);
                    }
                    else
                    {
                        Color c = m_penMat.color;
                        m_penMat.color = DMaskC;
                        Graphics.DrawTexture(rect, source, m_penMat);
                        m_penMat.color = c;
                    }

                    Graphics.SetRenderTarget(null);

                    GL.PopMatrix();
                }
            }
        }

        public virtual void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
        {
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex || m_penTexs[m_penTexIndex] == null)
            {
                return;
            }
            if (m_penColors.Length < 1)
            {
                m_penColors = new Color[] { Color.white };
            }
            if (camera == null)
            {
                camera = Camera.main;
            }
            Vector3 paintPos = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));
            screenPos = new Vector3(paintPos.x * m_canvasSize.x, (1 - paintPos.y) * m_canvasSize.y, 0);
            // The first call of a stroke only clears the recorded rects and remembers the
            // position; stamping starts with the second call.
            if (!m_isDrawing)
            {
                rects.Clear();
                m_isDrawing = true;
            }
            else
            {
                GL.PushMatrix();
                GL.LoadPixelMatrix(0, m_canvasSize.x, m_canvasSize.y, 0);
                Graphics.SetRenderTarget(m_rt);

                LerpDraw(m_penTexs[m_penTexIndex], screenPos, m_prevMousePosition, drawOutside, m_penMat);

                Graphics.SetRenderTarget(m_PMRt);

                // Replays every rect recorded so far in this stroke into the mask, not only the
                // ones added by this call.
                LerpDrawOfMask(m_penTexs[m_penTexIndex], m_penMat, m_drawParticle);

                Graphics.SetRenderTarget(null);
                GL.PopMatrix();
            }
            m_prevMousePosition = screenPos;
        }

        public virtual void EndDraw()
        {
            m_isDrawing = false;
        }

		/// <summary>
		/// 清除canvas
		/// </summary>
		public virtual void ClearCanvas()
		{
			// The canvas is filled with m_canvasColor and the mask with DMaskC, then the render
			// target is reset to the screen.
			if (m_rt)
			{
				Graphics.SetRenderTarget(m_rt);
                GL.Clear(false, true, m_canvasColor);
			}
            if (m_PMRt)
            {
                Graphics.SetRenderTarget(m_PMRt);
                GL.Clear(false, true, DMaskC);
            }
            Graphics.SetRenderTarget(null);
        }

        #region Inner method

		/// <summary>
		/// 设置画笔shader
		/// </summary>
        protected virtual void SetShader(Shader paintShader)
		{
			m_paintShader = paintShader;
		}

        /// <summary>
		/// 设置指定的绘制模式
		/// </summary>
        protected virtual void SetCurType()
        {
            // 画板材质 (a shader assigned before Init is kept)
            if (m_canvasShader == null)
                m_canvasShader = Shader.Find("Painter/Canvas Particle Shader");
            // The canvas material blends One, OneMinusSrcAlpha, which is premultiplied alpha
            // blending.
            InitMat(ref m_canvasMat, m_canvasShader, m_canvasColor, BlendMode.One, BlendMode.OneMinusSrcAlpha, 1, 0.02f);
            CreateQuad(m_canvasMat);
            m_canvasMat.SetTexture("_MainTex", m_rt);
            if (m_maskTex)
            {
                m_maskTex.filterMode = FilterMode.Point;
                m_canvasMat.SetTexture("_MaskTex", m_maskTex);
            }

			m_canvasMat.SetTexture("_ParticleMaskTex", m_PMRt);
			Texture particleTex = Resources.Load<Texture>("ParticleTexture/Auto");
			if (particleTex)
			{
				m_canvasMat.SetTexture("_ParticleTex", particleTex);
				// Scales the particle texture coordinates by how many times the particle texture
				// fits across the canvas. A 128 pixel particle texture on a 512 canvas gives 4.
				float particleScaleX = m_canvasSize.x / particleTex.width;
				float particleScaleY = m_canvasSize.y / particleTex.height;
				m_canvasMat.SetVector("_ParticleTexScale", new Vector4(particleScaleX, particleScaleY));
			}
			m_canvasMat.SetFloat("_ParticlePhase", m_particleSetting.pPhase);
            m_canvasMat.SetFloat("_ParticleFrequency", m_particleSetting.pFrequency);
            m_canvasMat.SetFloat("_ParticleLight", m_particleSetting.pLight);

            // 原材质
            InitMat(ref m_penMat, m_paintShader, m_penColor, BlendMode.SrcAlpha, BlendMode.OneMinusSrcAlpha, 1, 0.01f);
            // The pen material uses ordinary SrcAlpha, OneMinusSrcAlpha blending with factor 1.
            // Its shader is whatever SetShader stored before this method ran.
            m_penMat.SetFloat("_BlendDst", (int)BlendMode.OneMinusSrcAlpha);
            m_penMat.SetFloat("_FactorA", 1);
            m_penMat.SetFloat("_BlendSrc", (int)BlendMode.SrcAlpha);
        }

        /// <summary>
        /// 转换Sprite的点击坐标为UV坐标
        /// </summary>
        protected Vector2 SpriteHitPoint2UV(Vector3 hitPoint)
        {
            // Local units become canvas pixels at 100 pixels per unit, matching the quad from
            // CreateQuad. The origin then moves from the quad centre to its lower left corner. On
            // a 512 canvas, local (0, 0) maps to UV (0.5, 0.5) and local (2.56, 0) to (1, 0.5).
            var point = transform.InverseTransformPoint(hitPoint);
            point *= 100;

            point.x += m_canvasSize.x * 0.5f;
            point.y += m_canvasSize.y * 0.5f;
            //uv space
            return new Vector2(point.x / m_canvasSize.x, point.y / m_canvasSize.y);
        }

		/// <summary>
		/// 矩形相交
		/// </summary>
		protected bool Intersect(ref Rect a, ref Rect b)
		{
			// The comparisons are strict, so rects that only share an edge do not intersect. A
			// stamp ending exactly at x = 0 is skipped.
			bool bX = a.xMin < b.xMax;
			bool bX1 = a.xMax > b.xMin;
			bool bY = a.yMin < b.yMax;
			bool bY1 = a.yMax > b.yMin;
			return bX && bX1 && bY && bY1;
		}

		protected void InitMat(ref Material mat, Shader shader, Color c, BlendMode src, BlendMode dst, float alpha = 1f, float cutoff = 0f)
		{
			// An existing material is reused as the same Material object, with only its shader
			// changed.
			if (mat == null)
			{
				mat = new Material(shader);
			}
			else
			{
				mat.shader = shader;
			}
			// Blend modes and cull mode reach the shader as float properties holding the enum
			// values.
			mat.SetFloat("_BlendSrc", (int)src);
			mat.SetFloat("_BlendDst", (int)dst);
			mat.SetColor("_Color", c);
			mat.SetFloat("_Cutoff", cutoff);
			mat.SetFloat("_Alpha", alpha);
            mat.SetFloat("_CullMode", (int)m_cullMode);
		}

		/// <summary>
		/// 绘制插值处理
		/// </summary>
        protected virtual void LerpDraw(Texture penTex, Vector3 current, Vector3 prev, bool drawOutside, Material mat)
        {
            // Only the x and y of the two pixel positions count; no movement means no stamp.
            var drawDis = Vector2.Distance(current, prev);
            if (drawDis > 0)
            {
                Vector2 paintPos;
                var penW = penTex.width * m_brushScale;
                var penH = penTex.height * m_brushScale;
                var penHalfW = penW * 0.5f;
                var penHalfH = penH * 0.5f;
                // Sets the stamp spacing. A 32 pixel brush at scale 1 with damp 0.02 gives 0.64
                // pixels, so a 10 pixel move draws stamps at i = 0, 0.64 and so on up to 9.6, 16
                // in all. The current point itself is left for the next call, where it becomes the
                // start.
                float lerpDamp = Mathf.Min(penW, penH) * m_drawLerpDamp;
                m_uv.width = m_canvasSize.x;
                m_uv.height = m_canvasSize.y;

                float deltaX = current.x - prev.x;
                float deltaY = current.y - prev.y;
                for (float i = 0; i < drawDis; i += lerpDamp)
                {
                    var delta = i / drawDis;
                    paintPos.x = prev.x + deltaX * delta;
                    paintPos.y = prev.y + deltaY * delta;
                    var rect = new Rect(paintPos.x - penHalfW, paintPos.y - penHalfH, penW, penH);
                    // drawOutside skips the clipping test against the canvas rect.
                    if (drawOutside || Intersect(ref m_uv, ref rect))
                    {
                        UpdateDrawingSate(m_penMat, rect);
                        Graphics.DrawTexture(rect, penTex, mat);
                        rects.Add(rect);
                    }
                }
            }
        }

        protected abstract void UpdateDrawingSate(Material mat, Rect rect);

        protected virtual void LerpDrawOfMask(Texture penTex, Material mat, bool drawPartcle = false)
        {
            var tempColor = mat.color;
            // Particle strokes mark the mask with MaskC and other strokes with DMaskC. The pen
            // colour is restored afterwards.
            mat.color = drawPartcle ? MaskC : DMaskC;
            for (int i = 0; i < rects.Count; i++)
            {
                Graphics.DrawTexture(rects[i], penTex, mat);
            }
            mat.color = tempColor;
        }

        private void CreateQuad(Material mat)
        {
            Mesh mesh = new Mesh();
            // Vertices reach half the canvas size divided by 100 in each direction. A 512 canvas
            // therefore gives a quad from -2.56 to 2.56 units, one unit per 100 canvas pixels, as
            // SpriteHitPoint2UV assumes.
            mesh.vertices = new Vector3[]
            {
                new Vector3(m_canvasSize.x * 0.005f, m_canvasSize.y * 0.005f),
                new Vector3(m_canvasSize.x * 0.005f, -m_canvasSize.y * 0.005f),
                new Vector3(-m_canvasSize.x * 0.005f, -m_canvasSize.y * 0.005f),
                new Vector3(-m_canvasSize.x * 0.005f, m_canvasSize.y * 0.005f)
            };
            mesh.uv = new Vector2[]
            {
                new Vector2(1,1),
                new Vector2(1,0),
                new Vector2(0,0),
                new Vector2(0,1)
            };

            mesh.triangles = new int[] { 0, 1, 2, 2, 3, 0 };

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            // MeshFilter and MeshRenderer are added only when missing, and a new Mesh is built on
            // every call.
            var mf = gameObject.GetComponent<MeshFilter>();
            if (mf == null)
            {
                mf = gameObject.AddComponent<MeshFilter>();
            }

            mf.mesh = mesh;

            var mr = gameObject.GetComponent<MeshRenderer>();
            if (mr == null)
            {
                mr = gameObject.AddComponent<MeshRenderer>();
            }

            mr.material = mat;
            mr.sortingLayerName = m_sortingLayerName;
            mr.sortingOrder = m_sortingOrder;
        }
        #endregion

    }
}
