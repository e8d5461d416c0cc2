/*
 * Moves a button's label between an "up" and a "down" anchored position from pointer events, so
 * the text looks pressed only while the pointer is both held and over the button. isEnter tracks
 * hover and isSelect tracks the press. Re-entering while still pressed restores the down position,
 * and exit or release puts the label back up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTextController : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerUpHandler, IPointerDownHandler {

    [SerializeField]
    private Vector2 pointerUpTextLocalPosition;

    [SerializeField]
    private Vector2 pointerDownTextLocalPosition;

    private RectTransform textTransform;

    private bool isSelect;
    private bool isEnter;

    void Start () {
        // Index 0 is this object's own RectTransform, so index 1 is the first child RectTransform;
        // the label must be that first child.
        textTransform = GetComponentsInChildren<RectTransform>()[1];
        textTransform.anchoredPosition = pointerUpTextLocalPosition;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
        if (isSelect) {
            textTransform.anchoredPosition = pointerDownTextLocalPosition;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isEnter) {
            textTransform.anchoredPosition = pointerDownTextLocalPosition;
        }
        isSelect = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isSelect = false;
        textTransform.anchoredPosition = pointerUpTextLocalPosition;
    }

    public void OnDeselect(BaseEventData data) {
        isSelect = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
        textTransform.anchoredPosition = pointerUpTextLocalPosition;
    }

}
