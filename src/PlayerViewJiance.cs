/*
 * Handles the trigger of a detection collider belonging to a player or its follower while the game
 * view is running. A neutral "Computer" is converted to follow m_mainObj and credited to m_player.
 * A "Role" that already follows someone is taken over only when canCatch allows it. Another
 * "Player" is killed when canKill allows it.
 */
using UnityEngine;
using Util;

public class PlayerViewJiance : MonoBehaviour
{
	public Transform m_mainObj;
    public PlayerView m_player;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider collider)
    {
        if (MainMenu.m_MainMenu.m_gameView.m_isRun)
        {
            if (collider.transform.tag.Equals("Computer"))
            {
                ComputerView computerView = collider.transform.GetComponent<ComputerView>();
                // The captured unit's own detector gets this detector's owner, follow target, tag
                // and layer, so it goes on to capture units for the same player.
                computerView.m_flowObj = m_mainObj;
                computerView.transform.tag = "Role";
                computerView.doRun();
                computerView.changeColor(m_player.m_playerColorInd);
                computerView.gameObject.layer = 11;
                computerView.showEffect();
                computerView.m_jiance.GetComponent<PlayerViewJiance>().m_player = m_player;
                computerView.m_jiance.GetComponent<PlayerViewJiance>().m_mainObj =m_mainObj;
                computerView.m_jiance.tag = transform.tag;
                computerView.m_jiance.gameObject.layer = transform.gameObject.layer;
                MainGame.m_MainGame.addCatch(m_player.m_playerInd, 1);
            }
            else if (collider.transform.tag.Equals("Role"))
            {
                ComputerView computerView = collider.transform.GetComponent<ComputerView>();
                int curRole  =m_player.m_playerInd;
                // The current owner is read from the PlayerView on the unit's follow target.
                int fRole = computerView.m_flowObj.GetComponent<PlayerView>().m_playerInd;
                
                if (MainMenu.m_MainMenu.m_gameView.canCatch(curRole, fRole))
                {
                    computerView.m_flowObj = m_mainObj;
                    computerView.transform.tag = "Role";
                    computerView.doRun();
                    computerView.changeColor(m_player.m_playerColorInd);
                    computerView.gameObject.layer = 11;
                    computerView.m_jiance.GetComponent<PlayerViewJiance>().m_player = m_player;
                    computerView.m_jiance.GetComponent<PlayerViewJiance>().m_mainObj = m_mainObj;
                    computerView.m_jiance.tag =transform.tag;
                    computerView.m_jiance.gameObject.layer = transform.gameObject.layer;
                    // The counts move by one: plus one for the catcher and minus one for the
                    // former owner.
                    MainGame.m_MainGame.addCatch(m_player.m_playerInd, 1);
                    MainGame.m_MainGame.addCatch(fRole,-1);
                    
                }
            }
            else if (collider.transform.tag.Equals("Player"))
            {
                PlayerView otherPlayer = collider.transform.GetComponent<PlayerView>();
                int curRole = m_player.m_playerInd;
                int otherRole = otherPlayer.m_playerInd;
                if (MainGame.m_MainGame.canKill(otherRole))
                {
                    // When this player is index 0, the kill goes through killComp with a 100
                    // vibration. When the victim is index 0, killByComp records it instead. Either
                    // way, the victim's doKill runs.
                    if (curRole == 0)
                    {
                        MainGame.m_MainGame.killComp(otherRole, otherPlayer.m_playerColorInd);
                        ControlsBase<AndroidControl>.Instance.PlayShock(100);
                    }
                    if (otherRole == 0)
                    {
                        MainGame.m_MainGame.killByComp(curRole, m_player.m_playerColorInd);
                       
                    }
                    collider.transform.GetComponent<PlayerView>().doKill();
                }
                
            }
           

			// This runs on every entry during a run, whichever tag matched, so the crown shows
			// only on the player first in m_playersort.
			if (MainMenu.m_MainMenu.m_gameView.m_playersort[0] == m_player.m_playerInd) {
				m_player.m_Crown.gameObject.SetActive (true);
			} else {
				m_player.m_Crown.gameObject.SetActive (false);
			}
        }
    }
}
