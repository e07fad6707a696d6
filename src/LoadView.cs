/*
 * Runs the loading screen. Start tints the logo by the user's role color and sends a GET request
 * whose JSON reply is stored in SaveDataManager. Update fills the slider for 3 s and then requests
 * ad "1" once. MainGame loads from the ad callback, or at 6 s if that has not happened, and
 * mIsLoad lets only one load start.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BestHTTP;

public class LoadView : MonoBehaviour {
	private bool m_IsOver = false;
	private bool m_IsTOver = false;
	public Image m_logo;
	private float m_deltaTime;
	public Slider mSlider;
	private bool mIsLoad = false;
	float timeCounter;

	// Use this for initialization
	void Start () {
		timeCounter = 0;
		// UserRoleInd is 1-based, like the other palette lookups.
		m_logo.color = AppConst.g_colors[Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd - 1];
		http_get_control();
		
	}

	// Update is called once per frame
	void Update () {
		m_deltaTime += Time.deltaTime;
		if(m_deltaTime >= 3){
			if(!m_IsOver){
				m_IsOver = true;
				ControlsBase<AdControl>.Instance.ShowAd ("1",delegate
				{
					if(!mIsLoad){
						mIsLoad = true;
						Util.Singleton<SceneManager>.Instance.LoadSceneAsync("MainGame");
					}
				},delegate
				{
				});
			}else{
				// Fallback load, skipped when the ad callback has already loaded the scene.
				if(m_deltaTime >= 6 && !m_IsTOver && !mIsLoad){
					m_IsTOver = true;
					mIsLoad = true;
					Util.Singleton<SceneManager>.Instance.LoadSceneAsync("MainGame");
				}
			}
		}else{
            // This step runs per frame, so the fill rate depends on frame rate; at 60 fps the
            // slider gains 0.36 per second.
            mSlider.value = mSlider.value + 0.006f;
		}
	}

	public void http_get_control()
    {
		string uri = "https://itf.guide-service.example/guide_get.php?plat=vivo&name=ironman";
        HTTPRequest request = new HTTPRequest(new Uri(uri), HTTPMethods.Get, OnRequestFinished);
		request.AddHeader("Content-type", "application/json; charset=utf-8");
		request.SetHeader("Accept", "application/json");
		request.Send();
	}
	
	void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
		if(response != null)
        {
			// Replies with status 400 or 200 are parsed. Other statuses and a null response are
			// ignored.
			if(response.StatusCode == 400 || response.StatusCode == 200)
            {
				try
                {
					// If parsing throws, setControlData is skipped and only an error is logged.
					RespData resp = UnityEngine.JsonUtility.FromJson<RespData>(response.DataAsText);
                    Util.Singleton<SaveDataManager>.Instance.setControlData(resp);
					// onoff only changes what is logged, because the data has already been stored.
					if(resp.onoff == 1)
                    {
						Debug.Log("http get onoff 1 : " + response.DataAsText);
						Debug.Log("http get result, plat:" + resp.plat);
						Debug.Log("http get result, url:" + resp.url);
						Debug.Log("http get result, name:" + resp.name);
						Debug.Log("SaveDataManager data:" + Util.Singleton<SaveDataManager>.Instance.getControlData().message);
					}
                    else
                    {
						Debug.Log("http get onoff 0 : " + response.DataAsText);
					}
				}
                catch(Exception)
                {
					Debug.LogError("接收error");
				}
			}
		}
	}
	 
}
