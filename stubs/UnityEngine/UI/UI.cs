// Stand-in for UnityEngine.UI: Graphic, MaskableGraphic, Image, RawImage, Text,
// Button, InputField and CanvasScaler. They carry state only (nothing is drawn); a pointer click
// on an active Button invokes onClick, setting InputField.text raises onValueChanged, and
// SetNativeSize sizes the RectTransform from the sprite or texture as Unity does.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;
        static Texture2D s_WhiteTexture;

        [SerializeField] Material m_Material;

        // Unity's Texture2D.whiteTexture: what a Graphic shows when it has no texture of its own.
        static Texture2D WhiteTexture
        {
            get
            {
                if (s_WhiteTexture) return s_WhiteTexture;
                s_WhiteTexture = new Texture2D(4, 4) { name = "UnityWhite" };
                for (int y = 0; y < 4; y++)
                    for (int x = 0; x < 4; x++) s_WhiteTexture.SetPixel(x, y, Color.white);
                s_WhiteTexture.Apply();
                return s_WhiteTexture;
            }
        }

        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                return s_DefaultUI ? s_DefaultUI : (s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
            }
            set { m_Material = value; }
        }
        // No IMaterialModifier (Mask) exists here, so the rendered material is the material.
        public virtual Material materialForRendering { get { return material; } }

        // The texture of material, else white: Unity's fallback for Image and RawImage.
        protected Texture MaterialOrWhite()
        {
            var m = material;
            return m != null && m.mainTexture != null ? m.mainTexture : WhiteTexture;
        }

        public virtual void SetNativeSize() { }

        protected void SetSize(float w, float h)
        {
            var rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        // Size in canvas units: sprite pixels scaled by the reference 100 pixels per unit.
        public override void SetNativeSize()
        {
            if (sprite == null) return;
            float ppu = sprite.pixelsPerUnit / 100f;
            SetSize(sprite.rect.width / ppu, sprite.rect.height / ppu);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        public override void SetNativeSize()
        {
            var tex = texture != null ? texture : MaterialOrWhite();
            SetSize(tex.width, tex.height);
        }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public float lineSpacing { get; set; } = 1f;
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive()) onClick.Invoke();
        }
    }

    public class InputField : UIBehaviour
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        string m_Text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        // As Unity's single-line field: nulls, line breaks and tabs are dropped, and onValueChanged
        // raised with the new text.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                m_Text = (value ?? "").Replace("\0", "").Replace("\n", "").Replace("\t", "");
                onValueChanged?.Invoke(m_Text);
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }
}
