using UnityEngine;

/// <summary>
/// A city map: its start corner and its size on the ground.
/// </summary>
public class CityModels {
    public Vector3 m_mapStarPos;
    public Vector3 m_mapSize;
}

public class AppConst {
    /// <summary>
    /// One colour per role and rival colour, index = colour - 1:
    /// 1 黄 橙 绿 青 蓝 缇 粉 紫, then 红.
    /// </summary>
    public static Color[] g_colors = new Color[] {
        new Color(1f, 0.85f, 0.1f),
        new Color(1f, 0.55f, 0.1f),
        new Color(0.3f, 0.8f, 0.2f),
        new Color(0.1f, 0.8f, 0.8f),
        new Color(0.15f, 0.4f, 1f),
        new Color(0.85f, 0.3f, 0.2f),
        new Color(1f, 0.5f, 0.75f),
        new Color(0.6f, 0.3f, 0.9f),
        new Color(0.9f, 0.1f, 0.1f)
    };

    public static CityModels[] g_cityDatas = new CityModels[] {
        new CityModels { m_mapStarPos = new Vector3(-50, 0, -50), m_mapSize = new Vector3(100, 0, 100) }
    };

    /// <summary>
    /// The size of one grid cell.
    /// </summary>
    public static Vector3 mapUnitSize = new Vector3(2, 2, 2);

    /// <summary>
    /// The length of a round in seconds.
    /// </summary>
    public static int g_gameTimes = 120;
}
