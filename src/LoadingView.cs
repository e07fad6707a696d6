/*
 * Shows a loading overlay for 2 s. Enabling it clears the current game through the main menu's
 * game view. showEnd then reactivates the player, computer and city containers, hides the overlay
 * and loads the MainGame scene.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingView : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	public void show(){
		this.gameObject.SetActive (true);
		Invoke ("showEnd", 2f);
	}

	public void showEnd(){
		
		MainGame.m_MainGame.m_playerBg.gameObject.SetActive (true);
		MainGame.m_MainGame.m_compBg.gameObject.SetActive (true);
		MainGame.m_MainGame.m_cityBg.gameObject.SetActive (true);
		this.gameObject.SetActive (false);
		Util.Singleton<SceneManager>.Instance.LoadSceneAsync("MainGame");
	}

	private void OnDisable() {
	}
	private void OnEnable() {
		MainMenu.m_MainMenu.m_gameView.clearGame();
	}

	// Update is called once per frame
	void Update () {

	}
}
