/*
 * Holds a waypoint id and the objects of its neighbouring waypoints.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugWayPoint : MonoBehaviour
{
    public int Id = 0;

    public List<GameObject> NeighborGoList = new List<GameObject>();
}
