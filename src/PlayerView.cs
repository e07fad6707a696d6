/*
 * Drives one player character on a rigidbody: it sets the colour and number label, plays animation
 * clips, and turns the body to face its horizontal velocity. startRun begins the run. After that,
 * each FixedUpdate for a non-0 index calls delMovePath, which steers toward the head node of
 * m_movePath and refills the list from the city view when it is empty. The resulting velocity goes
 * to setVelocity, and setJd turns it into a yaw. doStop and doKill end the run, and doKill also
 * deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Util;

public class PlayerView : MonoBehaviour
{
    public Transform m_viewObj;
    public Transform m_showTxt;
    public int m_playerInd =0;
    public int m_playerColorInd = 3;
    List<ComputerView> m_comLists;
    public Animation m_Animation;
    public List<AStarNode> m_movePath;
    public bool m_isStartRun = false;
    public Transform m_leida;
    public TextMesh m_numtext;
    public SpriteRenderer m_numBg1;
    public SpriteRenderer m_numBg2;
    public int m_jianceNum =0;
    public GameObject m_Crown;
    public GameObject m_Model;
    // Use this for initialization
    
    void Start()
    {
        m_comLists = new List<ComputerView>();
        m_movePath = new List<AStarNode>();
        m_jianceNum = 0;
    }
    public void changeColor(int ind)
    {
        m_playerColorInd = ind;
        // The texture name pads ind to two digits, so 3 loads "Objs/role/Texture/renuv03". The
        // label backgrounds read g_colors[ind-1], so ind is 1-based and must stay within g_colors.
        m_viewObj.GetComponent<SkinnedMeshRenderer>().material.mainTexture = ResourcesLoad.Load<Texture>("Objs/role/Texture/renuv" + string.Format("{0:D2}", ind));
		m_numBg1.color = AppConst.g_colors[ind -1];
        m_numBg2.color =AppConst.g_colors[ind-1];
    }
    public  void showNum(int num)
    {
        m_numtext.text = num + "";
    }
    public void startRun()
    {
        m_isStartRun = true;
        // The tag and layer come from the index, so index 2 gives tag "leida2" on layer 16, which
        // keeps each player's radar object apart.
        m_leida.tag = "leida" + m_playerInd;
        m_leida.gameObject.layer = 14 + m_playerInd;
        doRun();
    }
    public void doKill()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        this.gameObject.SetActive(false);
        m_isStartRun = false;
    }
    public void doStop()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        m_isStartRun = false;
    }
    public  void addCom(ComputerView compter)
    {
        if (!m_comLists.Contains(compter))
        {
           m_comLists.Add(compter);
        }
    }
    public void doReady()
    {
        // Every branch cross-fades the same clip, so neither the player index nor the role index
        // changes the result; doWalk and doRun behave the same way.
        if (m_playerInd == 0)
        {
            if (GameManager.Instance.m_UserInfo.UserRoleInd > 9)
            {
                m_Animation.CrossFade("idle");
            }
            else
            {
                m_Animation.CrossFade("idle");
            }
        }
        else{
			m_Animation.CrossFade("idle");
		}
    }
    public void doWalk()
    {
        if (m_playerInd == 0)
        {
            if (GameManager.Instance.m_UserInfo.UserRoleInd > 9)
            {
                m_Animation.CrossFade("walk");
            }
            else
            {
                m_Animation.CrossFade("walk");
            }
        }
        else{
			m_Animation.CrossFade("walk");
		}
    }
    public void doRun()
    {
        if (m_playerInd == 0)
        {
            if (GameManager.Instance.m_UserInfo.UserRoleInd > 9)
            {
                m_Animation.CrossFade("run");
            }
            else
            {
                m_Animation.CrossFade("run");
            }
        }
        else{
			m_Animation.CrossFade("run");
		}
        
    }
    public void setVelocity(Vector3 sv)
    {
        // The vertical component is dropped, and the facing follows the same vector.
        GetComponent<Rigidbody>().velocity = new Vector3(sv.x,0, sv.z);
        setJd(sv);
    }
    void setJd(Vector3 sv)
    {
        if (sv.x == 0 && sv.z == 0)
        {
            return;
        }
        // Axis-aligned directions are handled first, which also keeps sv.z == 0 out of the
        // division below.
        if (sv.x == 0 && sv.z > 0)
        {
            transform.localRotation=Quaternion.Euler(new Vector3(0, 0, 0));
            // The label is reset to world identity after each turn so it does not rotate with the
            // body.
            m_showTxt.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		    return;
        }
        if (sv.x == 0 && sv.z < 0)
        {
            transform.localRotation=Quaternion.Euler(new Vector3(0, 180f, 0));
            m_showTxt.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		    return;
        }
        if (sv.z == 0 && sv.x > 0)
        {
            transform.localRotation=Quaternion.Euler(new Vector3(0, 90f, 0));
            m_showTxt.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		    return;
        }
        if (sv.z == 0 && sv.x < 0)
        {
            transform.localRotation=Quaternion.Euler(new Vector3(0, -90f, 0));
            m_showTxt.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		    return;
        }
        //角度
		float jiao =Mathf.Atan(sv.x/sv.z)*180/Mathf.PI;
        if (jiao<0)
                {
                    jiao = -jiao;
                }
		if(sv.x<0&&sv.z>=0){
            
            jiao = -jiao;
        }
        else if(sv.x<0&&sv.z<0)
        {
            jiao = -180+jiao;
        }
        else if(sv.x>=0&&sv.z<0)
        {
			jiao = 180-jiao;
        }
		transform.localRotation=Quaternion.Euler(new Vector3(0, jiao, 0));
        m_showTxt.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    void getMovePath()
    {
       m_movePath = MainMenu.m_MainMenu.m_gameView.m_CityView.getPathByPos(transform.position);
    }
    Vector3 delMovePath()
    {
        Vector3 v3 = Vector3.zero;
        AStarNode astar = null;
        if (m_movePath.Count > 0)
        {
            astar = m_movePath[0];
        }
        else
        {
            getMovePath();
            astar = m_movePath[0];
        }
        if (astar!=null)
        {
            // Within 0.5 on each axis of the point one unit +x and one unit -z from the node, the
            // node is removed from the list, but it is still steered toward on this step.
            if (transform.position.x <= astar.pos.x + 1f + 0.5f)
            {
                if (transform.position.x >= astar.pos.x + 1f - 0.5f)
                {
                    if (transform.position.z <= astar.pos.z - 1f + 0.5f)
                    {
                        if (transform.position.z >= astar.pos.z - 1f - 0.5f)
                        {
                            m_movePath.Remove(astar);
                           
                        }
                    }
                }
            }
        }
        
         if (astar != null)
         {
             // A squared horizontal distance of at most 0.5 from the node counts as arrival: the
             // node is removed and zero velocity is returned.
             Vector3 ldv3 = transform.position - astar.pos;
             if (ldv3.x * ldv3.x + ldv3.z * ldv3.z <= 0.5f)
             {
                 m_movePath.Remove(astar);
                return v3;
             }
             // Each axis gets its share of the squared distance times 6, so |x| + |z| equals 6
             // rather than the vector length. For example, an offset of (-3, 4) gives 9/25*6 =
             // 2.16 and 16/25*6 = 3.84.
             float nx = (ldv3.x * ldv3.x / (ldv3.x * ldv3.x + ldv3.z * ldv3.z))*6f;
             float nz = (ldv3.z * ldv3.z / (ldv3.x * ldv3.x + ldv3.z * ldv3.z))*6f;
            int mul1=1,mul2=1;
            if (ldv3.x < 0)
            {
                mul1 = -1;
            }
            if (ldv3.z < 0)
            {
                mul2 = -1;
            }
            // The signs are restored from the offset, giving (-2.16, 0, 3.84). Negating on return
            // points the vector from the player to the node, giving (2.16, 0, -3.84).
            v3 = new Vector3(nx * mul1, 0, nz * mul2);
         }
        return -v3;
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        // Index 0 is not path-steered here, so its motion must come through the public
        // setVelocity.
        if (!m_isStartRun|| m_playerInd==0)
        {
            return;
        }
        Vector3 vTemp = delMovePath();
        setVelocity(vTemp);
    }
    void Update()
    {
      
    }
}
