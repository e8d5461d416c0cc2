/*
 * Spawns obstacles one at a time on a timer whose range depends on the current speed.
 * CheckInterval picks the interval entry for a speed, and the generation coroutine repeatedly
 * draws a prefab index, places the obstacle in a way chosen by its type, waits part of a random
 * interval, raises ObstaclePassed, then waits the rest. Prefab indices come from a bag of seven,
 * so each is used once before any repeats. StartObstaclesGeneration restarts the coroutine, and
 * OnSetSpeed updates both the interval and the live obstacle's speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    [SerializeField] private List<Transform> highlightingPositions;
    [SerializeField] private List<Transform> movingPositions;
    [SerializeField] private List<Obstacle> obstaclesPrefabs;
    [SerializeField] private List<ObstacleInterval> obstaclesIntervals;

    /// <summary>
    /// Together with waitingObstacles this forms a bag: indices move from waiting to used, and when
    /// waiting empties, used is copied back.
    /// </summary>
    private List<int> usedObstacles = new List<int>();
    /// <summary>
    /// Hard-coded indices 0 to 6, so obstaclesPrefabs needs at least seven entries.
    /// </summary>
    private List<int> waitingObstacles = new List<int> {0, 1, 2, 3, 4, 5, 6};

    private Obstacle obstacle;
    private ObstacleInterval currentObstacleInterval;

    private Coroutine coroutine;

    public Action ObstaclePassed;

    public void Init()
    {
        CheckInterval(0);
    }

    public void OnSetSpeed(float speed)
    {
        CheckInterval(speed);
        if (obstacle != null) obstacle.OnSetSpeed(speed);
    }

    /// <summary>
    /// Uses half-open ranges [startSpeed, endSpeed); if several match, the last wins, and if none
    /// match, the previous interval stays.
    /// </summary>
    private void CheckInterval(float speed)
    {
        for (int i = 0; i < obstaclesIntervals.Count; i++)
        {
            if (speed >= obstaclesIntervals[i].startSpeed && 
                speed < obstaclesIntervals[i].endSpeed)
            {
                currentObstacleInterval = obstaclesIntervals[i];
            }
        }
    }

    /// <summary>
    /// Stopping first ensures only one generation coroutine runs.
    /// </summary>
    public void StartObstaclesGeneration()
    {
        StopObstaclesGeneration();
        coroutine = StartCoroutine(ObstacleCreater());
    }

    public void StopObstaclesGeneration()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
    }

    IEnumerator ObstacleCreater()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(currentObstacleInterval.startObstacleInterval,
            currentObstacleInterval.endObstacleInterval));

        // Removes only the obstacle left from an earlier run; obstacles spawned inside the loop
        // are not destroyed here.
        if (obstacle != null)
            Destroy(obstacle.gameObject);

        while (true)
        {
            if (waitingObstacles.Count == 0)
            {
                waitingObstacles = new List<int>(usedObstacles.ToArray());
                usedObstacles.Clear();
            }

            int currentObstacle = waitingObstacles[UnityEngine.Random.Range(0, waitingObstacles.Count)];
            waitingObstacles.Remove(currentObstacle);
            usedObstacles.Add(currentObstacle);

            obstacle = Instantiate(obstaclesPrefabs[currentObstacle]);
            
            int waysCount = 0;

            switch (obstacle.GetObstacleType())
            {
                case ObstacleTypes.HighWall:
                case ObstacleTypes.Wall:
                    waysCount = 4;
                    break;
                case ObstacleTypes.DoubleWallYellow:
                case ObstacleTypes.DoubleWallBlue:
                case ObstacleTypes.DoubleHighWall:
                    waysCount = 3;
                    break;
                case ObstacleTypes.TripleWall:
                    waysCount = 2;
                    break;
                case ObstacleTypes.TripleWallInAir:
                    waysCount = 0;
                    break;
                default:
                    waysCount = 0;
                    Debug.LogError("Unknown way");
                    break;
            }

            // Random.Range with ints excludes the maximum, so 4 gives way 1 to 3, 3 gives 1 or 2,
            // 2 always gives 1, and 0 gives way 0.
            int wayID = waysCount == 0 ? 0 : UnityEngine.Random.Range(1, waysCount);
            
            obstacle.gameObject.transform.SetParent(highlightingPositions[wayID], false);
            obstacle.gameObject.transform.localPosition = new Vector3(0, 0, 10);
            // Way 0 is reported to the obstacle as 1; only the in-air wall keeps its own sorting
            // order, all others get a way-based one.
            obstacle.Init(movingPositions[wayID], wayID == 0 ? 1 : wayID, obstacle.GetObstacleType() == ObstacleTypes.TripleWallInAir);

            var currentInterval = UnityEngine.Random.Range(currentObstacleInterval.startObstacleInterval,
                currentObstacleInterval.endObstacleInterval);
            
            // The interval is split 55 to 45 around ObstaclePassed; for a 2-second interval the
            // event fires after 1.1 seconds and the next spawn comes 0.9 seconds later.
            yield return new WaitForSeconds(currentInterval * 0.55f);

            if (ObstaclePassed != null)
                ObstaclePassed();
            
            yield return new WaitForSeconds(currentInterval * 0.45f);
        }
    }

    [Serializable]
    public class ObstacleInterval
    {
        [SerializeField] public float startSpeed;
        [SerializeField] public float endSpeed;

        [SerializeField] public float startObstacleInterval;
        [SerializeField] public float endObstacleInterval;
    }
}
