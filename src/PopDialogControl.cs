using UnityEngine;
using UnityEngine.UI;

public class PopDialogControl : ControlsBase<PopDialogControl> {
    /// <summary>
    /// Shows a tip on the game's canvas for two seconds.
    /// </summary>
    public void popTipsView(string tips) {
        GameObject obj = Object.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/TipsView"));
        obj.transform.SetParent(MainGame.m_MainGame.m_Canvas.transform, false);
        obj.transform.Find("text").GetComponent<Text>().text = tips;
        Object.Destroy(obj, 2f);
    }
}
