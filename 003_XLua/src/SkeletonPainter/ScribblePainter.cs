/*
 * Brush painter that stamps the current pen texture onto the colour render target m_rt, with a
 * matching stamp on the mask target m_PMRt. The mask stamp is red when m_drawParticle is set and
 * black when it is not. ClickDraw stamps once at the hit point. Drawing uses its first call only
 * to record a start point; after that it interpolates from the previous point through LerpDraw and
 * LerpDrawOfMask, and EndDraw ends the stroke. SetCurType must run before drawing because it
 * creates the pen and mask materials.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SkeletonPainter
{
    [System.Serializable]
    public class ScribblePainter : TexturePainter
    {
        private Material m_maskPen;

        /// <summary>
        /// Scales the source texture against the canvas, clamping each axis to 1; for example, a
        /// 512-wide canvas over a 1024-wide source gives 0.5, and a 2048-wide canvas gives 1. It
        /// also passes the stamp rect and the canvas placement to the shader.
        /// </summary>
        protected override void UpdateDrawingSate(Material mat, Rect rect)
        {
            if (m_sourceTex == null)
                return;
            mat.color = Color.white;
            var tx = m_canvasSize.x / m_sourceTex.width;
            var ty = m_canvasSize.y / m_sourceTex.height;
            m_penMat.SetVector("_SourceTexSize", new Vector4(tx > 1f ? 1f : tx, ty > 1f ? 1f : ty));
            mat.SetVector("_Rect", new Vector4(rect.x, rect.y, rect.width, rect.height));
            mat.SetVector("_Canvas", new Vector4(-m_canvasSize.x * 0.5f, m_canvasSize.y * 0.5f + transform.localPosition.y * 200f, m_canvasSize.x, m_canvasSize.y));
        }

        protected override void SetCurType()
        {
            // The scribble shader is set before base.SetCurType runs. The pen material then
            // samples both the source texture and m_rt itself.
            SetShader(Shader.Find("Painter/Scribble Shader"));
            base.SetCurType();
            InitMat(ref m_penMat, m_paintShader, m_canvasColor, BlendMode.SrcAlpha, BlendMode.OneMinusSrcAlpha, 1f, 0f);
            m_penMat.SetTexture("_SourceTex", m_sourceTex);
            m_penMat.SetTexture("_MainTex", m_rt);
            if (m_sourceTex)
            {
                var tx = m_canvasSize.x / m_sourceTex.width;
                var ty = m_canvasSize.y / m_sourceTex.height;
                m_penMat.SetVector("_SourceTexSize", new Vector4(tx > 1f ? 1f : tx, ty > 1f ? 1f : ty));
            }
            // The mask pen is created only once; later calls to SetCurType reuse it.
            if (m_maskPen == null)
            {
                InitMat(ref m_maskPen, Shader.Find("Painter/Draw Line Shader"), m_penColor, BlendMode.SrcAlpha, BlendMode.OneMinusSrcAlpha, 1f, 0.01f);
                m_penMat.SetFloat("_BlendDst", (float)BlendMode.OneMinusSrcAlpha);
                m_penMat.SetFloat("_FactorA", 1f);
                m_penMat.SetFloat("_BlendSrc", (float)BlendMode.SrcAlpha);
            }
        }

        public override void ClickDraw(Vector3 screenPos, Camera camera = null)
        {
            // Returns without drawing if the selected pen texture is missing or its index is out
            // of range.
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex || m_penTexs[m_penTexIndex] == null)
                return;
            if (camera == null)
                camera = Camera.main;
            Vector3 hitUVPos = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));
            if (new Rect(0, 0, 1, 1).Contains(hitUVPos))
            {
                Texture penTex = m_penTexs[m_penTexIndex];
                // UV is turned into canvas pixels with y flipped; for example, a hit at UV (0.25,
                // 0.75) on a 512x512 canvas lands at pixel (128, 128), measured from the top left.
                screenPos = new Vector3(hitUVPos.x * m_canvasSize.x, (1 - hitUVPos.y) * m_canvasSize.y, 0);
                float width = penTex.width * m_brushScale;
                float height = penTex.height * m_brushScale;
                // The brush rect is centred on the hit point and scaled by m_brushScale.
                var targetRect = new Rect(screenPos.x - width * 0.5f, screenPos.y - height * 0.5f, width, height);
                m_uv.width = m_canvasSize.x;
                m_uv.height = m_canvasSize.y;
                if (Intersect(ref targetRect, ref m_uv))
                {
                    GL.PushMatrix();
                    // The pixel matrix has its origin at the top left, to match the flipped y used
                    // for the brush rect.
                    GL.LoadPixelMatrix(0, m_canvasSize.x, m_canvasSize.y, 0);
                    UpdateDrawingSate(m_penMat, targetRect);
                    Graphics.SetRenderTarget(m_rt);
                    Graphics.DrawTexture(targetRect, penTex, m_penMat);
                    Graphics.SetRenderTarget(m_PMRt);
                    // The mask pen colour is set for this one stamp and then put back, so the
                    // material's stored colour does not change.
                    var col = m_maskPen.color;
                    if (m_drawParticle)
                    {
                        m_maskPen.color = Color.red;
                        Graphics.DrawTexture(targetRect, penTex, m_maskPen);
                    }
                    else
                    {
                        m_maskPen.color = Color.black;
                        Graphics.DrawTexture(targetRect, penTex, m_maskPen);
                    }
                    m_maskPen.color = col;

                    Graphics.SetRenderTarget(null);
                    GL.PopMatrix();
                    // The stamped rect is recorded in rects.
                    rects.Add(targetRect);
                }
            }
        }

        public override void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
        {
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex || m_penTexs[m_penTexIndex] == null)
                return;
            // If no pen colours are set, the list becomes a single white entry.
            if (m_penColors.Length < 1)
                m_penColors = new Color[] { Color.white };
            if (camera == null)
                camera = Camera.main;
            Vector3 hitUVPos = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));
            // Unlike ClickDraw, this does not check that the hit is inside the canvas; drawOutside
            // is passed on to LerpDraw.
            screenPos = new Vector3(hitUVPos.x * m_canvasSize.x, (1 - hitUVPos.y) * m_canvasSize.y, 0);
            // The first call of a stroke clears rects and records only the start point, so a
            // segment is drawn from the second call onward.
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
                // The mask stroke is drawn with the particle or plain mask colour, following
                // m_drawParticle.
                LerpDrawOfMask(m_penTexs[m_penTexIndex], m_maskPen, m_drawParticle);
                Graphics.SetRenderTarget(null);

                GL.PopMatrix();
            }
            // The previous position is kept in canvas pixels, ready for the next segment.
            m_prevMousePosition = screenPos;
        }

        public override void EndDraw()
        {
            // The next Drawing call will start a new stroke.
            m_isDrawing = false;
        }
    }
}
