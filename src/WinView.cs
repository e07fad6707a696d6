using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// A victory screen whose methods have no body yet.
/// </summary>
public class WinView : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    public void show()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
