/*
 * Runs a skin shop panel that lists nine skins with prices and icons and lets the player preview,
 * select and buy them. ClickSelect highlights an item and recolours the main menu's name and title
 * text and the player preview. An owned skin becomes the active role, while a locked one is only
 * previewed and enables the buy button. ClickBuy spends coins from the shared GameManager user
 * info, marks the skin unlocked and selects it again, and RefreshView redraws the coin count and
 * price badges. UserRoleInd is 1-based while item indices are 0-based, hence the plus or minus one
 * throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkinView : ViewBase<SkinView>
{
    /// <summary>
    /// Items are kept in creation order, so a list index is also the index into prices, UnlockSkin
    /// and AppConst.g_colors.
    /// </summary>
    private List<GameObject> m_SkinItem = new List<GameObject>();

    public GameObject m_BuyBtn;
    public Text m_CoinNum;

    //商品价格	
    private int[] m_SkinPrice = new int[]
    {
		200,
		200,
		200,
        200,
        200,
        200,
        200,
        200,
        200,
		100,
		100,
		100,
		100,
        100,
        100,
        100,
        100,
        100
    };

    /// <summary>
    /// Items are parented with worldPositionStays false, so they take this layout's local space.
    /// </summary>
    public Transform m_Layout;

    /// <summary>
    /// Zero-based index of the item last clicked; ClickBuy reads it.
    /// </summary>
    private int m_SelectInd = 0;//选中的商品

    // Start is called before the first frame update
    void Start()
    {
        // A relative 800-unit upward move over 0.25 s; ClcikClose plays the opposite move before
        // destroying the panel.
        transform.DOBlendableLocalMoveBy(new Vector3(0, 800), 0.25f, false);

        InitView();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitView()
    {

        //初始化商店
        for (int i = 0; i < 9; i++)
        {
            GameObject obj = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/skin_item"));

            if (obj != null)
            {
                // The for variable is shared across iterations, so each click listener needs this
                // copy to capture its own index.
                int ind = i;

                obj.transform.SetParent(m_Layout, false);

                //价格
                obj.transform.Find("bg").Find("num").GetComponent<Text>().text = m_SkinPrice[i].ToString();


                //商品皮肤
                obj.transform.Find("skin").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Shop_Role/shop_iron_" + string.Format("{0:D2}", (i + 1)));
                // The sprite above uses i + 1 padded to two digits, so item 0 loads shop_iron_01;
                // SetNativeSize then sizes the image to that sprite.
                obj.transform.Find("skin").GetComponent<Image>().SetNativeSize();

                obj.GetComponent<Button>().onClick.AddListener(delegate () { ClickSelect(ind); });

                m_SkinItem.Add(obj);
            }
        }

        // Role 3 selects item 2; this call already updates the main menu preview before
        // RefreshView runs.
        ClickSelect(GameManager.Instance.m_UserInfo.UserRoleInd - 1);
        RefreshView();
    }

    public void RefreshView()
    {
        m_CoinNum.text = GameManager.Instance.m_UserInfo.Coin.ToString();
        for (int i = 0; i < m_SkinItem.Count; ++i)
        {
            // A flag of 1 means owned and hides the price badge; any other value shows it.
            if(GameManager.Instance.m_UserInfo.UnlockSkin[i] == 1)
            {
                m_SkinItem[i].transform.Find("bg").gameObject.SetActive(false);
                m_SkinItem[i].transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                m_SkinItem[i].transform.Find("bg").gameObject.SetActive(true);
                m_SkinItem[i].transform.Find("lock").gameObject.SetActive(false);
            }
           
        }
    }

    public void ClickSelect(int ind)
    {
        for (int i = 0; i < m_SkinItem.Count; ++i)
        {
            if (i == ind)
            {
                m_SkinItem[i].transform.Find("select").gameObject.SetActive(true);

                // The highlight uses the item's own palette colour.
                m_SkinItem[i].transform.Find("select").GetComponent<Image>().color = AppConst.g_colors[ind];
            }
            else
            {
                m_SkinItem[i].transform.Find("select").gameObject.SetActive(false);
            }
        }

        //判断是否解锁
        if (GameManager.Instance.m_UserInfo.UnlockSkin[ind] == 1)
        {
            //已解锁
            m_BuyBtn.GetComponent<Button>().interactable = false;
            // Only an owned skin is committed as the current role, stored 1-based.
            GameManager.Instance.m_UserInfo.UserRoleInd = ind + 1;
            GameManager.Instance.OnPause();

            MainMenu.m_MainMenu.m_gameView.addPlayerObj(GameManager.Instance.m_UserInfo.UserRoleInd);

            MainMenu.m_MainMenu.m_nameTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserRoleInd - 1];
            MainMenu.m_MainMenu.m_titleTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserRoleInd - 1];

            if (MainMenu.m_MainMenu.m_gameView.m_player)
            {
                MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(GameManager.Instance.m_UserInfo.UserRoleInd);
            }
        }
        else
        {
            // A locked skin only changes the preview; the stored role is untouched, so ClcikClose
            // can restore it.
            m_BuyBtn.GetComponent<Button>().interactable = true;
            //添加角色预览
            MainMenu.m_MainMenu.m_gameView.addPlayerObj(ind + 1);

            MainMenu.m_MainMenu.m_nameTxt.color = AppConst.g_colors[ind];
            MainMenu.m_MainMenu.m_titleTxt.color = AppConst.g_colors[ind];

            if (MainMenu.m_MainMenu.m_gameView.m_player)
            {
                MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(ind + 1);
            }
        }


        // Stored after both branches so ClickBuy targets the last clicked item.
        m_SelectInd = ind;

    }
    //点击购买按钮
    public void ClickBuy()
    {
        // With 250 coins and a 200-coin skin, the purchase leaves 50 coins.
        if (GameManager.Instance.m_UserInfo.Coin >= m_SkinPrice[m_SelectInd])
        {
            //解锁了新商品
            GameManager.Instance.m_UserInfo.Coin -= m_SkinPrice[m_SelectInd];
            GameManager.Instance.m_UserInfo.UnlockSkin[m_SelectInd] = 1;
            GameManager.Instance.OnPause();

            // Now that the flag is set, selecting again takes the owned branch, which commits the
            // role and disables the buy button; RefreshView then hides the price.
            ClickSelect(m_SelectInd);
            RefreshView();

            //广告
            AdControl.Instance.ShowAd("2", delegate ()
            {
            },
            delegate ()
            {
            });
        }
        else
        {
            //提示金币不足
            PopDialogControl.Instance.popTipsView("金币不足");
        }
    }
    //点击关闭按钮
    public void ClcikClose()
    {
        // Rebuilds the preview from the stored role, undoing any preview of a locked skin.
        MainMenu.m_MainMenu.gameObject.SetActive(true);

        MainMenu.m_MainMenu.m_gameView.addPlayerObj(GameManager.Instance.m_UserInfo.UserRoleInd);
        MainMenu.m_MainMenu.m_nameTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserRoleInd - 1];
        MainMenu.m_MainMenu.m_titleTxt.color = AppConst.g_colors[GameManager.Instance.m_UserInfo.UserRoleInd - 1];

        if (MainMenu.m_MainMenu.m_gameView.m_player)
        {
            MainMenu.m_MainMenu.m_gameView.m_player.GetComponent<PlayerView>().changeColor(GameManager.Instance.m_UserInfo.UserRoleInd);
        }

        MainMenu.m_MainMenu.m_gameView.m_player.eulerAngles = Vector3.zero;

        // The camera moves to local (0, 0, -2) and tilts 13.5 degrees on x over the same 0.25 s as
        // the slide-out.
        MainMenu.m_MainMenu.m_gameView.m_cameraflow.gameObject.transform.DOLocalMove(new Vector3(0, 0, -2f), 0.25f, false);
        MainMenu.m_MainMenu.m_gameView.m_cameraflow.gameObject.transform.DOBlendableRotateBy(new Vector3(13.5f, 0, 0), 0.25f, RotateMode.Fast);


        // Destroy waits in the callback until the slide-out ends; the shop flag is cleared and
        // camera follow is retargeted first.
        DOTween.Sequence().Append(transform.DOBlendableLocalMoveBy(new Vector3(0, -800), 0.25f, false))
        .AppendCallback(delegate ()
        {
            MainMenu.m_MainMenu.m_IsShowShop = false;
            MainMenu.m_MainMenu.m_gameView.m_cameraflow.InitFlowObj(MainMenu.m_MainMenu.m_gameView.m_player);
            Destroy(gameObject);
        });
    }

}
