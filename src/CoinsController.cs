/*
 * Spawns one coin on a random lane every three seconds, starting after a one-second delay, and
 * destroys the previous coin each time. Speed changes are passed on to the coin that is currently
 * live.
 */
using UnityEngine;

public class CoinsController : MonoBehaviour
{
    [SerializeField] private System.Collections.Generic.List<Transform> highlightingPositions;
    [SerializeField] private System.Collections.Generic.List<Transform> movingPositions;

    [SerializeField] private Coin coinPrefab;

    private Coin coin;

    public void OnSetSpeed(float speed)
    {
        if (coin != null)
        {
            coin.OnSetSpeed(speed);
        }
    }

    public void StartCoinsGeneration()
    {
        // Cancelling first stops a second call from stacking another repeating schedule.
        // InvokeRepeating finds the method by its name string, so the string must match
        // CoinCreater.
        StopCoinsGeneration();
        InvokeRepeating("CoinCreater", 1.0f, 3.0f);
    }

    public void StopCoinsGeneration()
    {
        CancelInvoke("CoinCreater");
    }

    private void CoinCreater()
    {
        if (coin != null)
        {
            Destroy(coin.gameObject);
        }

        coin = Instantiate(coinPrefab);

        // The integer Range excludes its upper bound, so line is 1, 2 or 3. Index 0 is never
        // picked here, and both position lists need at least four entries.
        int line = Random.Range(1, 4);
        coin.gameObject.transform.SetParent(highlightingPositions[line], false);

        coin.gameObject.transform.localPosition = new Vector3(0, 0, 10f);

        coin.Init(movingPositions[line], line, true);
    }
}
