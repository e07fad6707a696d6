/*
 * Builds a pathfinding grid over the city map and spawns computer characters on free cells.
 * initData first registers the tagged children through initBuild. It then cuts the map into cells
 * of AppConst.mapUnitSize and marks a cell blocked when it lies on the border or overlaps a
 * building's box. The grid goes to an AStarController, and the free cells are kept in m_EmpPos and
 * m_InitPos. addRole places a prefab on a random free cell, and getPathByPos plans a route to a
 * random free cell, so both need initData to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

//建筑物，地图

public class CityView : MonoBehaviour {
	// Use this for initialization

	public Transform m_userInitPos;
	public Transform [] m_cupmInitPos;

	public int m_loopTimes;

	public AStarController m_AStarController;

	public Transform m_roleBg;
	List<Transform> m_builds = new List<Transform>();
	bool m_isInitBuild;

	void Start () {
	 
	}

	public Transform[,] m_list; //二维数组
	//计算范围
	List<AStarNode> m_EmpPos = new List<AStarNode> ();
	List<AStarNode> m_InitPos = new List<AStarNode> ();
	List<AStarNode> m_EntityPos = new List<AStarNode> ();
	public void initData(CityModels data,Transform comBg){
		float tmpX = data.m_mapStarPos.x;
		float tmpZ = data.m_mapStarPos.z;

		float tmpSizeX = data.m_mapSize.x;
		float tmpSizeZ = data.m_mapSize.z;

		initBuild ();
		Vector3 tmpNodeSize = AppConst.mapUnitSize;
		// Cell counts truncate. For example, a map width of 105 with a unit of 10 gives 10
		// columns, and the last 5 units get no cell.
		int tmpCountX = (int)(tmpSizeX / tmpNodeSize.x);
		int tmpCountZ = (int)(tmpSizeZ / tmpNodeSize.z);
		AStarMAP tmpMap = new AStarMAP (tmpCountX, tmpCountZ, new Vector3 (tmpX, 0, tmpZ), new Vector3 (tmpSizeX, 0, tmpSizeZ), tmpNodeSize);
		m_list = new Transform[tmpCountZ,tmpCountX];
		for (int i = 0; i < tmpCountZ; i++)
		{
			for (int j = 0; j < tmpCountX; j++)
			{
				// Cell (j=2, i=1) with a unit of 10 and a start of (0,0) is centred at (20, 0,
				// 10), and its Bounds spans one unit around that centre.
				Vector3 tmpPos = new Vector3(tmpX + tmpNodeSize.x * j,0, tmpZ + tmpNodeSize.z * i); 
				Bounds tmpBound = new Bounds(tmpPos,tmpNodeSize);

				bool isB = false;
				for (int k = 0; k < m_builds.Count; k++) {
					
					// This reads the trigger BoxCollider added in addBuildObj. Overlapping any
					// building marks the cell, and the loop still checks the rest.
					if(m_builds[k].GetComponent<BoxCollider>().bounds.Intersects(tmpBound)){
						isB = true;
					}
				}
				// The outer ring of cells is always built with true, the same as building cells,
				// so free nodes come only from the interior.
				if(isB || i == 0 || j == 0 || j == tmpCountX - 1 || i == tmpCountZ - 1){
					AStarNode tmpAStarNode = new AStarNode(true,tmpPos,j,i);
					tmpMap.setNode(tmpAStarNode,j,i);
				}else{
					AStarNode tmpAStarNode = new AStarNode(false,tmpPos,j,i);
					tmpMap.setNode(tmpAStarNode,j,i);
					// Both lists start with the same free nodes. addRole removes spawn cells from
					// m_EmpPos only, so path targets avoid occupied cells while later spawns may
					// reuse a cell.
					m_EmpPos.Add(tmpAStarNode);
					m_InitPos.Add(tmpAStarNode);

				}
				
			}
		}
		m_AStarController = new AStarController(tmpMap);

		m_roleBg = comBg;

		// Every call to initData spawns 130 characters.
		for (int i = 0; i < 130; i++) {
			addRole();
		}
	}

	void initBuild(){
		// The flag limits addBuildObj to one run, so components are not added twice and m_builds
		// gets no duplicate entries.
		if (!m_isInitBuild) {
			m_isInitBuild = true;
			addBuildObj ();
		}
	}

	//添加建筑物
	void addBuildObj(){
		// This covers this object and its active descendants. Only those with a MeshRenderer get
		// colliders.
		Transform[] tmpTransforms = GetComponentsInChildren<Transform> ();
		foreach (var item in tmpTransforms) {
			if (item.gameObject.tag.Equals ("Building")) {
				if (item.GetComponent<MeshRenderer> () != null) {
					item.gameObject.AddComponent<MeshCollider> ();
					item.gameObject.AddComponent<BuildingView> ();
					item.gameObject.AddComponent<BoxCollider> ();
					item.gameObject.GetComponent<BoxCollider> ().isTrigger = true;
					// Layer 8 is set on both buildings and walls.
					item.gameObject.layer = 8;
					m_builds.Add (item);
				}
			} else if (item.gameObject.tag.Equals ("Wall")) {
				// Walls get the same components and layer but are left out of m_builds, so they
				// never block grid cells.
				if (item.GetComponent<MeshRenderer> () != null) {
					item.gameObject.AddComponent<MeshCollider> ();
					item.gameObject.AddComponent<BuildingView> ();
					item.gameObject.AddComponent<BoxCollider> ();
					item.gameObject.GetComponent<BoxCollider> ().isTrigger = true;
					item.gameObject.layer = 8;
				}
			}
		}
	}

	public void addRole(){
		
		// Random.value can return 1.0, so the index wraps to stay below Count; an empty m_InitPos
		// throws.
		int tmpInd = (int)(UnityEngine.Random.value * m_InitPos.Count) % m_InitPos.Count;
		AStarNode tmpAStarNode = m_InitPos [tmpInd];
		m_EmpPos.Remove (m_InitPos [tmpInd]);

		GameObject tmpObj = Instantiate(ResourcesLoad.Load("Prefab/computerobj_iron")) as GameObject;


		tmpObj.transform.SetParent (m_roleBg);
		tmpObj.transform.position = new Vector3 (tmpAStarNode.pos.x, 0, tmpAStarNode.pos.z);
		tmpObj.transform.localScale = Vector3.one;

	}



	
	IEnumerator acallBack(){

		yield return null;

		int tmpMax = m_EmpPos.Count;
		int tmpInd = (int)(UnityEngine.Random.value * tmpMax) % tmpMax;
		AStarNode tmpAStarNode = m_EmpPos [tmpInd];
		List<AStarNode> tmpList = m_AStarController.PeopleGoToWithNode(new Vector3(0,0,0) , tmpAStarNode.pos);

	}


	/// <summary>
	/// A random entry of m_EmpPos becomes the destination. The controller's path is copied into a
	/// new list, so callers can remove nodes without changing the list the controller returned.
	/// </summary>
	public List<AStarNode> getPathByPos(Vector3 pos){
		int tmpMax = m_EmpPos.Count;
		// As in addRole, the index wraps when Random.value is 1.0; an empty m_EmpPos throws.
		int tmpInd = (int)(UnityEngine.Random.value * tmpMax) % tmpMax;
		AStarNode tmpAStarNode = m_EmpPos [tmpInd];
		List<AStarNode> runPath = m_AStarController.PeopleGoToWithNode(pos,tmpAStarNode.pos);

		List<AStarNode> backPath = new List<AStarNode>();
		for (int i = 0; i < runPath.Count; i++) {
			backPath.Add(runPath[i]);
		}
		return backPath;

	}


	// Update is called once per frame
	void Update () {

	}
}
