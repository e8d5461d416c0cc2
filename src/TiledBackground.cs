/*
 * Sets one shared scroll speed on the clouds, wall, ground and lava layers. The speed comes from
 * the game speed, a booster multiple of the default, or the default itself, and each change is
 * pushed to all four items at once.
 */
using UnityEngine;

public class TiledBackground : MonoBehaviour
{
    [SerializeField] private TiledBackgroundItem itemClouds;
    [SerializeField] private TiledBackgroundItem itemWall;
    [SerializeField] private TiledBackgroundItem itemGround;
    [SerializeField] private TiledBackgroundItem itemLava;

    [SerializeField] private float speedDefault = 3.4f;
    [SerializeField] private float speedCurrent = 3.4f;

    public void OnSetSpeed(float speed)
    {
        // Scales game speed by 0.0441, so a speed of 100 scrolls at 4.41.
        speedCurrent = speed * 0.01f * 4.41f;
        ApplySpeed();
    }

    public void ActivateBoosterSpeed()
    {
        // With the default 3.4 the booster speed is about 15.
        speedCurrent = 4.41f * speedDefault;
        ApplySpeed();
    }

    public void ResetSpeed()
    {
        speedCurrent = speedDefault;
        ApplySpeed();
    }

    private void Start()
    {
        ApplySpeed();
    }

    private void ApplySpeed()
    {
        itemClouds.SetSpeed(speedCurrent);
        itemWall.SetSpeed(speedCurrent);
        itemGround.SetSpeed(speedCurrent);
        itemLava.SetSpeed(speedCurrent);
    }
}
