/*
 * Destroys its own GameObject as soon as it awakes.
 */
using UnityEngine;

public class DestroyInRelease : MonoBehaviour
{
    private void Awake()
    {
        Destroy(gameObject);
    }
}
