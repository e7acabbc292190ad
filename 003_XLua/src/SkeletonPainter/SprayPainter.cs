/*
 * Stamps the brush texture once at each pointer position instead of interpolating along the
 * stroke, and cycles the pen colour through the palette over time. TexturePainter.Drawing calls
 * LerpDraw with the render target and pixel matrix already set. LerpDraw calls UpdateDrawingSate
 * before each stamp, and that call advances the colour cycle kept in m_colorfulIndex and
 * m_colorfulTime.
 */
using UnityEngine;
namespace SkeletonPainter
{
    [System.Serializable]
    public class SprayPainter : TexturePainter
    {
        private int m_colorfulIndex;
        private float m_colorfulTime;
        private Rect m_preRect;

        public override Color[] PenColors
        {
            get
            {
                return base.PenColors;
            }
            set
            {
                base.PenColors = value;
                // A new palette restarts the cycle at its first entry. The base setter has already
                // made that entry the pen colour.
                m_colorfulIndex = 0;
                m_colorfulTime = 0;
            }
        }

        protected override void LerpDraw(Texture penTex, Vector3 current, Vector3 prev, bool drawOutside, Material mat)
        {
            var penW = penTex.width * m_brushScale;
            var penH = penTex.height * m_brushScale;

            m_uv.width = m_canvasSize.x;
            m_uv.height = m_canvasSize.y;

            Vector2 paintPos;
            paintPos.x = current.x;
            paintPos.y = current.y;
            var rect = new Rect(paintPos.x - penW * 0.5f, paintPos.y - penH * 0.5f, penW, penH);
            if (drawOutside || Intersect(ref m_uv, ref rect))
            {
                UpdateDrawingSate(m_penMat, rect);
                Graphics.DrawTexture(rect, penTex, mat);

                // A rect is added only when it differs from the last one recorded, so holding the
                // pointer still does not grow the list that the mask pass replays.
                if (!m_preRect.Equals(rect))
                {
                    rects.Add(rect);
                    m_preRect = rect;
                }
            }
        }

        protected override void UpdateDrawingSate(Material mat, Rect rect)
        {
            if (m_penColors.Length > 1)
            {
                var _newColor = m_penColors[m_colorfulIndex];
                m_penColor = Color.Lerp(m_penColor, _newColor, Time.deltaTime * m_changeRate);
                // With m_changeRate 1 at 60 frames per second, each call adds about 0.017, so the
                // target colour moves on after roughly 60 calls.
                m_colorfulTime += Time.deltaTime * m_changeRate;

                if (m_colorfulTime > 1)
                {
                    m_colorfulTime = 0;
                    m_colorfulIndex++;

                    if (m_colorfulIndex >= m_penColors.Length)
                    {
                        m_colorfulIndex = 0;
                    }
                }
            }
            mat.color = m_penColor;
        }

        protected override void SetCurType()
        {
            SetShader(Shader.Find("Painter/Draw Line Shader"));
            if (m_penColors != null && m_penColors.Length > 0)
            {
                m_penColor = m_penColors[0];
            }
            base.SetCurType();
        }
	}
}
