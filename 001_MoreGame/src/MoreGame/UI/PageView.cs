using UnityEngine;
using DG.Tweening;

namespace MoreGame.UI
{
    /// <summary>
    /// Pages through the children of content, one view width per page.
    /// </summary>
    public class PageView : MonoBehaviour
    {
        public RectTransform content;

        public int currentPage { get; private set; }

        /// <summary>
        /// The index of the last page.
        /// </summary>
        public int totalPage
        {
            get { return Mathf.Max(0, content.childCount - 1); }
        }

        public void GotoPage(int page, bool animate)
        {
            currentPage = Mathf.Clamp(page, 0, totalPage);
            var target = new Vector2(-currentPage * ((RectTransform)transform).rect.width, content.anchoredPosition.y);
            if (animate)
            {
                content.DOAnchorPos(target, 0.3f);
            }
            else
            {
                content.anchoredPosition = target;
            }
        }
    }
}
