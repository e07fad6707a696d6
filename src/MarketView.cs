using UnityEngine;
using DG.Tweening;

/// <summary>
/// A store page prompt. go opens the hard-coded package on the Android side, then destroys this
/// view, so it cannot be shown again.
/// </summary>
public class MarketView : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void show(){
		this.gameObject.SetActive(true);
	}

	public void showEnd(){

	}

	void OnDisable(){

	}

	void OnEnable(){
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void go(){
        Debug.Log("soida,go");
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("shop_by_package", "com.example.slbhman2.vivo");
        Destroy(this.gameObject);
	}

}
