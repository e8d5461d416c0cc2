/*
 * Converts a UI image's screen position to a world point with the main camera at Start, fixing z
 * at 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlaceholder : MonoBehaviour
{
    [SerializeField] private Image image;

    private Vector3 resPosition = Vector3.zero;

    private void Start()
    {
        resPosition = Camera.main.ScreenToWorldPoint(image.rectTransform.position);
        resPosition = new Vector3(resPosition.x, resPosition.y, 10.0f);
    }

    public Vector3 GetPosition()
    {
        // Returns the zero vector until Start has run.
        return resPosition;
    }
}
