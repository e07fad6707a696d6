/*
 * Tests the rules the jobs rest on: board ranking after addCatch, the camera widening at the
 * thirtieth catch, and A* paths on a small grid that Grid builds by hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void TheBoardShowsTheTopThreeCrowdsInTheirColours()
    {
        MainGame game = Play.Started();
        // Rival 5 has 8; one more catch makes 9, ranking slots 5 (9), 2 (6) and 0 (3).
        game.m_catchNum = new List<int> { 3, 1, 6, 1, 1, 8, 1, 1, 1 };
        game.addCatch(5, 1);
        Assert.Equal(new[] { 5, 2, 0 }, game.m_playersort.Take(3));
        Assert.Equal(new[] { game.m_computerplayerName[5], game.m_computerplayerName[2], "Player" }, new[] { game.m_topName1.text, game.m_topName2.text, game.m_topName3.text });
        Assert.Equal(new[] { "x9", "x6", "x3" }, new[] { game.m_topNum1.text, game.m_topNum2.text, game.m_topNum3.text });
        Assert.Equal(AppConst.g_colors[Play.Rival(5).m_playerColorInd - 1], game.m_topLogo1.color);
        Assert.Equal(AppConst.g_colors[0], game.m_topLogo3.color);
    }

    [Fact]
    public void TheThirtiethCatchWidensTheCamera()
    {
        MainGame game = Play.Started();
        float height = Camera.main.transform.position.y;
        // Going from 28 to 29 leaves moveOffsetMax at 0; reaching 30 sets it to 3, and a frame
        // later the camera is 3 higher.
        game.m_catchNum[0] = 28;
        game.addCatch(0, 1);
        Assert.Equal(0, game.m_cameraflow.moveOffsetMax);
        game.addCatch(0, 1);
        Assert.Equal(3, game.m_cameraflow.moveOffsetMax);
        Program.Wait(Play.Frame);
        Assert.Equal(height + 3, Camera.main.transform.position.y, 3);
    }

    /// <summary>A 5 by 5 grid with a wall along x = 2, open at z = 4 unless closed.</summary>
    static AStarController Grid(bool closed)
    {
        // The loops fill cells 0 to 4 on each axis, with node positions at twice the index, from
        // (0, 0, 0) to (8, 0, 8).
        AStarMAP map = new AStarMAP(4, 4, Vector3.zero, new Vector3(8, 0, 8), new Vector3(2, 2, 2));
        for (int x = 0; x <= 4; x++)
        {
            for (int z = 0; z <= 4; z++)
            {
                // A node is a barrier where x = 2 and z < 4; when closed, every node at x = 2 is a
                // barrier.
                map.setNode(new AStarNode(x == 2 && (z < 4 || closed), new Vector3(2 * x, 0, 2 * z), x, z), x, z);
            }
        }
        return new AStarController(map);
    }

    [Fact]
    public void PathsGoAroundBarriersAndNotToWalledOffCells()
    {
        // The start (0.4, 0, 0) lands on cell (0, 0). The path must go 4 up, 2 across through the
        // gap at (2, 4), then on to (4, 4) and 4 down: 12 unit steps, so 13 nodes.
        List<AStarNode> path = Grid(false).PeopleGoToWithNode(new Vector3(0.4f, 0, 0), new Vector3(8, 0, 0));
        Assert.Equal(13, path.Count);
        Assert.Equal((0, 0), (path[0].x, path[0].z));
        Assert.Equal((4, 0), (path[12].x, path[12].z));
        Assert.Contains(path, n => n.x == 2 && n.z == 4);
        Assert.All(path, n => Assert.False(n.isBarrier));
        Assert.All(path.Skip(1).Zip(path), p => Assert.Equal(1, System.Math.Abs(p.First.x - p.Second.x) + System.Math.Abs(p.First.z - p.Second.z)));

        // With the wall closed no path exists, so the result is empty; two points on one cell give
        // a one-node path.
        Assert.Empty(Grid(true).PeopleGoToWithNode(Vector3.zero, new Vector3(8, 0, 0)));
        Assert.Single(Grid(true).PeopleGoToWithNode(new Vector3(8, 0, 8), new Vector3(8.5f, 0, 7.5f)));
    }
}
