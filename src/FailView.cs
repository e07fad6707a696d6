/*
 * Shows the defeat screen. show fills in the rank and killer name and colors the name with the
 * 1-based colorId palette entry. A tip shows for 3 s before the main panel, and at 6 s the view
 * hides itself and shows the main menu's load view.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FailView : MonoBehaviour {
	public Transform m_tips;
	public Transform m_mainBg;
	
	public Text m_showInd;
	public Text m_KillName;
	int m_ind;
	// Use this for initialization
	void Start () {
		m_mainBg.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(true);
	}

	public void show(int ind,string killName,int colorId){
		m_showInd.text = "#" + ind;
		m_KillName.text = killName;
		this.gameObject.SetActive (true);
		m_mainBg.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(true);
		m_mainBg.Find("name").GetComponent<Text>().color = AppConst.g_colors[colorId-1];
		Invoke ("showTipEnd", 3);
		Invoke ("showEnd", 6);

		// m_ind flips on each call, so an ad is requested on every other defeat, starting with the
		// first. Both ad callbacks are empty.
		if(m_ind == 0){
			m_ind = 1;
			ControlsBase<AdControl>.Instance.ShowAd ("2",delegate
			{
				
			},delegate
			{
				
			});
		}else{
			m_ind = 0;
		}
		
	}

	public void showTipEnd(){
		m_tips.gameObject.SetActive(false);
		m_mainBg.gameObject.SetActive(true);

	}

	public void showEnd(){
		this.gameObject.SetActive (false);
		MainMenu.m_MainMenu.m_loadView.show ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
