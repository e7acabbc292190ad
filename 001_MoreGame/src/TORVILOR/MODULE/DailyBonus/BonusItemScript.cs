/*
 * Animates one tile of a daily bonus grid and handles taps on it. Show fills in the day label and
 * icon, scales the tile and icon in, starts a breathing loop on the icon and then applies the
 * starting ItemState: Got shows the mask and check mark, and PreGot adds a glow and a spinning
 * light. Tapping a PreGot tile runs the click callback and DoGotEffect. DoGotEffect moves the icon
 * onto a shared target root, enlarges it and lights the root up, then waits for the caller's
 * follow-up coroutine. SetState lets the owner move a tile to another state later.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ContainerCoreMain;

namespace TORVILOR.MODULE.DailyBonus{

    public class BonusItemScript : MonoBehaviour
    {
        public Image blockBg;

        public Image blockBgGlow;
        public RawImage item;
        public Image itemBg;
        public RawImage lightBg;
        public Image mask;
        public Text nameOfDay;

        public Image rightMark;
        public SortLayerHelperScript giftFly;
        public SortLayerHelperScript giftDay;
        /// <summary>
        /// Sprites the two images carried from the prefab, saved in Show and restored by
        /// SetGotState.
        /// </summary>
        private Sprite blockBgSprite;
        private Sprite itemBgSprite;

        /// <summary>
        /// Sprites passed into Show, used for the highlighted PreGot look.
        /// </summary>
        private Sprite hBlockBgSprite;
        private Sprite hItemBgSprite;
        private string layerName;
        private Action mOnClickRightGift;
        private Func<IEnumerator> mOnGiftFinishMove;
        private ItemState mState;
        private RectTransform mTargetRoot;

        private void Awake ()
        {
            // Everything that animates in starts at zero scale or hidden, so the tile stays
            // invisible until Show runs.
            transform.localScale = Vector3.zero;
            rightMark.transform.localScale = Vector3.zero;
            if (lightBg)
                lightBg.gameObject.SetActive (false);
            mask.gameObject.SetActive (false);
            item.gameObject.SetActive (true);
            blockBgGlow.gameObject.SetActive (false);
            item.transform.localScale = Vector3.zero;
        }

        public IEnumerator Show (string layerName, Font font, string nameOfDay, Color nameOfDayColor, Texture2D itemIcon, ItemState state, Sprite blockBgSprite, Sprite itemBgSprite, RectTransform giftRoot, Action clickCallback, Func<IEnumerator> onGiftFinishMove, Action onShowFinished)
        {
            this.layerName = layerName;
            this.nameOfDay.font = font;
            this.nameOfDay.text = nameOfDay;
            this.nameOfDay.color = nameOfDayColor;
            item.texture = itemIcon;
            // The icon size comes from BestFit against the item background's width and height with
            // a 0.95 factor.
            var itemSize = itemIcon.BestFit(itemBg.rectTransform.rect.width, itemBg.rectTransform.rect.height,0.95f);
            item.rectTransform.sizeDelta = itemSize.size;
            mTargetRoot = giftRoot;
            mState = state;
            mOnClickRightGift = clickCallback;
            mOnGiftFinishMove = onGiftFinishMove;
            EventTriggerListener.Get (gameObject).OnUnityClick.RemoveAllListeners ();
            EventTriggerListener.Get (gameObject).OnUnityClick.AddListener (OnClick);
            // The parameters blockBgSprite and itemBgSprite shadow the fields. These two lines
            // save the images' current sprites into the fields, and the next two store the
            // passed-in sprites as the highlighted pair.
            this.blockBgSprite = blockBg.sprite;
            this.itemBgSprite = itemBg.sprite;
            hBlockBgSprite = blockBgSprite;
            hItemBgSprite = itemBgSprite;
            // Only PreGot switches to the passed-in sprites and shows the glow and the day badge
            // at sorting value 50.
            if (state == ItemState.PreGot)
            {
                blockBgGlow.gameObject.SetActive (true);
                blockBg.sprite = blockBgSprite;
                itemBg.sprite = itemBgSprite;
                giftDay.gameObject.SetActive (true);
                giftDay.LayerName = layerName;
                giftDay.LayerValue = 50;
            }
            // The tile's 0.35 s scale-in is not awaited; the code waits only for the shorter 0.25
            // s icon tween, so the rest runs while the tile is still growing.
            transform.DOScale (1f, 0.35f).SetEase (Ease.OutBack);
            yield return item.transform.DOScale (1f, 0.25f).SetEase (Ease.OutCubic).WaitForCompletion ();
            // Breathing loop between 1 and 0.93 for the tile's lifetime; DoGotEffect kills and
            // restarts it after moving the icon.
            item.transform.DOScale (0.93f, 1f).SetEase (Ease.InOutSine).SetLoops (int.MaxValue, LoopType.Yoyo);
            switch (state)
            {
                case ItemState.Got:
                    yield return SetGotState ();
                    break;
                case ItemState.PreGot:
                {
                    if (lightBg)
                    {
                        lightBg.gameObject.SetActive (true);
                        // One full turn every 2 seconds, repeating until OnClick kills the tween.
                        lightBg.transform.DOLocalRotate (Vector3.forward * 360, 2, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Restart);
                    }
                    break;
                }
                case ItemState.Normal:
                    break;
            }

            // Called after the state-specific work, so for Got the check mark bounce has already
            // finished.
            if (onShowFinished != null)
                onShowFinished ();
        }

        /// <summary>
        /// Restores the prefab sprites, shows the mask and bounces the check mark in over 0.25
        /// seconds.
        /// </summary>
        public IEnumerator SetGotState ()
        {
            itemBg.sprite = itemBgSprite;
            blockBg.sprite = blockBgSprite;
            mask.gameObject.SetActive (true);
            yield return rightMark.transform.DOScale (1f, 0.25f).SetEase (Ease.OutBounce).WaitForCompletion ();
        }

        private void OnClick ()
        {
            switch (mState)
            {
                case ItemState.Got:
                    giftDay.gameObject.SetActive (false);
                    break;
                case ItemState.PreGot:
                {
                    // The owner's callback runs before the effect starts.
                    if (mOnClickRightGift != null)
                        mOnClickRightGift ();
                    if (lightBg)
                    {
                        lightBg.transform.DOKill ();
                        lightBg.gameObject.SetActive (false);
                    }
                    StartCoroutine (DoGotEffect ());
                    giftDay.gameObject.SetActive (false);
                    break;
                }
                case ItemState.Normal:
                    // Raycasts stay off during the 0.3 second shake so repeated taps cannot stack
                    // shakes; the completion callback turns them back on.
                    GetComponent<Graphic>().raycastTarget = false;
                    item.rectTransform.DOShakeScale (0.3f, 0.3f, 50, randomness: 0).SetEase (Ease.InOutBack).OnComplete (() => GetComponent<Graphic>().raycastTarget = true);
                    break;
            }
        }

        public IEnumerator DoGotEffect ()
        {
            // mTargetRoot must carry a Graphic, whose color serves as the light behind the claimed
            // icon.
            var blueLight = mTargetRoot.GetComponent<Graphic>();
            // A pulse left on the shared target root by an earlier claim is stopped first.
            blueLight.DOKill ();
            blueLight.color = Color.clear;
            // After reparenting, the icon no longer follows the tile's own scale or visibility.
            item.rectTransform.SetParent (mTargetRoot);
            var itemCanvas = item.gameObject.GetComponent <Canvas>();
            if (!itemCanvas)
                itemCanvas = item.gameObject.AddComponent <Canvas>();
            // The icon gets its own Canvas with override sorting at order 5 on the tile's layer.
            // giftFly uses value 4 on the same layer, so it draws just beneath the icon.
            itemCanvas.overrideSorting = true;
            itemCanvas.sortingLayerName = layerName;
            itemCanvas.sortingOrder = 5;
            giftFly.gameObject.SetActive (true);
            giftFly.LayerName = itemCanvas.sortingLayerName;
            giftFly.LayerValue = 4;
            // The target size is BestFit against C.ITEM_BOUND. The size grows linearly over 0.7 s
            // while the move to 35 units above the new parent's anchor eases out, and only the
            // move is awaited.
            var bound = item.texture.BestFit(C.ITEM_BOUND.x, C.ITEM_BOUND.y);
            float time = 0.7f;

            item.rectTransform.DOSizeDelta (bound.size, time).SetEase (Ease.Linear);
            yield return item.rectTransform.DOAnchorPos (Vector2.up * 35, time).SetEase (Ease.OutExpo).WaitForCompletion ();
            // Scale is reset because the breathing loop started in Show leaves it anywhere between
            // 0.93 and 1; that loop is killed first so only the new one runs.
            item.transform.DOKill ();
            item.transform.localScale = Vector3.one;
            item.transform.DOScale (0.93f, 1f).SetEase (Ease.InOutSine).SetLoops (int.MaxValue, LoopType.Yoyo);
            giftFly.gameObject.SetActive (false);

            // The root fades from clear to white in 0.3 s and then pulses between white and white
            // times 0.7, which also brings alpha down to 0.7.
            yield return blueLight.DOColor (Color.white, 0.3f).WaitForCompletion ();
            blueLight.DOColor (Color.white * 0.7f, 1).SetEase (Ease.InOutSine).SetLoops (int.MaxValue, LoopType.Yoyo);
            // Awaiting the caller's coroutine lets the claim sequence go on only after the gift
            // has settled.
            if (mOnGiftFinishMove != null)
                yield return mOnGiftFinishMove ();
        }

        /// <summary>
        /// Unlike Show, this applies the new state without the scale-in or the spinning light.
        /// </summary>
        public void SetState (ItemState state)
        {
            mState = state;
            switch (state)
            {
                case ItemState.Got:
                    giftDay.gameObject.SetActive (false);
                    StartCoroutine (SetGotState ());
                    break;
                case ItemState.PreGot:
                    itemBg.sprite = hItemBgSprite;
                    blockBg.sprite = hBlockBgSprite;
                    mask.gameObject.SetActive (false);
                    // The check mark is collapsed so a later SetGotState can bounce it in again.
                    rightMark.transform.localScale = Vector3.zero;
                    giftDay.gameObject.SetActive (true);
                    giftDay.LayerName = this.layerName;
                    giftDay.LayerValue = 50;
                    break;
                case ItemState.Normal:
                    break;
                default:
                    // Any value outside the three handled states throws.
                    throw new ArgumentOutOfRangeException ("state", state, null);
            }
        }
    }
}
