/*
 * Drives a small UI marker. It tints the background and arrow images from the shared palette,
 * shows a number, and turns m_rota about the Z axis to point along a world XZ direction. Start
 * shows 1.
 */
using UnityEngine;
using UnityEngine.UI;


public class ComPlayerLogoView : MonoBehaviour {
	public Image m_bg;
	public Image m_jt;
	public Text m_num;
	public Transform m_rota;

	public string m_name;
	void Start () {
		setNum (1);
	}

	public void setColor(int ind){
		// ind is 1-based, so ind 1 reads g_colors[0] and ind 0 is out of range.
		m_bg.color = AppConst.g_colors[ind - 1];
		m_jt.color = AppConst.g_colors[ind - 1];
	}

	public void setJd(Vector3 jd){
		// A zero direction leaves the current rotation as it was.
		if (jd.x == 0 && jd.z == 0) {
			return;
		}
		if(jd.x == 0 && jd.z > 0){
			m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			return;
		}
		if(jd.x == 0 && jd.z < 0){
			m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
			return;
		}
		if(jd.z == 0 && jd.x > 0){
			m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
			return;
		}
		if(jd.z == 0 && jd.x < 0){
			m_rota.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
			return;
		}
		
		// The axis cases have already returned, so jd.z is not zero here. For example, jd=(1,0,1)
		// gives 45, which the last branch turns into -45, matching -90 for +X. jd=(-1,0,-1) gives
		// 180-45 = 135.
		float tmpAh = Mathf.Atan(jd.x / jd.z) * 180 / Mathf.PI;

		if (tmpAh < 0) {
			tmpAh = - tmpAh;
		}

		if (jd.x < 0 && jd.z >= 0) {
			tmpAh = tmpAh;
		}else if(jd.x < 0 && jd.z < 0){
			tmpAh = 180 - tmpAh;
		}else if(jd.x >= 0 && jd.z < 0){
			tmpAh = - 180 + tmpAh;
		}else {
			tmpAh = - tmpAh;
		}

		m_rota.localRotation = Quaternion.Euler(new Vector3(0,0, tmpAh));

	}

	public void setNum(int num){
		m_num.text = num + "";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
