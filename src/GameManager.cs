using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// What is saved of the user. UserRoleInd is 1-based; UnlockSkin holds one entry per shop skin,
/// 1 for unlocked, and the first skin is unlocked from the start.
/// </summary>
public class UserInfo {
    public string UserName = "Player";
    public int UserRoleInd = 1;
    public int BestScore = 0;
    public int Coin = 0;
    public int[] UnlockSkin = new int[] { 1, 0, 0, 0, 0, 0, 0, 0, 0 };
}

/// <summary>
/// The user's saved info and the state of the round: seconds left and knock-outs. The info is
/// loaded from Application.persistentDataPath when first used and saved by OnPause.
/// </summary>
public class GameManager : Util.Singleton<GameManager> {
    public UserInfo m_UserInfo;
    public int m_gametimes;
    public int m_killNum;

    private string[] m_names = new string[] {
        "Ace", "Bolt", "Coco", "Dash", "Echo", "Fang", "Gigi", "Hawk", "Ivy", "Jet",
        "Kiki", "Lulu", "Milo", "Nova", "Otto", "Pip", "Rex", "Sky", "Toto", "Zed"
    };

    public GameManager() {
        string path = getSavePath();
        if (File.Exists(path)) {
            m_UserInfo = JsonMapper.ToObject<UserInfo>(File.ReadAllText(path));
        } else {
            m_UserInfo = new UserInfo();
        }
    }

    public string getRandName() {
        return m_names[(int)(Random.value * m_names.Length) % m_names.Length];
    }

    /// <summary>
    /// Saves the user info; called just after every change to it.
    /// </summary>
    public void OnPause() {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(getSavePath(), JsonMapper.ToJson(m_UserInfo));
    }

    /// <summary>
    /// The round ran out of time: the player's final catch count is credited as coins.
    /// </summary>
    public void endGame() {
        m_UserInfo.Coin += MainGame.m_MainGame.m_catchNum[0];
        OnPause();
    }

    private string getSavePath() {
        return Path.Combine(Application.persistentDataPath, "userinfo.json");
    }
}
