/*
 * Painter that stamps images picked at random from m_penTexs. ClickDraw stamps one random image at
 * the hit point and resets the drag distance. LerpDraw walks along a stroke in steps of damp and
 * stamps a new random image only when the accumulated drag distance reaches m_changeRate. The new
 * image differs from the last one whenever more than one image is available. preIndex and
 * dragLength carry over between calls, so the spacing continues from one segment to the next.
 * UpdateDrawingSate is left empty.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SkeletonPainter
{
    [System.Serializable]
    public class SequenceImagePainter : TexturePainter
    {
        /// <summary>
        /// Index of the last image stamped; -1 means none has been stamped yet.
        /// </summary>
        private int preIndex = -1;
        /// <summary>
        /// Distance dragged since the last stamp; zero means a stamp is due at the next step.
        /// </summary>
        private float dragLength = 0;
        private Material m_maskPen;

        public override void ClickDraw(Vector3 screenPos, Camera camera = null)
        {
            if (m_penTexs == null || m_penTexs.Length <= m_penTexIndex)
                return;
            if (camera == null)
                camera = Camera.main;
            Vector3 hitUVPos = SpriteHitPoint2UV(camera.ScreenToWorldPoint(screenPos));
            if (new Rect(0, 0, 1, 1).Contains(hitUVPos))
            {
                // Resetting dragLength makes the first step of the next LerpDraw stamp at once.
                dragLength = 0;
                // The image is picked at random, and it also becomes m_penTexIndex.
                int index = UnityEngine.Random.Range(0, m_penTexs.Length);
                Texture penTex = m_penTexs[index];
                preIndex = index;
                m_penTexIndex = index;
                screenPos = new Vector3(hitUVPos.x * m_canvasSize.x, (1 - hitUVPos.y) * m_canvasSize.y, 0);
                float width = penTex.width * m_brushScale;
                float height = penTex.height * m_brushScale;
                var targetRect = new Rect(screenPos.x - width * 0.5f, screenPos.y - height * 0.5f, width, height);
                m_uv.width = m_canvasSize.x;
                m_uv.height = m_canvasSize.y;
                if (Intersect(ref targetRect, ref m_uv))
                {
                    GL.PushMatrix();
                    GL.LoadPixelMatrix(0, m_canvasSize.x, m_canvasSize.y, 0);
                    UpdateDrawingSate(m_penMat, targetRect);
                    Graphics.SetRenderTarget(m_rt);
                    Graphics.DrawTexture(targetRect, penTex, m_penMat);
                    Graphics.SetRenderTarget(m_PMRt);
                    // The mask pen colour is swapped just for this stamp, red for particles and
                    // black otherwise, and then restored.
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
                    rects.Add(targetRect);
                }
            }
        }
        /// <summary>
        /// Example: a 64x32 brush with m_drawLerpDamp 0.5 gives damp 16, so a segment of length 40
        /// steps at l = 0, 16 and 32, adding 16, 16 and 8 to dragLength. With m_changeRate 20, the
        /// stamps fall at l = 0 and l = 32, and 8 carries over into the next call.
        /// </summary>
        protected override void LerpDraw(Texture penTex, Vector3 current, Vector3 prev, bool drawOutside, Material mat)
        {
            var distance = Vector2.Distance(current, prev);
            if (distance > 0)
            {
                var position = new Vector2();
                float width = penTex.width * m_brushScale;
                float height = penTex.height * m_brushScale;
                float damp = Mathf.Min(width, height) * m_drawLerpDamp;
                m_uv.width = m_canvasSize.x;
                m_uv.height = m_canvasSize.y;
                // Drag length builds up step by step and across calls, so image changes follow
                // total drag distance and not the length of a single segment.
                for (float l = 0; l < distance; l += damp)
                {
                    if (dragLength >= m_changeRate)
                    {
                        dragLength = 0;
                    }
                    if (dragLength == 0)
                    {
                        int index;
                        // Picks again until the index differs from the last one, unless only one
                        // image exists.
                        do
                        {
                            index = UnityEngine.Random.Range(0, m_penTexs.Length);
                        }
                        while (index == preIndex && m_penTexs.Length > 1);
                        penTex = m_penTexs[index];
                        preIndex = index;
                        m_penTexIndex = index;
                        width = penTex.width * m_brushScale;
                        height = penTex.height * m_brushScale;
                        // p is the fraction along the segment, and the stamp is centred at that
                        // point between prev and current.
                        float p = l / distance;
                        var dx = current.x - prev.x;
                        var dy = current.y - prev.y;
                        position.x = prev.x + dx * p;
                        position.y = prev.y + dy * p;
                        var targetRect = new Rect(position.x - width * 0.5f, position.y - height * 0.5f, width, height);
                        // When drawOutside is set, the overlap test is skipped, so stamps outside
                        // the canvas are also drawn and recorded.
                        if (drawOutside || Intersect(ref m_uv, ref targetRect))
                        {
                            UpdateDrawingSate(m_penMat, targetRect);
                            Graphics.DrawTexture(targetRect, penTex, mat);
                            rects.Add(targetRect);
                        }
                    }
                    dragLength += Mathf.Min(damp, distance - l);
                }
            }

        }

        protected override void SetCurType()
        {
            // The image line shader is set before base.SetCurType runs, and the mask pen is
            // created only once.
            SetShader(Shader.Find("Painter/Draw Image Line Shader"));
            base.SetCurType();
            if (m_maskPen == null)
            {
                InitMat(ref m_maskPen, Shader.Find("Painter/Draw Line Shader"), m_penColor, BlendMode.SrcAlpha, BlendMode.OneMinusSrcAlpha, 1f, 0.01f);
                m_penMat.SetFloat("_BlendDst", (float)BlendMode.OneMinusSrcAlpha);
                m_penMat.SetFloat("_FactorA", 1f);
                m_penMat.SetFloat("_BlendSrc", (float)BlendMode.SrcAlpha);
            }
        }

        /// <summary>
        /// Left empty, so stamps in this painter set no per-rect shader values.
        /// </summary>
        protected override void UpdateDrawingSate(Material mat, Rect rect)
        {
        }
    }
}
