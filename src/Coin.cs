/*
 * A road coin that cycles through its sprites every 0.05 s from Start. On Collision it disables
 * its collider, stops and hides itself through inherited RoadObject members, sets the animator's
 * pickUp flag and destroys itself two seconds later.
 */
using UnityEngine;

public class Coin : RoadObject
{
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Sprite[] coinsSprites;

    [SerializeField]
    private BoxCollider2D coinCollider;

    private Coroutine spriteAnimation;

    public void Collision()
    {
        // The collider goes off first so the coin cannot be collected again during the two-second
        // delay.
        coinCollider.enabled = false;

        Stop();
        SetAlpha(0f);
        animator.SetBool("pickUp", true);
        Invoke("SelfDestroy", 2f);
    }

    private void SelfDestroy()
    {
        if (spriteAnimation != null)
        {
            StopCoroutine(spriteAnimation);
            spriteAnimation = null;
        }
        Destroy(gameObject);
    }

        // Use this for initialization
    private void Start ()
    {
        spriteAnimation = StartCoroutine(CoinAnimation());
    }

    private System.Collections.IEnumerator CoinAnimation()
    {
        var counter = 0;
        while (true)
        {
            spriteRenderer.sprite = coinsSprites[counter];
            // Wraps to the first sprite after the last one.
            counter = (counter + 1 >= coinsSprites.Length) ? 0 : counter + 1;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
