using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes of the example on a fresh user and moves things where a test needs them.</summary>
static class Play
{
    public const float Frame = Program.FrameTime;

    /// <summary>A fresh user and save folder, then the named scene, run for one frame.</summary>
    public static void Load(string scene, int role = 1)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "crowd-tests", Guid.NewGuid().ToString());
        GameManager.Instance.m_UserInfo = new UserInfo { UserRoleInd = role };
        GameManager.Instance.m_killNum = 0;
        SaveDataManager.Instance.setControlData(new RespData());
        Scenes.Init();
        Engine.LoadScene(scene);
        Program.Wait(Frame);
    }

    /// <summary>A round set up by the menu.</summary>
    public static MainGame Round()
    {
        Load("MainGame");
        return MainGame.m_MainGame;
    }

    /// <summary>A started round, with the player stopped at an empty spot off the city.</summary>
    public static MainGame Started()
    {
        MainGame game = Round();
        Program.Click("start");
        Program.Wait(Frame);
        Park(game.m_player.GetComponent<PlayerView>(), new Vector3(0, 0, 200));
        Program.Wait(Frame);
        return game;
    }

    public static PlayerView Rival(int slot) => MainGame.m_MainGame.m_computerplayer[slot - 1].GetComponent<PlayerView>();

    /// <summary>The nth bystander that no crowd has taken yet.</summary>
    public static ComputerView Bystander(int n = 0) =>
        MainGame.m_MainGame.m_compBg.GetComponentsInChildren<ComputerView>().Where(c => c.tag == "Computer").ElementAt(n);

    /// <summary>Stops a runner and puts it somewhere, off its path.</summary>
    public static void Park(PlayerView runner, Vector3 pos)
    {
        runner.doStop();
        runner.transform.position = pos;
    }

    /// <summary>Moves an object to a spot and runs a frame, so that its contacts there start.</summary>
    public static void Touch(Component c, Vector3 pos)
    {
        c.transform.position = pos;
        c.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Program.Wait(Frame);
    }

    public static Vector3 PlayerPos => MainGame.m_MainGame.m_player.position;

    public static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    /// <summary>What the game logs while an action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
