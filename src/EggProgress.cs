/*
 * Progress bar toward a special egg, backed by counters stored in ERProfileStorageManager.
 * UpdateValue sizes the fill and the label from the current and maximum values. It makes the
 * button clickable and animated only when those two values are equal. A click opens the special
 * egg window and sends an analytics event. It then zeroes the progress, sets the next target from
 * eggsAmount and raises the claim count.
 */
using System;
using Game.Assets.Scripts.View;
using UnityEngine;
using UnityEngine.UI;


public class EggProgress : MonoBehaviour
{
    [SerializeField] private CollectIndicator collectIndicator;
    [SerializeField] private RectTransform fill;
    [SerializeField] private Button eggButton;
    [SerializeField] private Text value;
    [SerializeField] private int[] eggsAmount;

    private Animator animator;

    private float maxWidth;

    public void Init(Action<EggsTypes> showEggWindow)
    {
        animator = eggButton.GetComponent<Animator>();
        // The fill's width at Init is taken as the full width. Later updates shrink it from this
        // value.
        maxWidth = fill.rect.width;

        eggButton.onClick.AddListener(() => 
        {
            showEggWindow(EggsTypes.Special);

            GaltaNo.Analytics.Analytics.SendEvent(
            "ChestCollected",
            new System.Collections.Generic.Dictionary<string, object>
            {
                { "gameID", LevelGenerator.gameID },
                { "chestType", EggsTypes.Special.ToString() },
                { "reason", "EggProgress" }
            },
            GaltaNo.Analytics.EnumPriority.Medium);

            ERProfileStorageManager.Instance.SpecialEggProgressValue = 0;
            // Clamped so that the last entry repeats once the claims run past the array. With
            // eggsAmount {5, 10, 20} and a count of 7, the index is 2 and the target becomes 20.
            int index = Mathf.Min(ERProfileStorageManager.Instance.SpecialEggProgressCount,eggsAmount.Length - 1);
            ERProfileStorageManager.Instance.SpecialEggProgressMaxValue = eggsAmount[index];

            ERProfileStorageManager.Instance.SpecialEggProgressCount++;

            UpdateValue();
        });

        UpdateValue();
    }

    public void UpdateValue()
    {
        int currentValue = ERProfileStorageManager.Instance.SpecialEggProgressValue;
        int maxValue = ERProfileStorageManager.Instance.SpecialEggProgressMaxValue;

        // Only exact equality counts as full. A value above the maximum leaves the button
        // unclickable.
        eggButton.image.raycastTarget = currentValue == maxValue;

        // The Active animation is switched on only while this object is itself active.
        if (currentValue == maxValue && gameObject.activeSelf)
        {
            animator.SetBool("Active", true);
        }
        else
        {
            animator.SetBool("Active", false);
        }

        // The fill width is proportional to progress. With maxWidth 200 and a progress of 3/10,
        // the fill is 60 wide.
        fill.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maxWidth * ((float)currentValue / maxValue));
        value.text = currentValue + "/" + maxValue;
    }
}
