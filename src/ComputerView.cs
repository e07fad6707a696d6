/*
 * Moves one computer character through its Rigidbody, steered by changeV, which Start schedules
 * every 0.3 s after 1 s. With m_flowObj set, the character faces and chases that object; otherwise
 * delMovePath walks AStarNodes fetched from CityView.getPathByPos and fetches a new path when the
 * current one runs out. setJd turns the body toward its heading. changeColor picks the texture,
 * detector tag and layer by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ComputerView : MonoBehaviour {
	//主角
	public Transform m_flowObj;
	public Transform m_viewObj;
	//NPC的Animator
	public Animation m_Animation;
	public List<AStarNode> m_movePath;
	public bool m_isStartRun;
	public Rigidbody m_body;
	public Transform m_jiance;
	public Transform m_effect;

	// Use this for initialization
	void Start () {
		
		m_movePath = new List<AStarNode> ();
		addCumpter ();
		// InvokeRepeating looks up changeV by name, so renaming that method stops all movement
		// without any compile error.
		InvokeRepeating ("changeV", 1f, 0.3f);
		doWalk ();
		m_isStartRun = true;

		changeColor (0);
	}

	/// <summary>
	/// The effect is hidden again 2 s later by showEffectEnd. While the followed PlayerView's
	/// m_jianceNum is 8 or less, each call raises it by one and shows m_jiance; after that,
	/// m_jiance is hidden.
	/// </summary>
	public void showEffect(){
		if (this.m_Animation.isActiveAndEnabled) {
			m_effect.gameObject.SetActive (true);
		}
		Invoke ("showEffectEnd", 2f);
		if(this.m_flowObj.GetComponent<PlayerView>().m_jianceNum <= 8){
			this.m_flowObj.GetComponent<PlayerView>().m_jianceNum ++;
			m_jiance.gameObject.SetActive(true);
		}else{
			m_jiance.gameObject.SetActive(false);
		}

	}

	void showEffectEnd(){
		m_effect.gameObject.SetActive (false);
	}
	////1 黄 橙 绿 青 蓝 缇 粉 紫
	//改变图片
	public void changeColor(int ind){

		// D2 pads the index to two digits, so ind 3 loads Objs/role/Texture/renuv03.
		m_viewObj.gameObject.GetComponent<SkinnedMeshRenderer> ().material.mainTexture = ResourcesLoad.Load<Texture>("Objs/role/Texture/renuv" + string.Format("{0:D2}", ind));
		m_jiance.tag = "leida"+ind;
		// The layer is 14 + ind, so ind 0 uses layer 14. Unity layers end at 31, which keeps ind
		// at 17 or below.
		m_jiance.gameObject.layer = 14 + ind;
		
	}
	
	//改变行走路径
	void changeFx(){
		m_movePath.Clear ();
	}

	public void doReady(){
		if(Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd > 9){
			this.m_Animation.CrossFade ("idle");
		}else{
			this.m_Animation.CrossFade ("idle");
		}
	}

	public void doWalk(){
		if(Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd > 9){
			this.m_Animation.CrossFade ("walk");
		}else{
			this.m_Animation.CrossFade ("walk");
		}
	}

	public void doRun(){
		if(Util.Singleton<GameManager>.Instance.m_UserInfo.UserRoleInd > 9){
			this.m_Animation.CrossFade ("run");
		}else{
			this.m_Animation.CrossFade ("run");
		}
	}

	void isView(){
	}

	public void setVelocity(Vector3 sv){

		// The y component is always replaced with 0 instead of keeping the body's vertical
		// velocity.
		m_body.velocity = new Vector3 (sv.x, 0, sv.z);
		setJd (sv);
	}

	void setJd(Vector3 sv){
		// A zero vector keeps the current facing.
		if (sv.x == 0 && sv.z == 0) {
			return;
		}
		if(sv.x == 0 && sv.z > 0){
			this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			return;
		}
		if(sv.x == 0 && sv.z < 0){
			this.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			return;
		}
		if(sv.z == 0 && sv.x > 0){
			this.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
			return;
		}
		if(sv.z == 0 && sv.x < 0){
			this.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
			return;
		}

		// The yaw is measured from +Z, with +X at 90. atan(x/z) is folded to a positive angle and
		// then signed by quadrant. For example, sv=(1,0,-1) gives 45, which becomes 180-45 = 135.
		float tmpAh = Mathf.Atan (sv.x / sv.z) * 180 / Mathf.PI;

		if (tmpAh < 0) {
			tmpAh = - tmpAh;
		}

		if (sv.x < 0 && sv.z >= 0) {
			tmpAh = - tmpAh;
		}else if(sv.x < 0 && sv.z < 0){
			tmpAh = - 180 + tmpAh;
		}else if(sv.x >= 0 && sv.z < 0){
			tmpAh = 180 - tmpAh;
		}

		this.transform.localRotation = Quaternion.Euler(new Vector3(0, tmpAh, 0));


	}

	void getMovePath(){
		// The new path replaces the old one, so any remaining nodes are dropped.
		m_movePath = MainMenu.m_MainMenu.m_gameView.m_CityView.getPathByPos (this.transform.position);
	}

	IEnumerator acallBack(){
		
		yield return null;

		m_movePath = MainMenu.m_MainMenu.m_gameView.m_CityView.getPathByPos (this.transform.position);
	}

	/// <summary>
	/// Returns a velocity toward the first path node. When the path is empty it requests a new
	/// path, and both early returns give back the current velocity unchanged.
	/// </summary>
	Vector3 delMovePath(){


		
		Vector3 tmpSpeed = m_body.velocity;

		

		AStarNode tmpAStarNode = null;
		if (m_movePath.Count > 0) {
			tmpAStarNode = m_movePath [0];
		} else {
			getMovePath();
			return tmpSpeed;
		}
		if (tmpAStarNode != null) {
			// The first node is also removed when the body is within 0.5 of a point offset (+1,
			// -1) from it. The node is still used below to set this call's heading.
			if (this.transform.position.x <= tmpAStarNode.pos.x + 1 + 0.5f) {
				if (this.transform.position.x >= tmpAStarNode.pos.x + 1 - 0.5f) {
					if (this.transform.position.z <= tmpAStarNode.pos.z - 1 + 0.5f) {
						if (this.transform.position.z >= tmpAStarNode.pos.z - 1 - 0.5f) {
							m_movePath.Remove(tmpAStarNode);
						}
					}
				}
			}
		}

		if (tmpAStarNode != null) {
			Vector3 tmpNowNode = this.transform.position - tmpAStarNode.pos;

			// A squared planar distance of 0.5 or less (about 0.71 units) counts as reached.
			if (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z <= 0.5f) {
				m_movePath.Remove (tmpAStarNode);
				return tmpSpeed;
			}

			// Speed is split by squared share with a total of 2. An offset of (3, 4) gives 9/25*2
			// = 0.72 and 16/25*2 = 1.28, a magnitude of about 1.47, so the speed depends on
			// direction.
			float tmpVx = (tmpNowNode.x * tmpNowNode.x) / (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z) * 2;
			float tmpVz = (tmpNowNode.z * tmpNowNode.z) / (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z) * 2;

			int tmpInx = 1;
			int tmpInz = 1;
			if (tmpNowNode.x < 0) {
				tmpInx = -1;
			}
			if (tmpNowNode.z < 0) {
				tmpInz = -1;
			}

			tmpSpeed = new Vector3 (tmpVx * tmpInx, 0, tmpVz * tmpInz);

		}
		// tmpNowNode points from the node to the body, so negating it heads toward the node.
		return -tmpSpeed;
	}

	
	void FixedUpdate(){

	}

	/// <summary>
	/// With m_flowObj set, the character chases it; otherwise it walks the path.
	/// </summary>
	void changeV(){
		if (this.m_flowObj != null) {
			Vector3 tmpNowNode = m_flowObj.position - this.transform.position;
			setJd(tmpNowNode);
			// Within a squared distance of 2 (about 1.41 units), the character stops.
			if (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z <= 2f) {
				this.gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
				return;
			}
			// At a squared distance of 1200 or more (about 34.6 units), the character jumps
			// straight onto the followed object.
			if (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z >= 20 * 20 * 3f) {
				this.transform.position = m_flowObj.position;
				return;
			}
			// This uses the same squared-share split as delMovePath with a total of 6, and the
			// sign flags point each component toward m_flowObj.
			float tmpVx = (tmpNowNode.x * tmpNowNode.x) / (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z) * 6;
			float tmpVz = (tmpNowNode.z * tmpNowNode.z) / (tmpNowNode.x * tmpNowNode.x + tmpNowNode.z * tmpNowNode.z) * 6;
			int tmpInx = 1;
			int tmpInz = 1;
			if (tmpNowNode.x < 0) {
				tmpInx = -1;
			}
			if (tmpNowNode.z < 0) {
				tmpInz = -1;
			}

            this.gameObject.GetComponent<Rigidbody> ().velocity = new Vector3(tmpVx * tmpInx, 0, tmpVz * tmpInz);

		}else{
			// Path walking waits for Start to set m_isStartRun.
			if (!m_isStartRun) {
				return;
			}
			if (this.m_flowObj != null) {
				return;
			}
            Vector3 runV = delMovePath();
			setVelocity(runV);

		}
	}
	// Update is called once per frame
	void Update () {
		
	}

	public void addCumpter(){
    }
}
