/*
 * Fills the end-of-game screen's slots with banners drawn at random by weight. For each slot, Show
 * keeps drawing from the banners not yet drawn until one stays active after its own Show, so a
 * banner that hides itself uses up its draw but not the slot. Each banner gets UpdateBanners as
 * its callback, so any of them can ask the visible ones to refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FinishGameScreen : MonoBehaviour
{
    /// <summary>
    /// Base for one slot's banner: Init wires the button to OnSelected, and Show records the slot
    /// and runs OnShow, which by default activates the object, so a subclass can stay hidden by
    /// overriding it.
    /// </summary>
    public abstract class Banner : MonoBehaviour
    {
        [SerializeField] protected float[] probability;
        [SerializeField] protected Button button;
        [SerializeField] protected GameObject[] content;

        protected int state;
        protected int slotIndex;

        public Action UpdateFinishScreen;

        public void Init()
        {
            button.onClick.AddListener(OnSelected);
            OnInit();
        }

        public void Show(int slot)
        {
            slotIndex = slot;
            OnShow();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            OnHide();
        }

        /// <summary>
        /// Activates only the content entry whose index equals contentState; an out-of-range index
        /// hides them all.
        /// </summary>
        protected void ShowContent(int contentState)
        {
            for (int i = 0; i < content.Length; i++)
            {
                content[i].SetActive(i == contentState);
            }
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShow()
        {
            gameObject.SetActive(true);
        }

        protected virtual void OnHide()
        {
        }

        public virtual void UpdateCurrentState()
        {
        }

        protected abstract void OnSelected();

        public abstract float GetProbability();
    }

    [SerializeField] private Banner[] banners;
    [SerializeField] private Transform[] slots;

    public void Init()
    {
        foreach (var banner in banners)
        {
            banner.UpdateFinishScreen = UpdateBanners;
            banner.Init();
        }
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        foreach (var banner in banners)
        {
            banner.Hide();
        }

        var candidates = banners.ToList();
        for (int slot = 0; slot < slots.Length; slot++)
        {
            Banner shown = null;
            while (shown == null && candidates.Count > 0)
            {
                var banner = Pick(candidates);
                if (banner == null)
                {
                    // A zero total weight means none of the remaining banners can be drawn, so the
                    // remaining slots are left empty.
                    return;
                }
                candidates.Remove(banner);
                banner.transform.SetParent(slots[slot], false);
                banner.Show(slot);
                if (banner.gameObject.activeSelf)
                {
                    shown = banner;
                }
            }
        }
    }

    public void Hide()
    {
        foreach (var banner in banners)
        {
            banner.Hide();
        }
        gameObject.SetActive(false);
    }

    public void UpdateBanners()
    {
        foreach (var banner in banners.Where(b => b.gameObject.activeSelf))
        {
            banner.UpdateCurrentState();
        }
    }

    /// <summary>
    /// Weighted draw in which negative probabilities count as zero. With weights 1, 0, 3 (total 4)
    /// and a draw of 2.5, the first is passed (2.5 &gt; 1, so the draw becomes 1.5), the second is
    /// passed for having zero weight, and the third is returned.
    /// </summary>
    private static Banner Pick(List<Banner> candidates)
    {
        var weights = candidates.Select(b => Mathf.Max(0f, b.GetProbability())).ToList();
        var total = weights.Sum();
        if (total <= 0f)
        {
            return null;
        }
        var draw = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < candidates.Count; i++)
        {
            if (weights[i] > 0f && draw <= weights[i])
            {
                return candidates[i];
            }
            draw -= weights[i];
        }
        // Fallback for when subtraction leaves the draw above every remaining weight, for example
        // through float rounding.
        return candidates.Last(b => b.GetProbability() > 0f);
    }
}
