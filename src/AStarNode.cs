using UnityEngine;

/// <summary>
/// One cell of the path grid, at index (x, z).
/// </summary>
public class AStarNode {
    public bool isBarrier;
    public Vector3 pos;
    public int x;
    public int z;

    public AStarNode(bool isBarrier, Vector3 pos, int x, int z) {
        this.isBarrier = isBarrier;
        this.pos = pos;
        this.x = x;
        this.z = z;
    }
}
