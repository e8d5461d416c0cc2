/*
 * Shows the current score as a fill bar toward a set target and lights an egg icon once the target
 * is reached. The egg and its unlock apply only after at least one earlier race. Show resets the
 * panel for a new run, UpdatePanel advances it, and IsReadySimpleEgg reports whether the target
 * was reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScorePanel : MonoBehaviour
{
    [SerializeField]
    private int scoreForEgg;

    [SerializeField]
    private Image fill;
    [SerializeField]
    private Image egg;

    [SerializeField]
    private CanvasGroup panelCanvasGroup;
    [SerializeField]
    private CanvasGroup eggCanvasGroup;

    [SerializeField]
    private Color darkColor;
    [SerializeField]
    private Color lightColor;

    /// <summary>
    /// Once set true in a run, it stays true until the next Show, even if later scores are lower.
    /// </summary>
    private bool isDone;

    public void Init()
    {
        Hide();
    }

    public void Show()
    {
        isDone = false;

        egg.color = darkColor;

        eggCanvasGroup.alpha = ERProfileStorageManager.Instance.ReplayRaceCount > 0 ? 1 : 0;
        panelCanvasGroup.alpha = 1;
        UpdatePanel(0);
    }

    public void Hide()
    {
        panelCanvasGroup.alpha = 0;
    }

    /// <summary>
    /// The fill is capped at 1: with scoreForEgg 50, a score of 25 gives 0.5 and a score of 80
    /// gives 1.
    /// </summary>
    public void UpdatePanel(int score)
    {
        fill.fillAmount = Mathf.Min((float)score / scoreForEgg, 1);

        // On the first race ever the bar still fills, but the egg is neither lit nor counted as
        // ready.
        if (score >= scoreForEgg && ERProfileStorageManager.Instance.ReplayRaceCount > 0)
        {
            isDone = true;
            egg.color = lightColor;
        }
    }

    public bool IsReadySimpleEgg()
    {
        return isDone;
    }
}
