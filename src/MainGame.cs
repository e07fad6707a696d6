/*
 * Runs one round of a catch game between the player and eight computer rivals. initGame resets
 * scores and names, then spawns the city, the player and the rivals. startGame starts the
 * one-second loopTimes countdown on GameManager.m_gametimes, which adds roles each tick and ends
 * the round at zero. Score slot 0 is the player and slots 1 to 8 are rivals, with
 * m_computerplayer[i] and m_comPlayerLogoView[i] matching slot i+1. addCatch changes a score,
 * re-sorts m_playersort and redraws the top-three board. FixedUpdate pins markers for off-screen
 * rivals, and the touch handlers turn a drag into player velocity.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;
using Util;

public class MainGame : MonoBehaviour {
    public Transform m_playerBg;//玩家的坐标系
    public Transform m_compBg;
    public Transform m_cityBg;
    public FailView m_fialView;
    public WinView m_resultView;
    public CameraFlow m_cameraflow;
    public Transform m_player;
    public List<ComPlayerLogoView> m_comPlayerLogoView;
    public Transform m_KillTipBg;
    public Transform m_lastViewBg;
    public CityView m_CityView;
    public Transform m_topNameBg1;
    public Transform m_topNameBg2;
    public Transform m_topNameBg3;
    public Text m_topName1;
    public Text m_topName2;
    public Text m_topName3;
    public Text m_topNum1;
    public Text m_topNum2;
    public Text m_topNum3;

    public Image m_topLogo1;
    public Image m_topLogo2;
    public Image m_topLogo3;

    public Canvas m_Canvas;
    public Text m_KillNameTxt;

    public Text m_timeTxt;
    public Text m_lastTimeTxt;
    public Text m_killNumTxt;
    /// <summary>
    /// Assigned in Start, so other scripts reach whichever instance started most recently.
    /// </summary>
    public static MainGame m_MainGame;
    /// <summary>
    /// Start sets m_width and m_height from the two size markers, and FixedUpdate uses them as the
    /// screen bounds.
    /// </summary>
    public float m_width;
    public float m_height;
    public Transform m_sizeSPos;
    public Transform m_sizeEPos;
    /// <summary>
    /// Per-participant score. initGame fills nine slots with 1, and every method indexes it with 0
    /// for the player and 1 to 8 for rivals.
    /// </summary>
    public List<int> m_catchNum = new List<int>();
    public List<Transform> m_computerplayer = new List<Transform>();
    /// <summary>
    /// Slot 0 holds the user name and initGame adds nine random names after it, so a rival slot
    /// index picks its name directly.
    /// </summary>
    public List<string> m_computerplayerName = new List<string>();
    /// <summary>
    /// Participant indices that sortList orders by descending score; the board reads the first
    /// three and killByComp reads the player's rank from it.
    /// </summary>
    public int[] m_playersort = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
    /// <summary>
    /// Minus half the width and height, moving a point measured from the bottom-left corner into
    /// coordinates measured from the centre. With width 1080 and height 1920 the offset is
    /// (-540,-960,0), so a screen point (100,100) becomes (-440,-860).
    /// </summary>
    public Vector3 m_offset = new Vector3(0, 0, 0);
    private GameObject m_PlayerObj;
    /// <summary>
    /// Pointer position saved by onTouchEnter; onTouchMove measures the drag from it.
    /// </summary>
    private Vector3 m_touchSPos;

    /// <summary>
    /// Set by startGame and cleared by initGame and killByComp; it gates the marker loop in
    /// FixedUpdate and the one-time forward push in startGame.
    /// </summary>
    public bool m_isRun = false;
    void Start() {
        m_MainGame = this;

        // Taking absolute values makes the result independent of which marker lies on which side.
        Vector3 pos = m_sizeEPos.localPosition - m_sizeSPos.localPosition;
        m_width = Mathf.Abs(pos.x);
        m_height = Mathf.Abs(pos.y);
        m_offset = new Vector3(-m_width / 2, -m_height / 2, 0);
    }

    void Update() {
        // Each held key moves the player 0.08 local units per frame, and keys add up, so W plus D
        // moves diagonally; the speed depends on frame rate.
        if (Input.GetKey(KeyCode.W)) {
            Vector3 pos = new Vector3(m_player.localPosition.x, m_player.localPosition.y, m_player.localPosition.z + 0.08f);
            m_player.localPosition = pos;
        }
        if (Input.GetKey(KeyCode.S)) {
            Vector3 pos = new Vector3(m_player.localPosition.x, m_player.localPosition.y, m_player.localPosition.z - 0.08f);
            m_player.localPosition = pos;
        }

        if (Input.GetKey(KeyCode.A)) {
            Vector3 pos = new Vector3(m_player.localPosition.x - 0.08f, m_player.localPosition.y, m_player.localPosition.z);
            m_player.localPosition = pos;
        }
        if (Input.GetKey(KeyCode.D)) {
            Vector3 pos = new Vector3(m_player.localPosition.x + 0.08f, m_player.localPosition.y, m_player.localPosition.z);
            m_player.localPosition = pos;
        }

    }

    public void sortList() {
        // For each slot i, any later slot with a strictly higher score is swapped in, so slot i
        // ends up holding the highest of the rest. Scores [1,3,2] with order [0,1,2] become
        // [1,0,2] at i=0 and [1,2,0] at i=1. Ties are not kept in a fixed order, and m_catchNum
        // needs at least nine entries.
        for (int i = 0; i < m_playersort.Length; i++) {
            for (int j = i; j < m_playersort.Length; j++) {
                if (m_catchNum[m_playersort[i]] < m_catchNum[m_playersort[j]]) {
                    int lastInd = m_playersort[i];
                    m_playersort[i] = m_playersort[j];
                    m_playersort[j] = lastInd;
                }
            }
        }
    }

    public void initGame(int ind) {
        // m_gametimes is in seconds; 90 gives m=1 and s=30, shown as "01:30", and s=5 becomes
        // "05".
        int m = Singleton<GameManager>.Instance.m_gametimes / 60;
        int s = Singleton<GameManager>.Instance.m_gametimes % 60;

        m_catchNum.Clear();
        m_computerplayerName.Clear();
        // The order is reset each round so ranks start from the identity order.
        m_playersort = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        m_computerplayerName.Add(Singleton<GameManager>.Instance.m_UserInfo.UserName);
        for (int i = 0; i < 9; i++) {
            m_catchNum.Add(1);
            m_computerplayerName.Add(Singleton<GameManager>.Instance.getRandName());
        }

        string ms = "0" + m;
        string ss = "0" + s;
        if (s >= 10) {
            ss = s + "";
        }

        m_timeTxt.text = ms + ":" + ss;

        m_killNumTxt.text = "击杀:" + Singleton<GameManager>.Instance.m_killNum;
        // addCity runs initData on m_CityView before the two spawn calls read its spawn points.
        addCity();
        addPlayerObj(Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd);
        addRoleObj();
        // Leaving m_isRun false lets the next startGame apply its initial push.
        m_isRun = false;
    }

    /// <summary>
    /// Colours 1 to 9 are offered to rivals, minus the player's own. A role index above 9 maps to
    /// colour index minus 9, so role 12 excludes colour 3. Each pick is removed from the list, so
    /// the eight rivals draw eight distinct colours from the eight that remain.
    /// </summary>
    public void randComColorInd() {
        List<int> colorIndList = new List<int>();
        for (int i = 1; i <= 9; i++) {
            if (Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd > 9) {

                int iColorInd = Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 9;
                if (i != iColorInd) {
                    colorIndList.Add(i);
                }
            } else {
                if (i != Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd) {
                    colorIndList.Add(i);
                }
            }
        }


        for (int i = 0; i < m_computerplayer.Count; i++) {
            // Random.value can return 1.0, so the index wraps to stay below Count.
            int randInd = (int)(Random.value * colorIndList.Count) % colorIndList.Count;
            // The same colour goes to the PlayerView, its model through changeColor and the
            // matching edge marker, so all three agree.
            m_computerplayer[i].GetComponent<PlayerView>().m_playerColorInd = colorIndList[randInd];
            colorIndList.Remove(colorIndList[randInd]);
            m_computerplayer[i].GetComponent<PlayerView>().changeColor(m_computerplayer[i].GetComponent<PlayerView>().m_playerColorInd);
            m_comPlayerLogoView[i].setColor(m_computerplayer[i].GetComponent<PlayerView>().m_playerColorInd);
        }
    }

    public void startGame() {
        // loopTimes runs at once and then every second until endGame or killByComp cancels it.
        InvokeRepeating("loopTimes", 0.0f, 1.0f);

        m_player.GetComponent<PlayerView>().startRun();
        for (int i = 0; i < m_computerplayer.Count; i++) {
            m_computerplayer[i].GetComponent<PlayerView>().startRun();
        }
        // The push of 6 along z is applied only while m_isRun is false, so it happens once per
        // initGame.
        if (!m_isRun) {
            m_isRun = true;
            m_player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 6);
        }
        randComColorInd();
        // Puts the user name back into slot 0 in case it changed since initGame.
        m_computerplayerName[0] = Singleton<GameManager>.Instance.m_UserInfo.UserName;
    }

    public void startRewardGame() {
        // Five extra computer objects spawn at the user's start point; they are not added to
        // m_computerplayer, so no markers or score slots here refer to them.
        for (int i = 0; i < 5; i++) {
            GameObject iPlayerObj = Instantiate(ResourcesLoad.Load("Prefab/computerobj_iron")) as GameObject;
            iPlayerObj.transform.SetParent(m_CityView.m_roleBg);
            iPlayerObj.transform.position = m_CityView.m_userInitPos.position;
            iPlayerObj.transform.localScale = Vector3.one;
        }
        startGame();
    }

    /// <summary>
    /// The timer is always cancelled, but the result view, best-score update and stopping of every
    /// character happen only when the time ran out. The best score changes only when the player's
    /// score is strictly higher, and OnPause follows a new best.
    /// </summary>
    public void endGame(bool isTimeEnd) {
        CancelInvoke("loopTimes");
        if (isTimeEnd) {
            m_resultView.show();
            if (m_catchNum[0] > Singleton<GameManager>.Instance.m_UserInfo.BestScore) {
                Singleton<GameManager>.Instance.m_UserInfo.BestScore = m_catchNum[0];
                Singleton<GameManager>.Instance.OnPause();
            }
            m_player.GetComponent<PlayerView>().doStop();
            for (int i = 0; i < m_computerplayer.Count; i++) {
                m_computerplayer[i].GetComponent<PlayerView>().doStop();
            }
        }
    }

    /// <summary>
    /// Clears the camera target and destroys every child under the player and computer backgrounds.
    /// </summary>
    public void clearGame() {

        m_cameraflow.ClearFlowObj();
        removeAllChild(m_playerBg);
        removeAllChild(m_compBg);
    }

    public void loopTimes() {
        // The check runs before the decrement. Starting at 3, the ticks show 00:03, 00:02 and
        // 00:01, and the fourth tick ends the round: GameManager.endGame first, then
        // endGame(true).
        if (Singleton<GameManager>.Instance.m_gametimes <= 0) {
            m_timeTxt.text = "00:00";
            m_lastTimeTxt.text = "00:00";
            CancelInvoke("loopTimes");
            Singleton<GameManager>.Instance.endGame();
            endGame(true);
            return;
        }
        // With five seconds left, the last-time banner shows for five seconds.
        if (Singleton<GameManager>.Instance.m_gametimes == 5) {
            showLastTime();
        }
        int m = Singleton<GameManager>.Instance.m_gametimes / 60;
        int s = Singleton<GameManager>.Instance.m_gametimes % 60;

        string ms = "0" + m;
        string ss = "0" + s;
        if (s >= 10) {
            ss = s + "";
        }
        // Five roles are added to the city on every tick.
        m_CityView.addRole();
        m_CityView.addRole();
        m_CityView.addRole();
        m_CityView.addRole();
        m_CityView.addRole();

        m_timeTxt.text = ms + ":" + ss;
        m_lastTimeTxt.text = ms + ":" + ss;
        Singleton<GameManager>.Instance.m_gametimes--;
    }

    public void addCity() {
        m_CityView.initData(AppConst.g_cityDatas[0], m_compBg);
    }

    /// <summary>
    /// Any previous player object is destroyed first, so only one player exists. The new one gets
    /// slot 0 and the user's colour, is placed at the user start point and becomes the camera's
    /// follow target.
    /// </summary>
    public void addPlayerObj(int ind) {
        if (m_PlayerObj != null) {
            GameObject.Destroy(m_PlayerObj);
            m_PlayerObj = null;
        }
        if (ind > 9) {
            m_PlayerObj = Instantiate(ResourcesLoad.Load("Prefab/playerobj_iron")) as GameObject;
        } else {
            m_PlayerObj = Instantiate(ResourcesLoad.Load("Prefab/playerobj_iron")) as GameObject;
        }
        m_PlayerObj.transform.SetParent(m_playerBg);
        m_PlayerObj.transform.localScale = Vector3.one;
        m_PlayerObj.GetComponent<PlayerView>().m_playerInd = 0;
        m_PlayerObj.GetComponent<PlayerView>().m_playerColorInd = Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd;
        m_PlayerObj.transform.position = m_CityView.m_userInitPos.position;
        m_player = m_PlayerObj.transform;
        // While the shop is shown, the player is turned 170 degrees about y.
        if (MainMenu.m_MainMenu.m_IsShowShop) {
            m_player.localRotation = Quaternion.Euler(new Vector3(0, 170, 0));
        }
        m_cameraflow.InitFlowObj(m_player);
    }

    public void RemovePlayerObj()
    {

    }

    /// <summary>
    /// The list is cleared without destroying the old objects, which is left to clearGame. Rival i
    /// gets slot and colour i+1 at m_cupmInitPos[i], and its marker count resets to 1. Both
    /// m_cupmInitPos and m_comPlayerLogoView need at least eight entries.
    /// </summary>
    public void addRoleObj() {
        m_computerplayer.Clear();
        for (int i = 0; i < 8; i++) {
            GameObject iRoleObj = Instantiate(ResourcesLoad.Load("Prefab/playerobj_iron")) as GameObject;
            iRoleObj.transform.SetParent(m_playerBg);
            iRoleObj.transform.localScale = Vector3.one;
            iRoleObj.transform.position = m_CityView.m_cupmInitPos[i].position;
            iRoleObj.GetComponent<PlayerView>().m_playerInd = i + 1;
            iRoleObj.GetComponent<PlayerView>().m_playerColorInd = i + 1;
            m_computerplayer.Add(iRoleObj.transform);

            m_comPlayerLogoView[i].setNum(1);
        }
    }

    /// <summary>
    /// Adds one to the kill count, shows the rival's name from slot ind in the tip, and plays an ad
    /// when the control data's onoff equals 1.
    /// </summary>
    public void killComp(int ind, int colorId) {
        Singleton<GameManager>.Instance.m_killNum++;
        m_killNumTxt.text = "击杀:" + Singleton<GameManager>.Instance.m_killNum;
        m_KillNameTxt.text = m_computerplayerName[ind];

        showKillCompu(ind, colorId);

        if (Singleton<SaveDataManager>.Instance.getControlData().onoff == 1) {
            ControlsBase<AdControl>.Instance.ShowAd("2", () => { }, () => { });
        }
    }

    /// <summary>
    /// Stops the timer and the marker updates, then finds the player's 1-based rank as the position
    /// of slot 0 in m_playersort. The order [3,0,...] gives rank 2. The fail view shows that rank
    /// with the name and colour of the rival that caught the player.
    /// </summary>
    public void killByComp(int ind, int colorId) {
        CancelInvoke("loopTimes");
        m_isRun = false;
        int n = 1;
        for (int i = 0; i < m_playersort.Length; i++) {
            if (m_playersort[i] == 0) {
                n = i + 1;
                break;
            }
        }
        m_fialView.show(n, m_computerplayerName[ind], colorId);
    }

    /// <summary>
    /// The count is read once before the loop, and Destroy only takes effect at the end of the
    /// frame, so indices stay valid while the loop runs.
    /// </summary>
    private void removeAllChild(Transform tran) {
        int count = tran.childCount;
        for (int i = 0; i < count; i++) {
            if (tran.GetChild(i) != null) {
                GameObject.Destroy(tran.GetChild(i).gameObject);
            }
        }
    }

    private void showLastTime() {
        Invoke("showLastTimeEnd", 5);
        m_lastViewBg.gameObject.SetActive(true);
    }

    private void showLastTimeEnd() {
        m_lastViewBg.gameObject.SetActive(false);
    }

    private void showKillCompu(int ind, int colorId) {
        Invoke("showKillCompuEnd", 5);
        m_KillTipBg.gameObject.SetActive(true);
        // colorId starts at 1, so it is shifted down by one to index g_colors.
        m_KillTipBg.Find("name").GetComponent<Text>().color = AppConst.g_colors[colorId - 1];
    }

    private void showKillCompuEnd() {
        m_KillTipBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// For each running rival that is off screen, this pins a marker 100 pixels inside the matching
    /// edge or corner. Rivals that are on screen or not running have their markers hidden. Screen y
    /// grows upward, so a rival below the screen (y &lt; 0) gets its marker near local y = 100, after
    /// the offset is applied.
    /// </summary>
    void FixedUpdate() {
        if (m_isRun) {
            for (int i = 0; i < m_computerplayer.Count; i++) {
                if (!m_computerplayer[i].GetComponent<PlayerView>().m_isStartRun) {
                    m_comPlayerLogoView[i].gameObject.SetActive(false);
                    continue;
                }
                // WorldToScreenPoint gives pixels from the bottom-left corner. The x and y of that
                // point are placed into x and z of jdtextpos, with the offset added, before they
                // go to setJd.
                Vector3 pos = Camera.main.WorldToScreenPoint(m_computerplayer[i].position);
                Vector3 jdtextpos = new Vector3(pos.x + m_offset.x, 0, pos.y + m_offset.y);

                // Left and right are checked first, with y clamped to the corners inside them.
                // With width 1080 and height 1920, a rival at screen (-50,2000) gets local
                // (100,1820) plus the offset, which is (-440,860).
                if (pos.x < 0) {
                    m_comPlayerLogoView[i].gameObject.SetActive(true);
                    if (pos.y < 0) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, 100, 0) + m_offset;
                    } else if (pos.y > m_height) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, m_height - 100, 0) + m_offset;
                    } else {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, pos.y, 0) + m_offset;
                    }
                    m_comPlayerLogoView[i].setJd(jdtextpos);
                } else if (pos.x > m_width) {
                    m_comPlayerLogoView[i].gameObject.SetActive(true);
                    if (pos.y < 0) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, 100, 0) + m_offset;
                    } else if (pos.y > m_height) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, m_height - 100, 0) + m_offset;
                    } else {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, pos.y, 0) + m_offset;
                    }
                    m_comPlayerLogoView[i].setJd(jdtextpos);
                } else if (pos.y < 0) {
                    m_comPlayerLogoView[i].gameObject.SetActive(true);
                    if (pos.x < 0) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, 100, 0) + m_offset;
                    } else if (pos.x > m_width) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, 100, 0) + m_offset;
                    } else {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(pos.x, 100, 0) + m_offset;
                    }
                    m_comPlayerLogoView[i].setJd(jdtextpos);
                } else if (pos.y > m_height) {
                    m_comPlayerLogoView[i].gameObject.SetActive(true);
                    if (pos.x < 0) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(100, m_height - 100, 0) + m_offset;
                    } else if (pos.x > m_width) {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(m_width - 100, m_height - 100, 0) + m_offset;
                    } else {
                        m_comPlayerLogoView[i].transform.localPosition = new Vector3(pos.x, m_height - 100, 0) + m_offset;
                    }
                    m_comPlayerLogoView[i].setJd(jdtextpos);
                } else {
                    m_comPlayerLogoView[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 开始触摸
    /// </summary>
    public void onTouchEnter() {
        m_touchSPos = Input.mousePosition;
    }

    /// <summary>
    /// 触摸持续触发
    /// </summary>
    public void onTouchMove() {
        Vector3 pos = Input.mousePosition;
        Vector3 dirpos = pos - m_touchSPos;
        // Drags of 10 pixels or less (squared length 100 or less) are ignored.
        if ((dirpos.x * dirpos.x + dirpos.y * dirpos.y) <= 100) {
            return;
        }
        // xs and ys are each axis's share of the squared length, so they sum to 1 before scaling
        // by 6. A drag of (30,40) gives 0.36 and 0.64, then 2.16 and 3.84, so the velocity is
        // (2.16,0,3.84). Screen y drives world z, and the speed varies with direction.
        float xs = (dirpos.x * dirpos.x) / (dirpos.x * dirpos.x + dirpos.y * dirpos.y);
        float ys = (dirpos.y * dirpos.y) / (dirpos.x * dirpos.x + dirpos.y * dirpos.y);

        xs *= 6f;
        ys *= 6f;

        // Squaring loses the sign, so the signs are restored from the raw drag.
        int xss = 1;
        int yss = 1;
        if (dirpos.x < 0) {
            xss = -1;
        }

        if (dirpos.y < 0) {
            yss = -1;
        }

        m_player.GetComponent<PlayerView>().setVelocity(new Vector3(xs * xss, 0, ys * yss));
    }

    public void onTouchExit()
    {

    }

    /// <summary>
    /// A strictly higher score is needed, so equal scores cannot catch each other.
    /// </summary>
    public bool canCatch(int st, int endInd) {
        bool ret = false;
        if (m_catchNum[st] > m_catchNum[endInd]) {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// True when the score is still at the starting value of 1 or below.
    /// </summary>
    public bool canKill(int ind) {
        bool ret = false;
        if (m_catchNum[ind] <= 1) {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// ind如果是0代表玩家,1开始代表计算机
    /// </summary>
    /// <param name="ind"></param>
    /// <param name="num"></param>
    public void addCatch(int ind, int num) {
        m_catchNum[ind] += num;

        if (ind == 0) {

            // Each player gain triggers a 50-unit vibration.
            ControlsBase<AndroidControl>.Instance.PlayShock(50);
            // The milestones at 30, 60, 90, 120 and 150 each raise the camera's moveOffsetMax by
            // 3, with an ad at 30 and 90 when onoff is 1. They match only on exact equality, so a
            // jump from 28 to 33 skips the step at 30.
            if (m_catchNum[ind] == 30) {
                m_cameraflow.moveOffsetMax += 3;
                if (Singleton<SaveDataManager>.Instance.getControlData().onoff == 1) {
                    ControlsBase<AdControl>.Instance.ShowAd("2", () => {}, () => {});
                }
            } else if (m_catchNum[ind] == 60) {
                m_cameraflow.moveOffsetMax += 3;
            } else if (m_catchNum[ind] == 90) {
                m_cameraflow.moveOffsetMax += 3;
                if (Singleton<SaveDataManager>.Instance.getControlData().onoff == 1) {
                    ControlsBase<AdControl>.Instance.ShowAd("2", () => { }, () => { });
                }
            } else if (m_catchNum[ind] == 120) {
                m_cameraflow.moveOffsetMax += 3;
            } else if (m_catchNum[ind] == 150) {
                m_cameraflow.moveOffsetMax += 3;
            }

            m_player.GetComponent<PlayerView>().showNum(m_catchNum[ind]);
        } else {
            // Rival slot ind maps to list index ind-1.
            m_comPlayerLogoView[ind - 1].setNum(m_catchNum[ind]);
            m_computerplayer[ind - 1].GetComponent<PlayerView>().showNum(m_catchNum[ind]);
        }
        sortList();
        // After the sort, the first three slots hold the top three scores.
        int iInd1 = m_playersort[0];
        int iInd2 = m_playersort[1];
        int iInd3 = m_playersort[2];

        m_topName1.text = m_computerplayerName[iInd1];
        m_topNum1.text = "x" + m_catchNum[iInd1];
        
        // The player's colour comes from UserRoleInd and a rival's from its m_playerColorInd; both
        // start at 1, hence the -1 when indexing g_colors.
        if (iInd1 == 0) {
            m_topName1.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
            m_topNum1.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
            m_topLogo1.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
        } else {
            int colorInd = m_computerplayer[iInd1 - 1].GetComponent<PlayerView>().m_playerColorInd;
            m_topName1.color = AppConst.g_colors[colorInd - 1];
            m_topNum1.color = AppConst.g_colors[colorInd - 1];
            m_topLogo1.color = AppConst.g_colors[colorInd - 1];
        }
        m_topName2.text = m_computerplayerName[iInd2];
        m_topNum2.text = "x" + m_catchNum[iInd2];
        if (iInd2 == 0) {
            m_topName2.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
            m_topNum2.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
            m_topLogo2.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
        } else {
            int colorInd = m_computerplayer[iInd2 - 1].GetComponent<PlayerView>().m_playerColorInd;
            m_topName2.color = AppConst.g_colors[colorInd - 1];
            m_topNum2.color = AppConst.g_colors[colorInd - 1];
            m_topLogo2.color = AppConst.g_colors[colorInd - 1];
        }
        m_topName3.text = m_computerplayerName[iInd3];
        m_topNum3.text = "x" + m_catchNum[iInd3];
        if (iInd3 == 0) {
            m_topName3.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
            m_topNum3.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
            m_topLogo3.color = AppConst.g_colors[Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
        } else {
            int colorInd = m_computerplayer[iInd3 - 1].GetComponent<PlayerView>().m_playerColorInd;
            m_topName3.color = AppConst.g_colors[colorInd - 1];
            m_topNum3.color = AppConst.g_colors[colorInd - 1];
            m_topLogo3.color = AppConst.g_colors[colorInd - 1];
        }
    }
}
