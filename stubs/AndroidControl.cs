// Stand-in for the Android device bridge: logs each call with its arguments.
using UnityEngine;

public class AndroidControl : ControlsBase<AndroidControl>
{
    public void PlayShock(int ms) => Debug.Log("AndroidControl.PlayShock(" + ms + ")");

    public void CallAndroidFunc(string funcName, string arg) => Debug.Log("AndroidControl.CallAndroidFunc(" + funcName + ", " + arg + ")");
}
