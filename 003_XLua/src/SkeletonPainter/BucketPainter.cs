/*
 * Acts as a fill tool: a click or a drag draws no stroke. Instead it clears the whole colour
 * render texture to the pen colour and resets the whole mask texture to MaskC when m_drawParticle
 * is set, else to DMaskC. The screen position and camera are not used. Both methods then restore
 * the default render target.
 */
using UnityEngine;

namespace SkeletonPainter
{
    [System.Serializable]
    public class BucketPainter : TexturePainter
    {
        #region Public methods

        public override void ClickDraw(Vector3 screenPos, Camera camera = null)
        {
            // 重置圖紙
            Graphics.SetRenderTarget(m_rt);
            GL.Clear(false, true, m_penColor);
            Graphics.SetRenderTarget(m_PMRt);
            GL.Clear(false, true, m_drawParticle ? MaskC : DMaskC);
            Graphics.SetRenderTarget(null);//返回卡片输出
        }
        public override void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
        {
            // 重置圖紙
            Graphics.SetRenderTarget(m_rt);
            GL.Clear(false, true, m_penColor);
            Graphics.SetRenderTarget(m_PMRt);
            GL.Clear(false, true, m_drawParticle ? MaskC : DMaskC);
            Graphics.SetRenderTarget(null);//返回卡片输出
        }

        #endregion


        protected override void UpdateDrawingSate(Material mat, Rect rect)
        {
            mat.color = m_penColor;
        }

        protected override void SetCurType()
        {
            SetShader(Shader.Find("Painter/Draw Line Shader"));
            base.SetCurType();
        }
    }
}
