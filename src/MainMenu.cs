using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The menu over a round: it sets the round up when the scene starts, starts it, and opens the
/// skin shop.
/// </summary>
public class MainMenu : MonoBehaviour {
    public static MainMenu m_MainMenu;
    public MainGame m_gameView;
    public LoadingView m_loadView;
    public Text m_nameTxt;
    public Text m_titleTxt;
    public bool m_IsShowShop = false;

    void Awake() {
        m_MainMenu = this;
    }

    void Start() {
        GameManager.Instance.m_gametimes = AppConst.g_gameTimes;
        m_nameTxt.text = GameManager.Instance.m_UserInfo.UserName;
        m_nameTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserRoleInd - 1];
        m_titleTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserRoleInd - 1];
        m_gameView.initGame(GameManager.Instance.m_UserInfo.UserRoleInd);
    }

    public void ClickStart() {
        gameObject.SetActive(false);
        m_gameView.startGame();
    }

    /// <summary>
    /// Opens the shop and brings the camera down in front of the player; SkinView.ClcikClose
    /// moves and turns it back.
    /// </summary>
    public void ClickShop() {
        m_IsShowShop = true;
        gameObject.SetActive(false);
        GameObject obj = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/SkinView"));
        obj.transform.SetParent(m_gameView.m_Canvas.transform, false);
        m_gameView.m_cameraflow.transform.DOLocalMove(new Vector3(0, -10, 2), 0.25f, false);
        m_gameView.m_cameraflow.transform.DOBlendableRotateBy(new Vector3(-13.5f, 0, 0), 0.25f, RotateMode.Fast);
    }
}
