using UnityEngine;

/// <summary>
/// The path grid: its nodes by cell index, laid from the map's start in steps of the unit size.
/// Indices run up to the counts inclusive, as ReDataCityView samples the cell corners.
/// </summary>
public class AStarMAP {
    private int m_xCount;
    private int m_zCount;
    private Vector3 m_startPos;
    private Vector3 m_unitSize;
    private AStarNode[,] m_nodes;

    public AStarMAP(int xCount, int zCount, Vector3 startPos, Vector3 size, Vector3 unitSize) {
        m_xCount = xCount;
        m_zCount = zCount;
        m_startPos = startPos;
        m_unitSize = unitSize;
        m_nodes = new AStarNode[xCount + 1, zCount + 1];
    }

    public void setNode(AStarNode node, int x, int z) {
        m_nodes[x, z] = node;
    }

    public AStarNode getNode(int x, int z) {
        if (x < 0 || z < 0 || x > m_xCount || z > m_zCount) {
            return null;
        }
        return m_nodes[x, z];
    }

    /// <summary>
    /// The node nearest to a position; outside the map, the nearest one on its edge.
    /// </summary>
    public AStarNode getNearestNode(Vector3 pos) {
        int x = System.Math.Clamp((int)System.Math.Round((pos.x - m_startPos.x) / m_unitSize.x), 0, m_xCount);
        int z = System.Math.Clamp((int)System.Math.Round((pos.z - m_startPos.z) / m_unitSize.z), 0, m_zCount);
        // A map filled by cell centres has no nodes at the last index.
        if (m_nodes[x, z] == null && x == m_xCount) {
            x--;
        }
        if (m_nodes[x, z] == null && z == m_zCount) {
            z--;
        }
        return m_nodes[x, z];
    }
}
