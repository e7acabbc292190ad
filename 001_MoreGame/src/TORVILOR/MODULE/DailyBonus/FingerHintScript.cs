/*
 * Drives a looping finger hint. SetFingerClickTarget moves the finger next to a target and
 * switches it on with an optional callback and visibility check. The coroutine started in Start
 * then shows the graphic for 1.666 seconds and hides it for 3 seconds forever, calling the
 * callback on each visible cycle. HideFinger switches it off until the next SetFingerClickTarget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

namespace TORVILOR.MODULE.DailyBonus
{
    public class FingerHintScript : MonoBehaviour
    {
        /// <summary>
        /// These waits are static, so every instance shares the same two objects.
        /// </summary>
        private static WaitForSeconds SHOWTIME = new WaitForSeconds(1.666f);
        private static WaitForSeconds HIDETIME = new WaitForSeconds(3);

        public SkeletonGraphic graphic;

        private bool isShowFinger;
        private System.Action onFingerHint;
        private System.Func<bool> checkShouldShow;

        // Use this for initialization
        IEnumerator Start()
        {
            yield return ShowFingerHint();
        }

        public void HideFinger()
        {
            isShowFinger = false;
            this.graphic.enabled = isShowFinger;
        }

        public void SetFingerClickTarget(Transform target, Vector3 offset, System.Action onHint = null, System.Func<bool> checker = null)
        {
            this.isShowFinger = true;
            this.transform.position = target.position + offset;
            this.onFingerHint = onHint;
            this.checkShouldShow = checker;
        }

        IEnumerator ShowFingerHint(Transform target = null)
        {
            if (target != null)
            {
                SetFingerClickTarget(target, Vector3.zero);
            }
            while (true)
            {
                // A null checker counts as passing, so only isShowFinger decides.
                var show = isShowFinger && (checkShouldShow == null || checkShouldShow());
                this.graphic.enabled = show;
                if (show && onFingerHint != null)
                {
                    onFingerHint();
                }
                yield return SHOWTIME;
                this.graphic.enabled = false;
                yield return HIDETIME;
            }
        }

    }

}
