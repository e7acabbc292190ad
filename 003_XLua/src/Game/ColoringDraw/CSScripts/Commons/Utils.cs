/*
 * Gives a Spine slot its own material, built from the named shader on first use, and points it at
 * the slot attachment's sub-rectangle of its atlas texture through the _MainTex and _Rect
 * properties.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity.Modules.AttachmentTools;
using DG.Tweening;

namespace Game.ColoringDraw.CSScripts.Commons
{
    public class Utils
    {
        /// <summary>
        /// 设置材质参数
        /// </summary>
        public static Material SetSlotRenderData(SkeletonAnimation sk, string slotName, string shaderName)
        {
            var slot = sk.skeleton.FindSlot(slotName);
            // An existing custom material for this slot is reused and returned; a new one is made
            // only for a slot without one.
            Material mat;
            if (!sk.CustomSlotMaterials.TryGetValue(slot, out mat))
            {
                mat = new Material(Shader.Find(shaderName));
                sk.CustomSlotMaterials[slot] = mat;
            }

            var region = slot.Attachment.GetRegion();
            var regionMat = slot.Attachment.GetMaterial();
            var regionTexture = regionMat.mainTexture;

            // With no texture, the material is still returned but _MainTex and _Rect are left as
            // they were.
            if (regionTexture)
            {
                // The multiply by 1.0f forces float division, giving 0..1 fractions of the texture
                // size; for example, a region at x 256 and width 128 in a 1024-wide texture gives
                // 0.25 and 0.125.
                var rect = new Vector4(
                    region.x * 1.0f / regionTexture.width,
                    region.y * 1.0f / regionTexture.height,
                    region.width * 1.0f / regionTexture.width,
                    region.height * 1.0f / regionTexture.height);

                mat.SetTexture("_MainTex", regionTexture);
                mat.SetVector("_Rect", rect);
            }

            return mat;
        }
    }
}
