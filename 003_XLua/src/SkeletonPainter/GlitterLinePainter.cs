/*
 * Draws strokes with a glitter shader that tiles a source texture, and writes the same brush shape
 * into a mask render texture. ClickDraw stamps one brush at the hit point. Drawing only records
 * the point on the first call of a stroke, and on later calls it interpolates from the previous
 * point through LerpDraw and LerpDrawOfMask. Both paths turn the screen point into sprite UV, then
 * into canvas pixels with y flipped, and draw under a pixel matrix whose origin is the top left.
 */
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;

namespace SkeletonPainter
{
    [System.Serializable]
    public class GlitterLinePainter : TexturePainter
    {
        /// <summary>
        /// Second material, built once in SetCurType with the plain line shader, which paints brush
        /// shapes into m_PMRt in a solid colour.
        /// </summary>
        Material m_maskPen;
        #region Public methods
        /// <summary>
        /// The tiling makes the source texture repeat at its own pixel size across the canvas.
        /// Example: a canvas 1024 wide with a 256-wide texture gives _TileX 4. _Canvas packs the
        /// left edge, the top edge offset by the object's local y times 200, and the canvas size.
        /// </summary>
        protected override void UpdateDrawingSate(Material mat, Rect rect)
        {
            mat.color = Color.white;
            if (m_sourceTex != null)
            {
                mat.SetFloat("_TileX", m_canvasSize.x / m_sourceTex.width);
                mat.SetFloat("_TileY", m_canvasSize.y / m_sourceTex.height);
            }
            mat.SetVector("_Rect", new Vector4(rect.x, rect.y, rect.width, rect.height));
            mat.SetVector("_Canvas", new Vector4(-m_canvasSize.x * 0.5f, m_canvasSize.y * 0.5f + transform.localPosition.y * 200, m_canvasSize.x, m_canvasSize.y));
            mat.SetTexture("_BrushTex", m_sourceTex);

        }

        /// <summary>
        /// The mask material is built only on the first call and reused afterwards. The SetFloat
        /// calls act on m_penMat and set its blend factors to standard alpha blending.
        /// </summary>
        protected override void SetCurType()
        {
            SetShader(Shader.Find("Painter/Draw Glitter Line Shader"));
            base.SetCurType();
            if (m_maskPen == null)
            {
                InitMat(ref m_maskPen, Shader.Find("Painter/Draw Line Shader"), m_penColor, BlendMode.SrcAlpha, BlendMode.OneMinusSrcAlpha, 1, 0.01f);
                m_penMat.SetFloat("_BlendDst", (float)BlendMode.OneMinusSrcAlpha);
                m_penMat.SetFloat("_FactorA", 1);
                m_penMat.SetFloat("_BlendSrc", (float)BlendMode.SrcAlpha);
            }
        }
        public override void ClickDraw(Vector3 screenPos, Camera camera = null)
        {
            // Returns without drawing when no brush texture exists at m_penTexIndex.
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex || m_penTexs[m_penTexIndex] == null)
            {
                return;
            }
            if (camera == null)
            {
                camera = Camera.main;
            }

            Vector3 uv = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));//可绘制范围
            // Only hits inside the unit UV square draw.
            if (new Rect(0, 0, 1, 1).Contains(uv))
            {
                Texture source = m_penTexs[m_penTexIndex];
                // y is flipped because the pixel matrix loaded below puts 0 at the top.
                screenPos = new Vector3(uv.x * m_canvasSize.x, (1 - uv.y) * m_canvasSize.y, 0);
                //用以绘制的材质大小
                float width = source.width * m_brushScale;
                // The brush rect is centred on the hit point. Example: a 64-pixel texture at scale
                // 0.5 gives a 32 by 32 rect from x-16 to x+16.
                float height = source.height * m_brushScale;
                //绘制矩形
                Rect rect = new Rect(screenPos.x - width * 0.5f, screenPos.y - height * 0.5f, width, height);
                m_uv.width = m_canvasSize.x;
                m_uv.height = m_canvasSize.y;
                if (Intersect(ref rect, ref m_uv))
                {
                    GL.PushMatrix();
                    GL.LoadPixelMatrix(0, m_canvasSize.x, m_canvasSize.y, 0);
                    UpdateDrawingSate(m_penMat, rect);
                    Graphics.SetRenderTarget(m_rt);
                    Graphics.DrawTexture(rect, source, m_penMat);

                    Graphics.SetRenderTarget(m_PMRt);
                    // The mask pen's colour is saved and restored so the temporary red or black
                    // does not carry over into later draws.
                    Color cp = m_maskPen.color;
                    if (m_drawParticle)
                    {
                        m_maskPen.color = Color.red;
                        Graphics.DrawTexture(rect, source, m_maskPen);
                    }
                    else
                    {
                        m_maskPen.color = Color.black;
                        Graphics.DrawTexture(rect, source, m_maskPen);
                    }
                    m_maskPen.color = cp;
                    Graphics.SetRenderTarget(null);
                    GL.PopMatrix();
                }
            }
        }
        public override void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
        {
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex || m_penTexs[m_penTexIndex] == null) return;
            // An empty colour list is replaced with white.
            if (m_penColors.Length < 1) m_penColors = new Color[] { Color.white };
            if (camera == null)
            {
                camera = Camera.main;
            }
            Vector3 uv = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));
            //转到RenderTexture的屏幕坐标
            screenPos = new Vector3(uv.x * m_canvasSize.x, (1 - uv.y) * m_canvasSize.y, 0);
            // The first call of a stroke only clears rects and stores the point; drawing starts on
            // the second call, from the previous point to this one.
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
                LerpDrawOfMask(m_penTexs[m_penTexIndex], m_maskPen, m_drawParticle);
                Graphics.SetRenderTarget(null);
                GL.PopMatrix();
            }
            // Kept as the start point for the next call's interpolation.
            m_prevMousePosition = screenPos;
        }
        #endregion
    }
}
