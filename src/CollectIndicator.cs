using UnityEngine;

// The mark that tells something is ready to collect.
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
