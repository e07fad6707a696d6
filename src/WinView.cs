using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// The victory screen, shown when a round ends by time.
/// </summary>
public class WinView : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    public void show()
    {
        this.gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
