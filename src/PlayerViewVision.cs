/*
 * Shows units that enter this vision trigger and hides them when they leave. While the game view
 * is running, a "Computer" or "Role" collider gets its "shadow" and "Spiderman_01" children
 * enabled. The model plays "walk" for "Computer" units and "run" for "Role" units, and exit
 * disables both children.
 */
using UnityEngine;
using Util;

public class PlayerViewVision : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider collider)
    {
        if (MainMenu.m_MainMenu.m_gameView.m_isRun)
        {
            if (collider.transform.tag.Equals("Computer"))
            {
                collider.transform.Find("shadow").gameObject.SetActive(true);

                // Both branches do the same thing, so the role index does not change what is
                // shown.
                if (GameManager.Instance.m_UserInfo.UserRoleInd > 9)
                {
                    collider.transform.Find("Spiderman_01").gameObject.SetActive(true);
                    collider.transform.Find("Spiderman_01").GetComponent<Animation>().CrossFade("walk");
                }
                else
                {
                    collider.transform.Find("Spiderman_01").gameObject.SetActive(true);
                    collider.transform.Find("Spiderman_01").GetComponent<Animation>().CrossFade("walk");
                }
            }
            if (collider.transform.tag.Equals("Role"))
            {
                collider.transform.Find("shadow").gameObject.SetActive(true);

                // The same role test and children apply here, but the model plays "run" instead of
                // "walk".
                if (GameManager.Instance.m_UserInfo.UserRoleInd > 9)
                {
                    collider.transform.Find("Spiderman_01").gameObject.SetActive(true);
                    collider.transform.Find("Spiderman_01").GetComponent<Animation>().CrossFade("run");
                }
                else
                {
                    collider.transform.Find("Spiderman_01").gameObject.SetActive(true);
                    collider.transform.Find("Spiderman_01").GetComponent<Animation>().CrossFade("run");
                }
            }
        }
    }
    void OnTriggerExit(Collider collider)
    {
        // Unlike entry, exit does not check m_isRun, so units that leave after the run stops are
        // still hidden.
        if (collider.transform.tag.Equals("Computer")|| collider.transform.tag.Equals("Role"))
        {
            collider.transform.Find("shadow").gameObject.SetActive(false);
            if (GameManager.Instance.m_UserInfo.UserRoleInd > 9)
            {
                collider.transform.Find("Spiderman_01").gameObject.SetActive(false);
            }
            else
            {
                collider.transform.Find("Spiderman_01").gameObject.SetActive(false);
            }
        }
    }
}
