/// <summary>
/// The control data that the guide service answers; onoff 1 lets the game ask for ads.
/// </summary>
public class RespData {
    public int onoff;
    public string plat;
    public string url;
    public string name;
    public string message;
}

/// <summary>
/// Keeps the control data for the session; before any answer it is a RespData with onoff 0.
/// </summary>
public class SaveDataManager : Util.Singleton<SaveDataManager> {
    private RespData m_controlData = new RespData();

    public void setControlData(RespData data) {
        m_controlData = data;
    }

    public RespData getControlData() {
        return m_controlData;
    }
}
