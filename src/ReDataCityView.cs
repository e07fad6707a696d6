/*
 * Turns the child scene into an A* grid at start-up. addBuildObj must run first: it adds colliders
 * to tagged building and wall meshes on layer 8 and collects the buildings into m_builds, which
 * InitMapData then tests each grid point against. InitMapData samples the root BoxCollider's area
 * at AppConst.mapUnitSize steps and marks each point blocked or free with a marker prefab. It then
 * hands the finished AStarMAP to a new AStarController and keeps the free nodes in m_EmpPos.
 */
using UnityEngine;
using System.Collections.Generic;
using Util;

public class ReDataCityView : MonoBehaviour
{
	public List<Transform> m_builds = new List<Transform>();
    public List<AStarNode> m_EmpPos= new List<AStarNode>();
    public Transform[,] m_list;
    public AStarNode m_star;
    public AStarController mAStarController;
    // Use this for initialization
    void Start()
    {
        addBuildObj();
        InitMapData(); 
    }

	void addBuildObj()
	{
        // Only active children are returned, including this object itself.
        Transform[] children = GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            // Only buildings with a MeshRenderer get the colliders and BuildingView, and only they
            // are added to m_builds.
            if (children[i].gameObject.tag.Equals("Building"))
            {
                if (children[i].GetComponent<MeshRenderer>() != null)
                {
                    children[i].gameObject.AddComponent<MeshCollider>();
                    children[i].gameObject.AddComponent<BuildingView>();
                    children[i].gameObject.AddComponent<BoxCollider>();
                    children[i].gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    children[i].gameObject.layer = 8;
                    m_builds.Add(children[i]);
                 }
            }
            else if (children[i].gameObject.tag.Equals("Wall"))
            {
                // Walls get colliders too but stay out of m_builds, so they never block grid
                // points.
                if (children[i].GetComponent<MeshRenderer>() != null)
                {
                    children[i].gameObject.AddComponent<MeshCollider>();
                    children[i].gameObject.AddComponent<BoxCollider>();
                    children[i].gameObject.GetComponent<BoxCollider>().isTrigger = true;
                    children[i].gameObject.layer = 8;
                }
            }
        }
    }
    public void InitMapData()
    {
        BoxCollider mapBox = transform.GetComponent<BoxCollider>();
        float Asx =mapBox.bounds.min.x;
        float Asz = mapBox.bounds.min.z;
        float Asl = mapBox.bounds.size.x;
        float Asw = mapBox.bounds.size.z;
        Vector3 AsOnesize = AppConst.mapUnitSize;
        // The counts are truncated, so a 100-wide area with a unit of 2 gives 50 columns.
        int Asxcount = (int)(Asl /AsOnesize.x);
        int Asycount = (int)(Asw /AsOnesize.z);
        
        AStarMAP astarmap = new AStarMAP(Asxcount,Asycount,new Vector3(Asx,0,Asz),new Vector3(Asl,0,Asw),AsOnesize);
        m_list = new Transform[Asycount,Asxcount];
        
        // Both loops are inclusive, so a 50 by 40 grid has 51 by 41 points. Point (j, i) sits at
        // the bounds minimum plus j and i unit steps.
        for(int i=0;i<=Asycount;i++)
        {
            for(int j=0;j<=Asxcount;j++)
            {
                Vector3 pos = new Vector3(Asx+AsOnesize.x*j,0,Asz+AsOnesize.z*i);
                Bounds b = new Bounds(pos, AsOnesize);
                bool isBul = false;
                for (int bl = 0; bl < m_builds.Count; bl++)
                {
                    // Each point is tested as a unit-sized box centred on it against every
                    // building's BoxCollider bounds.
                    if (m_builds[bl].GetComponent<BoxCollider>().bounds.Intersects(b))
                    {
                        isBul = true;
                    }
                }
                // Points that overlap a building, or lie on the outer ring of first or last rows
                // and columns, become nodes created with true under flog1. The rest are created
                // with false under flog0 and are also added to m_EmpPos.
                if (isBul || i == 0 || j == 0 || j == Asxcount || i == Asycount)
                {
                    GameObject barrier = Instantiate(ResourcesLoad.Load("Prefab/flog1")) as GameObject;
                    barrier.transform.SetParent(this.transform);
                    barrier.transform.localScale = Vector3.one*2;
                    barrier.transform.position = pos;
                    AStarNode node = new AStarNode(true, pos, j, i);
                    astarmap.setNode(node, j, i);
                    
                }
                else
                {
                    GameObject barrier0 = Instantiate(ResourcesLoad.Load("Prefab/flog0")) as GameObject;
                    barrier0.transform.SetParent(this.transform);
                    barrier0.transform.localScale = Vector3.one * 2;
                    barrier0.transform.position = pos;
                    AStarNode node = new AStarNode(false, pos, j, i);
                    astarmap.setNode(node, j, i);
                    m_EmpPos.Add(node);
                }
            }
        }
            
        mAStarController = new AStarController(astarmap);
    }
    // Update is called once per frame
    void Update()
    {

    }
   
}
