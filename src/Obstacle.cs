/*
 * Road object that exposes an obstacle type set in the inspector.
 */
using UnityEngine;

public class Obstacle : RoadObject
{
    [SerializeField] private ObstacleTypes type;

    public ObstacleTypes GetObstacleType()
    {
        return type;
    }
}
