/*
 * Full-screen selection window with two tabs chosen by controller c3: tops (0) and scenes (1).
 * Controller c1 holds the highlighted entry in either tab. OnSelect turns c1 into a 1-based shopid
 * or sceneid, updates the details and redraws the virtual list. Ownership of a top is stored in
 * PlayerPrefs under TuoLuoShopId_ plus its id: 1 after buying, 2 after an ad trial. Buying or
 * trying a top requires the top before it to be stored as exactly 1. A scene unlocks once the
 * highest bought top reaches the scene's Lock value.
 */
using UnityEngine;
using FairyGUI;

public class SelectUI : Window
{
    GList list_shop, list_scene;
    int list_select = 0;
    Controller c1, c2, c3;
    GButton btn_right, btn_left, btn_use, btn_buy, btn_ads;
    GButton btn_right2, btn_left2, btn_use2;
    int shopid;
    int sceneid;
    GTextField txt_gold;

    protected override void OnInit()
    {
        // Lays out against a 1080x1920 design size, scaling to match either width or height.
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        contentPane = UIPackage.CreateObject("TuoLuo", "SelectUI").asCom;
        GRoot.inst.AddChild(this);
        this.MakeFullScreen();

        AddRelation(GRoot.inst, RelationType.Size);
        sortingOrder = 1;

        contentPane.GetChild("btn_back").onClick.Add(() =>
        {
            GameMainUI.GetInstance().OnPlayer();
            Hide();
        });

        //陀螺开始=====================
        c1 = contentPane.GetController("c1");
        c2 = contentPane.GetController("c2");
        c3 = contentPane.GetController("c3");

        btn_use = contentPane.GetChild("btn_use").asButton;
        btn_buy = contentPane.GetChild("btn_buy").asButton;
        btn_ads = contentPane.GetChild("btn_ads").asButton;
        txt_gold = contentPane.GetChild("txt_gold").asTextField;

        // ==============使用陀螺
        btn_use.onClick.Add(() =>
        {
            PlayerPrefs.SetInt(DataInfos.TuoLuoSelect, shopid);//使用的陀螺
            GameMainUI.GetInstance().OnPlayer();

            Hide();
        });
        // AdsFinish runs when ads_shop_item is broadcast through Messenger. This is the same event
        // name that the ad button below hands to GameShowReward.
        Messenger.AddListener(DataEvets.ads_shop_item, AdsFinish);

        //==============广告试用
        btn_ads.onClick.Add(() =>
        {

            // The previous top must be bought, not just trialled: shopid 3 needs TuoLuoShopId_2 ==
            // 1.
            if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + (shopid - 1)) == 1)
            {
                AdsManager.Instance.GameShowReward(DataEvets.ads_shop_item);
            }
            else
            {
                GameMainUI.GetInstance().OnSendTips("购买前一个陀螺，才能试用");
            }

        });
        //===============购买
        btn_buy.onClick.Add(() =>
        {
            if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + (shopid - 1)) != 1)
            {
                GameMainUI.GetInstance().OnSendTips("请先购买前一个陀螺");
            }
            else
            {
                // The price comes from the config entry at the 1-based shopid; a gold total equal
                // to the price is enough.
                int GoldNumber = InitData.cfg_tuoluobase_list[shopid].Gold;

                if (GoldNumber <= MoneyDataChange.OnGetTotalGold())
                {
                    // Marks the top as bought and then deducts gold; OnSelect afterwards switches
                    // c2 to the owned state and redraws the list.
                    PlayerPrefs.SetInt(DataInfos.TuoLuoShopId_ + shopid, 1);//购买的陀螺
                    MoneyDataChange.OnGoldChange(-GoldNumber);
                    GameMainUI.GetInstance().OnSendTips("购买成功");
                    AdsManager.Instance.GameSendTestEvent(DataEvets.shop_buy_ + shopid, "shop");
                    OnSelect();
                }
                else
                {
                    GameMainUI.GetInstance().OnSendTips("金币不足");
                }
            }

        });

        btn_right = contentPane.GetChild("btn_right").asButton;
        btn_left = contentPane.GetChild("btn_left").asButton;

        list_shop = contentPane.GetChild("list_shop").asList;
        // A virtual list creates only the visible items and fills each one through TuoLuoListItem.
        // Its 10 items match the 0..9 range that the arrow buttons allow for c1.
        list_shop.SetVirtual();

        list_shop.itemRenderer = TuoLuoListItem;
        list_shop.numItems = 10;

        btn_left.onClick.Add(() =>
        {
            // Both arrows keep c1 within 0..9. Changing c1 then fires onChanged, which calls
            // OnSelect.
            if (c1.selectedIndex > 0)
            {
                c1.selectedIndex -= 1;
            }
        });
        btn_right.onClick.Add(() =>
        {
            if (c1.selectedIndex < 9)
            {
                c1.selectedIndex += 1;
            }
        });
        c1.onChanged.Add(() =>
        {
            OnSelect();
        });
        //陀螺结束=====================


        //场景开始=====================
        btn_right2 = contentPane.GetChild("btn_right2").asButton;
        btn_left2 = contentPane.GetChild("btn_left2").asButton;
        btn_use2 = contentPane.GetChild("btn_use2").asButton;

        btn_use2.onClick.Add(() =>
        {
            Debug.Log(" 使用场景===" + sceneid);
            PlayerPrefs.SetInt(DataInfos.SceneSelect, sceneid);//使用
            GameMainUI.GetInstance().OnScene();//发送到场景
            Hide();
        });
        list_scene = contentPane.GetChild("list_scene").asList;
        list_scene.SetVirtual();

        list_scene.itemRenderer = SceneListItem;
        list_scene.numItems = 2;

        // The scene arrows move the same c1 controller, but they are capped at 0..1 for the two
        // scenes.
        btn_left2.onClick.Add(() =>
        {
            if (c1.selectedIndex > 0)
            {
                c1.selectedIndex -= 1;
            }
        });
        btn_right2.onClick.Add(() =>
        {
            if (c1.selectedIndex < 1)
            {
                c1.selectedIndex += 1;
            }
        });
        //场景结束=====================
        //切换场景
        c3.onChanged.Add(() =>
        {
            // Resets c1 on each tab switch so that a top index such as 5 is not carried into the
            // scene tab, which has only two entries.
            c1.selectedIndex = 0;
            OnChangeTuo_Scene();
        });
    }

    void OnChangeTuo_Scene()
    {
        Debug.Log("切换场景====" + c3.selectedIndex);
        if (c3.selectedIndex == 0)
        {
            Debug.Log("陀螺=================");
            // The no_buy child is visible only on the tops tab.
            contentPane.GetChild("no_buy").visible = true;
        }
        else
        {
            Debug.Log("场景=================");
            contentPane.GetChild("no_buy").visible = false;

        }

        OnSelect();
    }
    private void OnSelect()
    {
        // A c1 index of 0 maps to top id 1 in both the config list and PlayerPrefs.
        if (c3.selectedIndex == 0)
        {
            //点击的陀螺名称
            shopid = c1.selectedIndex + 1;
            TuoLuoBase cfg = InitData.cfg_tuoluobase_list[shopid];
            // Both 1 (bought) and 2 (ad trial) count as owned and show c2 page 1. Otherwise the
            // price is written on the buy button and c2 shows page 0.
            if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + shopid) >= 1)
            {
                c2.selectedIndex = 1;
            }
            else
            {
                Debug.Log("shop id = " + shopid);
                btn_buy.title = cfg.Gold.ToString();
                c2.selectedIndex = 0;
            }

            contentPane.GetChild("txt_name").text = "[color=#" + cfg.Color + "]" + cfg.Name + "[/color]";
            contentPane.GetController("c_star").selectedIndex = cfg.Start;
            // Star1 and Star2 are on a 0–5 scale mapped to percent: a value of 3 gives 60.
            contentPane.GetChild("bar_zjl").asProgress.value = 100f * cfg.Star1 / 5;
            contentPane.GetChild("bar_hzl").asProgress.value = 100f * cfg.Star2 / 5;

            txt_gold.text = MoneyDataChange.OnGetTotalGold().ToString();

            list_shop.RefreshVirtualList();
        }
        else if (c3.selectedIndex == 1)
        {
            sceneid = c1.selectedIndex + 1;
            SceneBase info = InitData.cfg_scenebase_list[sceneid];
            int tuoluo_lock = Max_tuoluoLock();

            Debug.Log("解锁到最大陀螺==" + tuoluo_lock);
            // For example, a scene with Lock 7 needs top 7 or higher bought. Unlocking also stores
            // SceneShopid_ as 1, so SceneListItem draws that scene white.
            if (tuoluo_lock >= info.Lock)
            {
                btn_use2.visible = true;
                contentPane.GetChild("n51").text = "";
                PlayerPrefs.SetInt(DataInfos.SceneShopid_ + sceneid, 1);
            }
            else
            {
                btn_use2.visible = false;
                contentPane.GetChild("n51").text = "获取白金陀螺解锁";
            }
            list_scene.RefreshVirtualList();
        }
    }



    private int Max_tuoluoLock()
    {
        int max_id = 0;
        // Scans ids 1..19 and keeps the highest one stored as exactly 1. Ad trials (2) are
        // ignored, and 0 is returned when nothing has been bought.
        for (int i = 1; i < 20; i++)
        {
            if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + i) == 1)
            {
                max_id = i;
            }
        }
        return max_id;
    }
    private void AdsFinish()
    {
        // The value 2 marks an ad trial. OnSelect and TuoLuoListItem treat it as owned, but
        // Max_tuoluoLock and the previous-top checks do not.
        PlayerPrefs.SetInt(DataInfos.TuoLuoShopId_ + shopid, 2);//观看广告
        AdsManager.Instance.GameSendTestEvent(DataEvets.shop_id_ + shopid, "shop");
        OnSelect();
    }
    private void TuoLuoListItem(int index, GObject obj)
    {
        GComponent item = (GComponent)obj;
        // List indexes are 0-based and asset names 1-based, so index 0 loads tl1. Tops not owned
        // are tinted black.
        item.GetChild("icon").asLoader.url = "ui://TuoLuo/tl" + (index + 1);
        if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + (index + 1)) < 1)
        {
            item.GetChild("icon").asLoader.color = Color.black;
        }
        else
        {
            item.GetChild("icon").asLoader.color = Color.white;
        }
    }
    private void SceneListItem(int index, GObject obj)
    {
        GComponent item = (GComponent)obj;
        // Same mapping for scenes: index 1 loads zhanpan2 and reads SceneShopid_2.
        item.GetChild("icon").asLoader.url = "ui://TuoLuo/zhanpan" + (index + 1);

        if (PlayerPrefs.GetInt(DataInfos.SceneShopid_ + (index + 1)) < 1)
        {
            item.GetChild("icon").asLoader.color = Color.black;
        }
        else
        {
            item.GetChild("icon").asLoader.color = Color.white;
        }

    }


    protected override void OnShown()
    {
        Debug.Log("c1=========" + c1.selectedIndex + "   c3==" + c3.selectedIndex);
        // Runs OnSelect each time the window is shown, so gold and ownership changed elsewhere are
        // reflected.
        OnSelect();
    }
    protected override void OnUpdate()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            list_shop.RefreshVirtualList();
        }
    }
    protected override void OnHide()
    {
        Debug.Log("====PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + 7)===="+ PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + 7));
        // Only a value of exactly 1 for top 7 (bought, not trialled) triggers OnShowSceneLock when
        // the window hides.
        if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_ + 7)==1)
        {
            GameMainUI.GetInstance().OnShowSceneLock();
        }
    }
}
