/*
 * Two interfaces for a texture painter. The first reads out its canvas, brush, render-texture and
 * particle settings. The second writes the same kinds of settings and adds the drawing calls. Rt,
 * CanvasMat and PMRt can be both read and written on the second, so a painter's render textures
 * and material can be read back as well as set.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SkeletonPainter
{
	/// <summary>
	/// The settings a painter carries, as read when one painter's settings are copied to another.
	/// </summary>
	public interface IPainter
	{
		string SortingLayerName { get; }
		int SortingOrder { get; }
		Vector2 CanvasSize { get; }
		CullMode CullMode { get; }
		RenderTexture Rt { get; }
		Material CanvasMat { get; }
		RenderTexture PMRt { get; }
		Color[] PenColors { get; }
		Texture[] PenTexs { get; }
		Texture MaskTex { get; }
		Texture SourceTex { get; }
		bool DrawParticle { get; }
		float BrushScale { get; }
		float DrawLerpDamp { get; }
		float ChangeRate { get; }
		bool IsAutoInit { get; }
		SpineParticleSetting ParticleSetting { get; }
	}

	/// <summary>
	/// A brush that TexturePainterManager sets up and draws with.
	/// </summary>
	public interface ITexturePainter
	{
		TexturePainter SelfComponent { get; }
		string SortingLayerName { set; }
		int SortingOrder { set; }
		Vector2 CanvasSize { set; }
		/// <summary>
		/// IPainter has no matching getter, so the canvas colour is the one setting here that can't
		/// be read from an IPainter.
		/// </summary>
		Color CanvasColor { set; }
		CullMode CullMode { set; }
		RenderTexture Rt { get; set; }
		Material CanvasMat { get; set; }
		RenderTexture PMRt { get; set; }
		Color[] PenColors { set; }
		Texture[] PenTexs { set; }
		Texture MaskTex { set; }
		Texture SourceTex { set; }
		bool DrawParticle { set; }
		float BrushScale { set; }
		float DrawLerpDamp { set; }
		float ChangeRate { set; }
		bool IsAutoInit { set; }
		SpineParticleSetting ParticleSetting { set; }
		void Init();
		void ClickDraw(Vector3 screenPos, Camera camera = null);
		void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false);
		void EndDraw();
		void ClearCanvas();
	}
}
