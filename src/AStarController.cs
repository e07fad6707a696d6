using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the grid of a map, four neighbours a cell, never through a barrier.
/// </summary>
public class AStarController {
    private static readonly int[,] s_dirs = new int[,] { { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 } };
    private AStarMAP m_map;

    public AStarController(AStarMAP map) {
        m_map = map;
    }

    /// <summary>
    /// The shortest walkable path from the node nearest fromPos to the node nearest toPos, in
    /// walking order from the start's node to the goal's; empty when the goal can't be reached.
    /// Each search keeps its own state, so many walkers may ask in one frame.
    /// </summary>
    public List<AStarNode> PeopleGoToWithNode(Vector3 fromPos, Vector3 toPos) {
        AStarNode start = m_map.getNearestNode(fromPos);
        AStarNode goal = m_map.getNearestNode(toPos);
        List<AStarNode> path = new List<AStarNode>();
        if (goal.isBarrier) {
            return path;
        }
        Dictionary<AStarNode, int> cost = new Dictionary<AStarNode, int>();
        Dictionary<AStarNode, AStarNode> cameFrom = new Dictionary<AStarNode, AStarNode>();
        PriorityQueue<AStarNode, int> open = new PriorityQueue<AStarNode, int>();
        cost[start] = 0;
        open.Enqueue(start, distance(start, goal));
        while (open.TryDequeue(out AStarNode node, out int priority)) {
            if (node == goal) {
                for (AStarNode n = goal; n != null; n = cameFrom.GetValueOrDefault(n)) {
                    path.Insert(0, n);
                }
                return path;
            }
            for (int i = 0; i < s_dirs.GetLength(0); i++) {
                AStarNode next = m_map.getNode(node.x + s_dirs[i, 0], node.z + s_dirs[i, 1]);
                int nextCost = cost[node] + 1;
                if (next == null || next.isBarrier || (cost.ContainsKey(next) && cost[next] <= nextCost)) {
                    continue;
                }
                cost[next] = nextCost;
                cameFrom[next] = node;
                open.Enqueue(next, nextCost + distance(next, goal));
            }
        }
        return path;
    }

    private static int distance(AStarNode a, AStarNode b) {
        return System.Math.Abs(a.x - b.x) + System.Math.Abs(a.z - b.z);
    }
}
