/*
 * Swaps the material of tagged buildings and walls while they overlap this object's trigger.
 * Entering applies a material loaded from Sharder/toushi, and leaving puts back the material that
 * BuildingView saved in its Start.
 */
using UnityEngine;


public class CameraView : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnTriggerEnter(Collider collider){
		if(collider.transform.tag.Equals("Building") || collider.transform.tag.Equals("Wall")){
			BuildingView tmpView = collider.transform.GetComponent<BuildingView>();
			// Objects without a BuildingView are skipped, because only they have a saved material
			// to restore on exit.
			if(tmpView != null){
				MeshRenderer tmpRenderer = collider.transform.GetComponent<MeshRenderer> ();
				tmpRenderer.material = ResourcesLoad.Load<Material>("Sharder/toushi");
			}
		}
	}
	
	
	
	private void OnTriggerExit(Collider collider){
		if(collider.transform.tag.Equals("Building") || collider.transform.tag.Equals("Wall")){
			BuildingView tmpView = collider.transform.GetComponent<BuildingView>();
			if(tmpView != null){
				tmpView.GetComponent<MeshRenderer> ().material = tmpView.m_initMaterial;
			}
		}
	}
	
}
