/*
 * Draws plain lines whose colour cycles through PenColors when more than one is set. Each draw
 * eases m_penColor toward the current target colour and advances a timer. Once the timer passes 1,
 * the next colour becomes the target, wrapping back to the first.
 */
using UnityEngine;

namespace SkeletonPainter
{
    [System.Serializable]
    public class LinePainter : TexturePainter
    {
        /// <summary>
        /// Assigning new colours restarts the cycle from the first entry.
        /// </summary>
        public override Color[] PenColors
        {
            get
            {
                return base.PenColors;
            }
            set
            {
                base.PenColors = value;
                m_colorfulIndex = 0;
                m_colorfulTime = 0;
            }
        }

        #region Public methods
        protected override void UpdateDrawingSate(Material mat, Rect rect)
        {
            if (m_penColors.Length > 1)
            {
                Color target = m_penColors[m_colorfulIndex];
                // Example: m_changeRate 2 at 60 fps adds about 0.033 per draw, so the target
                // switches after about 30 draws.
                m_penColor = Color.Lerp(m_penColor, target, Time.deltaTime * m_changeRate);
                m_colorfulTime += Time.deltaTime * m_changeRate;
                if (m_colorfulTime > 1)
                {
                    m_colorfulTime = 0;
                    ++m_colorfulIndex;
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
            // The cycle starts from the first colour instead of easing in from the previous pen
            // colour.
            if (m_penColors != null && m_penColors.Length > 0)
            {
                m_penColor = m_penColors[0];
            }
            base.SetCurType();
        }
        #endregion

        int m_colorfulIndex = 0;
        private float m_colorfulTime;
    }
}
