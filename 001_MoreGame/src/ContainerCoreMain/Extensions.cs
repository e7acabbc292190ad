/*
 * Stand-alone extension helpers for Unity components, textures, collections and Spine UI
 * skeletons; they share no state.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace TORVILOR.Extensions
{
}

namespace ContainerCoreMain
{
    public static class Extensions
    {
        public static T GetOrAddComponent<T>(this Component c) where T : Component
        {
            var t = c.GetComponent<T>();
            // A missing component fails Unity's bool test, so a new one is added; an existing one
            // is returned as is.
            return t ? t : c.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// The largest rect of the texture's aspect that fits into maxWidth x maxHeight, times scale.
        /// </summary>
        public static Rect BestFit(this Texture tex, float maxWidth, float maxHeight, float scale = 1f)
        {
            // The smaller ratio keeps both sides inside the box: a 200x100 texture in 100x100
            // gives min(0.5, 1) = 0.5, so the rect is 100x50 before scale.
            float ratio = Mathf.Min(maxWidth / tex.width, maxHeight / tex.height) * scale;
            return new Rect(0, 0, tex.width * ratio, tex.height * ratio);
        }

        public static T GetRandom<T>(this IList<T> list)
        {
            // With int bounds Random.Range excludes the upper one, so every index is reachable; an
            // empty list throws on the index.
            return list[Random.Range(0, list.Count)];
        }

        public static bool IsNotEmpty<T>(this ICollection<T> c)
        {
            return c != null && c.Count > 0;
        }

        public static void ChangeSkin(this SkeletonGraphic g, string skinName)
        {
            var skeleton = g.Skeleton;
            if (skeleton.Skin != null && skeleton.Skin.Name == skinName)
            {
                return;
            }
            skeleton.SetSkin(skinName);
            skeleton.SetSlotsToSetupPose();
        }
    }
}
