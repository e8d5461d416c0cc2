/*
 * A component that shows or hides its own game object; Init starts it hidden.
 */
using UnityEngine;

public class CollectIndicator : MonoBehaviour
{
    public void Init()
    {
        HideIndicator();
    }

    public void ShowIndicator()
    {
        gameObject.SetActive(true);
    }

    public void HideIndicator()
    {
        gameObject.SetActive(false);
    }
}
