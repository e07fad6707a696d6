using UnityEngine;
using DG.Tweening;

/// <summary>
/// A store rating prompt. go hands off to the Android side and then destroys this view, so show
/// cannot be called on it again.
/// </summary>
public class MarketCommentView : MonoBehaviour {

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
        Debug.Log("soida,go shop comment");

        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("shop_comment", string.Empty);
        Destroy(this.gameObject);
	}

}
