/*
 * Plays each job of the game end to end, from the loading screen through the menu, rounds, shop
 * and store prompts to the grid scene. Every test starts from Play.Load, which resets the user,
 * the kill count, the save folder and the control data, so nothing one test saves is read by the
 * next. Tests run one at a time because Play turns off parallel runs. Time moves only through
 * Program.Wait, and input comes through Program.Click, Key and Drag. Play.Park and Play.Touch put
 * objects where a check needs them, and the assertions then read scene objects and the GameManager
 * and SaveDataManager singletons.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through the example's scenes.</summary>
public class JobTests
{
    [Fact]
    public void LoadingScreenStoresTheGuideServiceAnswerAsksForAnAdAndLoadsTheGame()
    {
        // Binding to port 0 lets the system pick a free loopback port; the probe is stopped at
        // once so the HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using HttpListener server = new HttpListener();
        // HttpListener prefixes must end with a slash.
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        string asked = null;
        // The background task answers exactly one request and records its path and query in asked;
        // the body sets onoff to 1 and a message the test later waits for.
        Task.Run(() =>
        {
            HttpListenerContext ctx = server.GetContext();
            asked = ctx.Request.Url.PathAndQuery;
            byte[] body = Encoding.UTF8.GetBytes("{\"onoff\":1,\"plat\":\"p\",\"url\":\"u\",\"name\":\"n\",\"message\":\"from the test\"}");
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        });
        // The finally below clears this variable, so later tests are not pointed at a port that no
        // longer answers.
        Environment.SetEnvironmentVariable("BESTHTTP_BASE_URL", "http://127.0.0.1:" + port);
        try
        {
            // Role 4 gives the logo g_colors[3]; colours are indexed by role minus one.
            Play.Load("Load", 4);
            Assert.Equal(AppConst.g_colors[3], Play.Find<Image>("logo").color);
            Program.Wait(1);
            // One second in, the loading slider reads 0.306 to three places.
            Assert.Equal(0.306f, Play.Find<Slider>("slider").value, 3);
            Assert.Contains("ShowAd(1)", Play.Log(() => Program.Wait(2.5f)));
            // The reply arrives on another thread, so frames keep running while the test polls;
            // 500 tries of a 10 ms sleep plus one frame give about five seconds of wall time
            // before the test gives up.
            for (int i = 0; i < 500 && SaveDataManager.Instance.getControlData().message == null; i++)
            {
                Thread.Sleep(10);
                Program.Wait(Play.Frame);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("BESTHTTP_BASE_URL", null);
        }
        // The asked path is set by the scene, not by anything in the reply.
        Assert.Equal("/guide_get.php?plat=vivo&name=ironman", asked);
        Assert.Equal(1, SaveDataManager.Instance.getControlData().onoff);
        Assert.Equal("from the test", SaveDataManager.Instance.getControlData().message);
        // Three more seconds finish loading: MainGame exists and the loading slider is gone.
        Program.Wait(3);
        Assert.NotNull(MainGame.m_MainGame);
        Assert.Null(Play.Find<Slider>("slider"));
    }

    [Fact]
    public void MenuSetsUpTheRound()
    {
        // The menu leaves the round idle with a 2:00 timer, nine crowds of one and 130 bystanders.
        MainGame game = Play.Round();
        Assert.Equal("02:00", game.m_timeTxt.text);
        Assert.Equal("Player", MainMenu.m_MainMenu.m_nameTxt.text);
        Assert.Equal("Player", game.m_computerplayerName[0]);
        // Index 0 of m_catchNum is the player and index n is rival n, which is m_computerplayer[n
        // − 1] as Play.Rival reads it.
        Assert.Equal(Enumerable.Repeat(1, 9), game.m_catchNum);
        Assert.Equal(130, game.m_compBg.childCount);
        Assert.Equal(9, game.m_playerBg.childCount);
        Assert.Equal(8, game.m_computerplayer.Count);
        Assert.False(game.m_isRun);
    }

    [Fact]
    public void StartRunsTheCountdownSpawnsBystandersAndDealsRivalColours()
    {
        MainGame game = Play.Round();
        Program.Click("start");
        // After 1.02 s the timer has ticked once and ten more bystanders have spawned, 130 to 140.
        Program.Wait(1.02f);
        Assert.False(MainMenu.m_MainMenu.gameObject.activeSelf);
        Assert.True(game.m_isRun);
        Assert.Equal("01:59", game.m_timeTxt.text);
        Assert.Equal(140, game.m_compBg.childCount);
        int[] colours = game.m_computerplayer.Select(r => r.GetComponent<PlayerView>().m_playerColorInd).ToArray();
        // The eight rivals get colours 2 to 9 with no repeats, colour 1 being the player's; marker
        // 0 uses g_colors[colour − 1], the same rule as the logo.
        Assert.Equal(Enumerable.Range(2, 8), colours.OrderBy(c => c));
        Assert.Equal(AppConst.g_colors[colours[0] - 1], game.m_comPlayerLogoView[0].m_bg.color);
        Assert.All(game.m_computerplayer, r => Assert.NotEmpty(r.GetComponent<PlayerView>().m_movePath));
        // Every rival has a path and is moving on x or z.
        Assert.All(game.m_computerplayer, r => Assert.True(r.GetComponent<Rigidbody>().velocity.x != 0 || r.GetComponent<Rigidbody>().velocity.z != 0));
    }

    [Fact]
    public void KeysAndDragsSteerThePlayer()
    {
        // The player starts stopped at (0, 0, 200); half a second on each key moves it 2 units on
        // one axis, so the speed is 4 units per second.
        MainGame game = Play.Started();
        Program.Key(KeyCode.A, 0.5f);
        Program.Key(KeyCode.W, 0.5f);
        Assert.Equal(-2f, Play.PlayerPos.x, 3);
        Assert.Equal(202f, Play.PlayerPos.z, 3);

        // A drag sets the velocity at once: this 30 by −40 drag gives (2.16, −3.84).
        Program.Drag(30, -40);
        Vector3 v = game.m_player.GetComponent<Rigidbody>().velocity;
        Assert.Equal(2.16f, v.x, 3);
        Assert.Equal(-3.84f, v.z, 3);
        // A drag of 10 px or less is ignored.
        Program.Drag(6, 8);
        // The drag of 6 by 8 is exactly 10 px long, so the boundary itself is ignored and the
        // earlier velocity stays.
        Assert.Equal(-3.84f, game.m_player.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void TouchingABystanderRecruitsIt()
    {
        // Starting the player's crowd at 4 makes the recruit show as 5 on the player's label, on
        // the board's first row and as the crown.
        MainGame game = Play.Started();
        game.m_catchNum[0] = 4;
        ComputerView bystander = Play.Bystander();
        Play.Touch(bystander, Play.PlayerPos);

        Assert.Equal("Role", bystander.tag);
        Assert.Same(game.m_player, bystander.m_flowObj);
        // The recruit takes the skin texture of the player's role, which is 1 here as Load's
        // default.
        Assert.Equal("Objs/role/Texture/renuv01", bystander.m_viewObj.GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
        Assert.Equal(5, game.m_catchNum[0]);
        Assert.Equal("5", game.m_player.GetComponent<PlayerView>().m_numtext.text);
        Assert.Equal("Player", game.m_topName1.text);
        Assert.Equal("x5", game.m_topNum1.text);
        Assert.True(game.m_player.GetComponent<PlayerView>().m_Crown.activeSelf);

        // A rival's recruit shows on its off-screen marker.
        PlayerView rival = Play.Rival(3);
        // The rival is parked 20 units from the player so that the touch reaches only the rival;
        // its count shows on marker slot − 1, here 2.
        Play.Park(rival, new Vector3(20, 0, 200));
        game.m_catchNum[3] = 1;
        Play.Touch(Play.Bystander(1), rival.transform.position);
        Assert.Equal(2, game.m_catchNum[3]);
        Assert.Equal("2", game.m_comPlayerLogoView[2].m_num.text);
    }

    [Fact]
    public void OnlyABiggerCrowdStealsAMember()
    {
        // The rival's crowd of 1 takes an untaken bystander, so its count becomes 2.
        MainGame game = Play.Started();
        PlayerView rival = Play.Rival(1);
        Play.Park(rival, new Vector3(20, 0, 200));
        game.m_catchNum[1] = 1;
        ComputerView member = Play.Bystander();
        Play.Touch(member, rival.transform.position);
        Assert.Equal(2, game.m_catchNum[1]);

        // Equal crowds can't take from each other.
        game.m_catchNum[0] = 2;
        Play.Touch(member, Play.PlayerPos);
        Assert.Same(rival.transform, member.m_flowObj);
        // Moving the member back to the rival's spot ends its contact with the player, so the next
        // touch starts a new contact.
        Play.Touch(member, rival.transform.position);

        // With 3 against 2 the player takes the member: the player's crowd goes to 4 and the
        // rival's to 1.
        game.m_catchNum[0] = 3;
        Play.Touch(member, Play.PlayerPos);
        Assert.Same(game.m_player, member.m_flowObj);
        Assert.Equal(4, game.m_catchNum[0]);
        Assert.Equal(1, game.m_catchNum[1]);
    }

    [Fact]
    public void ThePlayerKnocksOutARivalLeftWithOneMember()
    {
        // A rival with two members survives contact with the player; knocking it out needs its
        // crowd to be down to one.
        MainGame game = Play.Started();
        game.m_catchNum[0] = 5;
        PlayerView rival = Play.Rival(2);
        game.m_catchNum[2] = 2;
        Play.Park(rival, Play.PlayerPos);
        Program.Wait(Play.Frame);
        Assert.True(rival.gameObject.activeSelf);

        // The rival is moved away and a frame runs so the old contact ends before its count drops
        // to 1.
        Play.Park(rival, new Vector3(20, 0, 200));
        Program.Wait(Play.Frame);
        game.m_catchNum[2] = 1;
        // Both the park and the following frame are logged, because the knockout may happen in
        // either.
        string log = Play.Log(() => Play.Park(rival, Play.PlayerPos));
        log += Play.Log(() => Program.Wait(Play.Frame));
        Assert.False(rival.gameObject.activeSelf);
        Assert.Equal("击杀:1", game.m_killNumTxt.text);
        Assert.True(game.m_KillTipBg.gameObject.activeSelf);
        Assert.Equal(game.m_computerplayerName[2], game.m_KillNameTxt.text);
        Assert.Contains("PlayShock(100)", log);
    }

    [Fact]
    public void ARivalKnocksOutThePlayerAndTheGameReloads()
    {
        MainGame game = Play.Started();
        PlayerView rival = Play.Rival(4);
        // sortList reranks after the direct assignment: rival 4 leads with 5, and the player's 1
        // places fifth among {1, 2, 3, 4, 5, 0, 0, 0, 0}, so the failure view shows #5.
        game.m_catchNum = new System.Collections.Generic.List<int> { 1, 2, 3, 4, 5, 0, 0, 0, 0 };
        game.sortList();
        Play.Park(rival, Play.PlayerPos);
        Program.Wait(Play.Frame);

        Assert.False(game.m_player.gameObject.activeSelf);
        Assert.False(game.m_isRun);
        Assert.True(game.m_fialView.gameObject.activeSelf);
        Assert.Equal("#5", game.m_fialView.m_showInd.text);
        Assert.Equal(game.m_computerplayerName[4], game.m_fialView.m_KillName.text);
        // Six seconds after the loss the load view is up and the player's crowd is cleared; two
        // more seconds bring a fresh MainGame with a 2:00 timer.
        Program.Wait(6.02f);
        Assert.True(MainMenu.m_MainMenu.m_loadView.gameObject.activeSelf);
        Assert.Equal(0, game.m_playerBg.childCount);
        Program.Wait(2.02f);
        Assert.NotSame(game, MainGame.m_MainGame);
        Assert.Equal("02:00", MainGame.m_MainGame.m_timeTxt.text);
    }

    [Fact]
    public void TheRoundEndsByTimeAndSavesBestScoreAndCoins()
    {
        MainGame game = Play.Started();
        // Cutting the round to 5 s shows the last-seconds view after one tick and ends the round
        // after 5.1 s more.
        GameManager.Instance.m_gametimes = 5;
        game.m_catchNum[0] = 7;
        Program.Wait(1.02f);
        Assert.True(game.m_lastViewBg.gameObject.activeSelf);
        Program.Wait(5.1f);
        Assert.Equal("00:00", game.m_timeTxt.text);
        Assert.True(game.m_resultView.gameObject.activeSelf);
        Assert.False(game.m_computerplayer[0].GetComponent<PlayerView>().m_isStartRun);
        // A new GameManager reads back the saved user, so the crowd of 7 is persisted as both best
        // score and coins.
        UserInfo saved = new GameManager().m_UserInfo;
        Assert.Equal(7, saved.BestScore);
        Assert.Equal(7, saved.Coin);
    }

    [Fact]
    public void OffScreenRivalsAreMarkedAtTheirEdgeOrCorner()
    {
        // The rivals are placed off screen lower left, off screen upper right, off screen left
        // near mid height, on screen, and straight below the camera.
        MainGame game = Play.Started();
        Play.Rival(1).transform.position = new Vector3(-30, 0, 150);
        Play.Rival(2).transform.position = new Vector3(30, 0, 250);
        Play.Rival(3).transform.position = new Vector3(-30, 0, 198);
        Play.Rival(4).transform.position = new Vector3(5, 0, 200);
        Play.Rival(5).transform.position = new Vector3(Camera.main.transform.position.x, 0, 150);
        Program.Wait(Play.Frame);
        // Markers stay 100 units inside the screen edges, shifted by m_offset, so corner rivals
        // sit at (100, 100) and (width − 100, height − 100).
        Assert.Equal(new Vector3(100, 100, 0) + game.m_offset, game.m_comPlayerLogoView[0].transform.localPosition);
        Assert.Equal(new Vector3(game.m_width - 100, game.m_height - 100, 0) + game.m_offset, game.m_comPlayerLogoView[1].transform.localPosition);
        Assert.Equal(game.m_height / 2 + game.m_offset.y, game.m_comPlayerLogoView[2].transform.localPosition.y, 15f);
        Assert.Equal(100 + game.m_offset.x, game.m_comPlayerLogoView[2].transform.localPosition.x);
        Assert.All(game.m_comPlayerLogoView.Take(3), m => Assert.True(m.gameObject.activeSelf));
        // Rival 4 is on screen, so its marker is hidden.
        Assert.False(game.m_comPlayerLogoView[3].gameObject.activeSelf);
        // Arrows turn counter-clockwise from up towards their rival, 30 across and 48 down, 52 up.
        Assert.Equal(148f, game.m_comPlayerLogoView[0].m_rota.localRotation.eulerAngles.z, 1f);
        // Rival 2 lies 30 right and 52 up: atan(30/52) ≈ 30°, and turning counter-clockwise gives
        // 360 − 30 = 330. Rival 1 lies 30 left and 48 down, which gives 180 − 32 = 148.
        Assert.Equal(330f, game.m_comPlayerLogoView[1].m_rota.localRotation.eulerAngles.z, 1f);
        // Straight down turns the arrow, not the marker.
        Assert.Equal(180f, game.m_comPlayerLogoView[4].m_rota.localRotation.eulerAngles.z, 1f);
        Assert.Equal(Vector3.zero, game.m_comPlayerLogoView[4].transform.localRotation.eulerAngles);
    }

    [Fact]
    public void FiguresShowInsideThePlayersViewOnly()
    {
        Play.Started();
        ComputerView bystander = Play.Bystander();
        // At 6 across and 10 ahead of the player the bystander is in view, so its shadow and model
        // show; at 40 across both are hidden.
        Play.Touch(bystander, Play.PlayerPos + new Vector3(6, 0, 10));
        Assert.True(bystander.transform.Find("shadow").gameObject.activeSelf);
        Assert.True(bystander.m_viewObj.gameObject.activeSelf);
        Play.Touch(bystander, Play.PlayerPos + new Vector3(40, 0, 0));
        Assert.False(bystander.transform.Find("shadow").gameObject.activeSelf);
        Assert.False(bystander.m_viewObj.gameObject.activeSelf);
    }

    [Fact]
    public void BuildingsBetweenCameraAndPlayerTurnSeeThrough()
    {
        Play.Started();
        // The building at z = 14 sits between the camera and the player once the player is parked
        // at z = 14.
        BuildingView building = UnityEngine.Object.FindObjectsOfType<BuildingView>().First(b => b.transform.position.z == 14);
        Material own = building.GetComponent<MeshRenderer>().material;
        Play.Park(MainGame.m_MainGame.m_player.GetComponent<PlayerView>(), new Vector3(0, 0, 14));
        // Three frames give the check time to swap the material.
        Program.Wait(3 * Play.Frame);
        Assert.Equal("Sharder/toushi", building.GetComponent<MeshRenderer>().material.name);
        Play.Park(MainGame.m_MainGame.m_player.GetComponent<PlayerView>(), new Vector3(0, 0, 200));
        Program.Wait(3 * Play.Frame);
        // Leaving restores the building's own material object, not a copy with the same name.
        Assert.Same(own, building.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void SkinShopSellsSkinsForCoins()
    {
        Play.Round();
        Program.Click("shop");
        // The shop needs 0.3 s to slide to y = 0; meanwhile the menu hides and the nine skin items
        // are laid out.
        Program.Wait(0.3f);
        SkinView shop = UnityEngine.Object.FindObjectsOfType<SkinView>().Single();
        Assert.Equal(9, shop.m_Layout.childCount);
        Assert.False(MainMenu.m_MainMenu.gameObject.activeSelf);
        Assert.Equal(0, shop.transform.localPosition.y, 3);

        Program.Click("skin_item(Clone)", 3);
        Assert.True(shop.m_BuyBtn.GetComponent<Button>().interactable);
        // Selecting the item previews it in the name's colour, but the role stays 1 until it is
        // bought.
        Assert.Equal(AppConst.g_colors[2], MainMenu.m_MainMenu.m_nameTxt.color);
        Assert.Equal(1, GameManager.Instance.m_UserInfo.UserRoleInd);
        Program.Click("buy");
        // A buy with too few coins only shows the prompt text.
        Assert.Equal("金币不足", Play.Find<Text>("text").text);

        GameManager.Instance.m_UserInfo.Coin = 300;
        Program.Click("buy");
        // The skin costs 200, so 300 coins leave 100; the bought role 3 is saved as UnlockSkin[2],
        // again role − 1.
        Assert.Equal(100, GameManager.Instance.m_UserInfo.Coin);
        Assert.Equal("100", shop.m_CoinNum.text);
        Assert.Equal(3, GameManager.Instance.m_UserInfo.UserRoleInd);
        Assert.False(shop.m_BuyBtn.GetComponent<Button>().interactable);
        Assert.Equal(1, new GameManager().m_UserInfo.UnlockSkin[2]);

        Program.Click("close");
        Program.Wait(0.3f);
        // After closing, the shop object is destroyed, which makes it compare false, and the menu
        // returns.
        Assert.False(shop);
        Assert.True(MainMenu.m_MainMenu.gameObject.activeSelf);
        Assert.False(MainMenu.m_MainMenu.m_IsShowShop);
    }

    [Fact]
    public void StorePromptsHandTheCallToTheDeviceAndClose()
    {
        Play.Round();
        foreach ((string button, string call) in new[] { ("market", "shop_by_package"), ("comment", "shop_comment") })
        {
            // Each store button opens a prompt; its go button logs the device call and the prompt
            // is gone a frame later.
            Program.Click(button);
            Assert.NotNull(Play.Find<Button>("go"));
            Assert.Contains(call, Play.Log(() => Program.Click("go")));
            Program.Wait(Play.Frame);
            Assert.Null(Play.Find<Button>("go"));
        }
    }

    [Fact]
    public void RewardRoundAddsFiveBystandersAtThePlayerAndStarts()
    {
        MainGame game = Play.Round();
        Program.Click("reward");
        // The reward round adds five bystanders, children 130 to 134, at the player's start z and
        // starts at once; after a frame the player's crowd holds at least 1 + 5.
        Assert.Equal(135, game.m_compBg.childCount);
        Assert.Equal(5, Enumerable.Range(130, 5).Count(i => game.m_compBg.GetChild(i).position.z == game.m_CityView.m_userInitPos.position.z));
        Assert.True(game.m_isRun);
        Assert.False(MainMenu.m_MainMenu.gameObject.activeSelf);
        Program.Wait(Play.Frame);
        Assert.True(game.m_catchNum[0] >= 6);
    }

    [Fact]
    public void GridViewMarksBlockedAndFreeCells()
    {
        // The grid scene marks each of 11 × 7 cells, "#" for blocked and "." for free; the free
        // count matches m_EmpPos, and a path crosses from corner to corner.
        Play.Load("GridView");
        ReDataCityView view = UnityEngine.Object.FindObjectsOfType<ReDataCityView>().Single();
        TextMesh[] marks = view.GetComponentsInChildren<TextMesh>();
        Assert.Equal(11 * 7, marks.Length);
        Assert.Equal(view.m_EmpPos.Count, marks.Count(m => m.text == "."));
        Assert.Equal("#", marks.Single(m => m.transform.position.x == -4 && m.transform.position.z == 0).text);
        Assert.Equal(".", marks.Single(m => m.transform.position.x == 2 && m.transform.position.z == -4).text);
        Assert.NotEmpty(view.mAStarController.PeopleGoToWithNode(new Vector3(-8, 0, -4), new Vector3(8, 0, 4)));
    }
}
