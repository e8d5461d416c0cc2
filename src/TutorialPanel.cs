/*
 * Shows either the swipe hint or the tap hint, never both.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour
{
    [SerializeField] private GameObject swipe;
    [SerializeField] private GameObject tap;

    public void ShowSwipe()
    {
        swipe.SetActive(true);
        tap.SetActive(false);
    }

    public void ShowTap()
    {
        swipe.SetActive(false);
        tap.SetActive(true);
    }
}
