using UnityEngine;


public class BuildingView : MonoBehaviour {

	// Use this for initialization
	public Material m_initMaterial;
	void Start () {
		// The renderer's material is captured at Start so CameraView can restore it after swapping
		// in the see-through material.
		m_initMaterial = this.transform.GetComponent<MeshRenderer> ().material;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
