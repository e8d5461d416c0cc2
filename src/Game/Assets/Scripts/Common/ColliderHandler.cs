/*
 * Forwards 2D trigger-enter events from a GameObject to a delegate, passing the object itself
 * along with the collider. AddHandler reuses an existing handler, so repeated calls return the
 * same component.
 */
using UnityEngine;

namespace Game.Assets.Scripts.Common
{
  public sealed class ColliderHandler : MonoBehaviour
  {
    public delegate void TriggerDelegate2D(GameObject go, Collider2D col);
    public TriggerDelegate2D TriggerEnter2D;

    private void OnTriggerEnter2D(Collider2D col)
    {
      if (null != TriggerEnter2D)
      {
        TriggerEnter2D(gameObject, col);
      }
    }

    public static ColliderHandler AddHandler(GameObject go)
    {
      var handler = go.GetComponent<ColliderHandler>();
      if (null == handler)
      {
        handler = go.AddComponent<ColliderHandler>();
      }

      return handler;
    }
  }
}
