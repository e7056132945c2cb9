/*
 * Runs the main menu and the flow into and out of a match, using FairyGUI over Unity objects.
 * Start loads the saved level, builds the MainUI component, wires its buttons, then calls
 * OnRefreshData and OnScene, and OnScene rebuilds the player through OnPlayer. OnEnterGame resets
 * values, rebuilds the player and starts the OnGameReset coroutine, which spawns enemies one at a
 * time, tweens the menu away and hands control to the camera. OnSuccessBackHome and OnFailBackHome
 * destroy the enemies, restore the menu and may offer the skill panel from ShowTeShuUI. The chosen
 * skill lives in add_effect and the isSkill flags until the next return home clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameMainUI :MonoBehaviour{

    /// <summary>
    /// Set in Awake, so other components can reach this object through GetInstance once their own
    /// Start runs.
    /// </summary>
    private static GameMainUI instance;
    public static GameMainUI  GetInstance() {
        return instance;
    }
    public GameObject player;
    #region UI主界面
    /// <summary>
    /// The menu root and the screen objects are static, so every caller shares one copy;
    /// OnSelectTuoLuo and OnSet create theirs on first use.
    /// </summary>
    public static GComponent gcom_main_ui;
    public static BattleUI gcom_battleui;
    public static FailedUI gcom_failedui;
    public static SelectUI gcom_selectui;
    public static SetUI gcom_setui;
    public static SuccessUI gcom_successui;
    GButton btn_set;
    GButton btn_select;
    public GButton btn_game;
    GTextField txt_name;
    GTextField txt_level;
    GTextField txt_gold;
    GTextField txt_dengji;
    public Transition t_main_game;
    /// <summary>
    /// Holds every enemy spawned by OnGameReset; both return-home methods destroy the entries and
    /// clear the list.
    /// </summary>
    public List<GameObject> enemy_list;
    /// <summary>
    /// Written once all enemies have spawned, from enemy_list.Count.
    /// </summary>
    public int enemy_total_number;
    /// <summary>
    /// Set back to zero each time a match is entered.
    /// </summary>
    public int fire_enemy_number;

    #endregion

    public PlayerData playerDatas;
    public GameObject play_scene;
    public GComponent name_panel;
    public GComponent battle_panel;
    UIPanel panelPlayerName;
    public float player_attack;
    public float player_houzuili;
    GameObject effect_shengli;
    GComponent teshu_ui;
    GComponent max_up;
    GComponent scene_lock;
    GComponent Startui;
    GButton _btn_use;
    GButton _btn_ads;
    GButton _btn_not;
    /// <summary>
    /// Name of a prefab under Resources/Effect that OnAddEffect attaches to the player; set by the
    /// skill panel buttons and cleared on return home.
    /// </summary>
    public string add_effect;
    /// <summary>
    /// Skill flags picked in the skill panel; ShowTeShuUI and both return-home methods clear them,
    /// and OnEnterGame reads isSkill_tj to choose the player's scale.
    /// </summary>
    public bool isSkill_zjl;
    public bool isSkill_hzl;
    public bool isSkill_tj;

    /// <summary>
    /// Awake runs before any Start, so the instance and InitData's config are ready before Start
    /// calls OnPlayer, which indexes InitData.cfg_tuoluobase_list.
    /// </summary>
    private void Awake() {
        instance = this;
        InitData.OnInitData();
        
    }
     
    void Start () {

         // The saved level from PlayerPrefs overwrites the loaded asset's player_level, so the
         // rest of the class reads the level from playerDatas.
         playerDatas = Resources.Load<PlayerData>("PlayerData");
         
         //读取存档
         if (PlayerPrefs.HasKey(DataInfos.Player_level )) {
             playerDatas.player_level = PlayerPrefs.GetInt(DataInfos.Player_level); 
         }
        
        
        Debug.Log("name:"+playerDatas.name);

        // The UI is laid out for a 1080x1920 design and scaled to fit the screen's width or
        // height.
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
         //加载包
         UIPackage.AddPackage("UI/TuoLuo");
         // The package must be added first, because the button sound and every later CreateObject
         // call resolve URLs inside it.
         UIConfig.buttonSound = (NAudioClip) UIPackage.GetItemAssetByURL("ui://TuoLuo/Button");
         //加载组件扩展
         UIObjectFactory.SetPackageItemExtension("ui://TuoLuo/TipBoxUI", typeof(TipBoxUI));
         //加载主界面
         gcom_main_ui = UIPackage.CreateObject("TuoLuo","MainUI").asCom;
         // After the root component is added, it is sized to the screen and keeps its size tied to
         // GRoot, so it follows resolution changes.
         GRoot.inst.AddChild(gcom_main_ui);
         gcom_main_ui.MakeFullScreen();
         gcom_main_ui.AddRelation(GRoot.inst,RelationType.Size);
         gcom_main_ui.sortingOrder=0;
         t_main_game = gcom_main_ui.GetTransition("t_game");
         gcom_main_ui.position = Vector3.zero;

         // Every lookup below needs gcom_main_ui to exist already; a missing child name yields
         // null and a later member access throws.
         btn_game = gcom_main_ui.GetChild("btn_game").asButton;
         btn_set = gcom_main_ui.GetChild("btn_set").asButton;
         btn_select = gcom_main_ui.GetChild("btn_select").asButton;

         txt_name = gcom_main_ui.GetChild("txt_name").asTextField;
         txt_level =  gcom_main_ui.GetChild("txt_level").asTextField;
         txt_dengji = gcom_main_ui.GetChild("txt_dengji").asTextField;
         txt_gold  = gcom_main_ui.GetChild("txt_gold").asTextField;

         battle_panel = gcom_main_ui.GetChild("battle").asCom;
         name_panel = gcom_main_ui.GetChild("name_panel").asCom;
         teshu_ui = gcom_main_ui.GetChild("teshu_ui").asCom;
         scene_lock =  gcom_main_ui.GetChild("scene_lock").asCom;
         Startui = gcom_main_ui.GetChild("Startui").asCom;

         _btn_use = teshu_ui.GetChild("btn_use").asButton;
         _btn_ads = teshu_ui.GetChild("btn_ads").asButton;
         _btn_not = teshu_ui.GetChild("btn_not").asButton;
         max_up = gcom_main_ui.GetChild("max_up").asCom;

         //修改名字
         gcom_main_ui.GetChild("btn_name").onClick.Add(()=>
         {
             Debug.Log("修改名字");
             name_panel.visible = true;

         });

         name_panel.GetChild("btn_back").onClick.Add(()=>
         {
             name_panel.visible = false;
         });
        
        Messenger.AddListener(DataEvets.ads_change_name, OnChangeName);
         // The "dataChangeName" counter starts at 0 and becomes 2 after the first saved change.
         // The first rename shows no ad; from the second on, 2 > 1 triggers the reward ad.
         name_panel.GetChild("btn_sure").onClick.Add(() =>
         {
             if (!PlayerPrefs.HasKey("dataChangeName"))
             {
                 PlayerPrefs.SetInt("dataChangeName",0);
             }
             name_panel.visible = false;
             string change_name = name_panel.GetChild("txt_name").asTextField.text;

             
             // Only a name that differs from the stored one is saved, and only then is the player
             // rebuilt, so its head bar shows the new name.
             if (txt_name != null && change_name!= PlayerPrefs.GetString(DataInfos.Player_Name))
             {
                 
                 txt_name.text = change_name;  
                 PlayerPrefs.SetString(DataInfos.Player_Name,txt_name.text);
                 OnPlayer();
                 if (PlayerPrefs.GetInt("dataChangeName") > 1)
                 {
                     AdsManager.Instance.GameShowReward(DataEvets.ads_change_name);
                     AdsManager.Instance.GameSendTestEvent(DataEvets.ads_change_name,"scene");
                 }
                 PlayerPrefs.SetInt("dataChangeName",2);
             }
         });
        
        

         // These handlers are added once here; the skill panel buttons use onClick.Set instead,
         // because ShowTeShuUI runs many times.
         btn_game.onClick.Add(OnEnterGame);
         btn_select.onClick.Add(OnSelectTuoLuo);
         btn_set.onClick.Add(OnSet);


         if (instance==null)
         {
             DontDestroyOnLoad(gameObject); //游戏切换场景过程中对象不销毁
         }

         // OnRefreshData must run before OnScene, because it may change the selected item that
         // OnScene passes through OnPlayer.
         gcom_main_ui.visible = true;
         OnRefreshData();
         
         OnScene();

         // Each listener's event name matches the one ShowTeShuUI passes to GameShowReward for the
         // same skill.
         Messenger.AddListener(DataEvets.skill_hzl_get, OnFinishhzl);  //广告观看完毕
         Messenger.AddListener(DataEvets.skill_zjl_get, OnFinishZJL);  //广告观看完毕  
         Messenger.AddListener(DataEvets.skill_tj_get, OnFinishtj);  //广告观看完毕  

         //启动页面
         if (!PlayerPrefs.HasKey("OpenStartUI"))
         {
             Startui.visible = true;
             Startui.GetChild("btn_fire").onClick.Add(() =>
             {
                 Startui.visible = false;
                 PlayerPrefs.SetInt("OpenStartUI",1);
             });
             
         }
    }
    
    
    void OnChangeName()
    {
        
    }
    
    /// <summary>
    /// Reads the total from MoneyDataChange rather than from PlayerPrefs directly.
    /// </summary>
    public void  ChangeGold()
    {
        txt_gold.text = MoneyDataChange.OnGetTotalGold().ToString();
    }
    
    /// <summary>
    /// 显示升级之后的标语
    /// </summary>
    void  OnShowMax()
    {
        // jishu is the enemy count shown in the banner, for example level 6 gives 2 + 6 / 3 = 4.
        // The banner appears only at levels 3, 6, 9 and so on; at any other level the skill panel
        // is offered instead.
        int jishu = 2 + (playerDatas.player_level / 3);
        if (playerDatas.player_level>=3 && playerDatas.player_level %3==0)
        {
            if (effect_shengli==null)
            {
                // The victory effect is created once and reused; after that it is only turned on
                // again, and OnEnterGame turns it off.
                effect_shengli = GameObject.Instantiate<GameObject>(GameMainUI.GetInstance().playerDatas.shengli);
                effect_shengli.transform.position = new Vector3(0f,0.18f,-1.88f);
            }
            effect_shengli.SetActive(true);
            effect_shengli.GetComponent<ParticleSystem>().loop = true;
            //根据你的实力，我们已经为您开启3人联机，请尽情享受战斗吧
            string dec = "根据你的实力，我们已经为您开启[size=80][color=#FF0000] {0} [/color][/size]人联机，请尽情享受战斗吧";
            max_up.GetChild("n2").text = string.Format(dec, jishu);
            // The banner appears after a one-second delay, and Update hides it on the next left
            // click.
            GTween.DelayedCall(1).OnComplete(() =>
            {
                max_up.visible = true;
            });
        }
        else
        {
            max_up.visible = false;
            ShowTeShuUI();
        }


    }

    /// <summary>
    /// 撞击力
    /// </summary>
    void OnFinishZJL()
    {
        isSkill_zjl = true;
        teshu_ui.visible = false;
        OnAddEffect();
    }
    
    /// <summary>
    /// 后坐力
    /// </summary>
    void OnFinishhzl()
    {
        isSkill_hzl = true;
        teshu_ui.visible = false;
        OnAddEffect();
    }
    /// <summary>
    /// 体积
    /// </summary>
    void OnFinishtj()
    {
        isSkill_tj = true;
        teshu_ui.visible = false;
    }
    
    /// <summary>
    /// 创建好技能UI
    /// </summary>
    void ShowTeShuUI()
    {
        isSkill_zjl = false;
        isSkill_hzl = false;
        isSkill_tj = false;
        add_effect = null;

        // Random.Range with ints excludes the upper bound, so this draws 1 to 100 and values 61 to
        // 100 pass, a 40% chance.
        if (Random.Range(1,101)>60)
        {
            AdsManager.Instance.GameSendTestEvent("show_skill_ui","skilll");
            teshu_ui.visible = true;
            teshu_ui.GetChild("icon").asLoader.url = "ui://TuoLuo/tl" +  PlayerPrefs.GetInt(DataInfos.TuoLuoSelect);
            teshu_ui.GetChild("icon1").asLoader.url = "ui://TuoLuo/tl" +  PlayerPrefs.GetInt(DataInfos.TuoLuoSelect);
            teshu_ui.GetChild("icon1").scale = Vector2.one;
            Controller c1 =  teshu_ui.GetController("c1");

            // Draws 1, 2 or 3, one value for each skill.
            _show_type = Random.Range(1, 4);

            // Stays null for type 3, which has no 3D preview; the type 3 branches below never
            // dispose it.
            GoWrapper img_wrapper = null;
            if (_show_type==1)
            {
                GameObject eff = (GameObject) Instantiate(Resources.Load("Effect/dazhao"));
                eff.transform.localPosition = new Vector3(2.1f, -3.0f, -13.9f); 
                eff.transform.localScale = new Vector3(24f,24f,24f);
                eff.transform.localEulerAngles = new Vector3(0f,180f,0f);
                GGraph graph1 =teshu_ui.GetChild("effect").asGraph;
                img_wrapper = new GoWrapper(eff);
                
                graph1.SetNativeObject(img_wrapper);
                teshu_ui.GetChild("decs").text = "最大撞击力";

                AdsManager.Instance.GameSendTestEvent("skill_zjl_total", "skilll");
                // The controller page is 0 while the skill's PlayerPrefs flag is still 0 and 1
                // once it has been set, and the use button sets that flag.
                c1.selectedIndex = PlayerPrefs.GetInt(DataInfos.Skill_zhuangjili)==0 ? 0 : 1;
                
            }else if (_show_type==2)
            {
                c1.selectedIndex = PlayerPrefs.GetInt(DataInfos.Skill_houzuoli)==0 ? 0 : 1;
                teshu_ui.GetChild("decs").text = "最小后坐力";
                GameObject eff1 = (GameObject) Instantiate(Resources.Load("Effect/hudun"));
                eff1.transform.localPosition = new Vector3(2.1f, -13.2f, -13.9f); 
                eff1.transform.localScale = new Vector3(400f,400f,400f);
                eff1.transform.localEulerAngles = new Vector3(0f,100.0f,-45f);
                GGraph graph =teshu_ui.GetChild("effect").asGraph;
                img_wrapper = new GoWrapper(eff1);
                graph.SetNativeObject(img_wrapper);
                
                AdsManager.Instance.GameSendTestEvent("skill_hzl_total", "skilll");
            }
            else
            {
                c1.selectedIndex = PlayerPrefs.GetInt(DataInfos.Skill_tiji)==0 ? 0 : 1;
                teshu_ui.GetChild("icon1").scale = Vector2.one * 1.7f;
                teshu_ui.GetChild("decs").text = "最大体积";
                
                AdsManager.Instance.GameSendTestEvent("skill_tj_total", "skilll");
            }


            // Set replaces the previous handler instead of adding one, so handlers do not pile up
            // across calls. Each lambda captures this call's img_wrapper, while _show_type is a
            // field read at click time.
            _btn_use.onClick.Set(() =>
            {
                if (_show_type==1)
                {
                    Debug.Log("<color=red>撞击力============</color>" + Time.time);
                    add_effect = "dazhao";
                    PlayerPrefs.SetInt(DataInfos.Skill_zhuangjili,1);
                    teshu_ui.visible = false;
                    isSkill_zjl = true;
                    img_wrapper.Dispose();
                }
                else  if (_show_type==2)
                {
                    add_effect = "hudun";
                    PlayerPrefs.SetInt(DataInfos.Skill_houzuoli,1);
                    teshu_ui.visible = false;
                    isSkill_hzl = true;
                    img_wrapper.Dispose();
                }
                else
                {
                    PlayerPrefs.SetInt(DataInfos.Skill_tiji,1);
                    teshu_ui.visible = false;
                    isSkill_tj = true;
                }
            });
            // The ads button only requests the reward; the skill flag is raised later by the
            // matching Messenger listener. add_effect is set first because that listener calls
            // OnAddEffect.
            _btn_ads.onClick.Set(() =>
            {
                if (_show_type==1)
                {
                    add_effect = "dazhao";
                    AdsManager.Instance.GameSendTestEvent("skil_get_not_total", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skill_get_total", "skilll");
                    
                    AdsManager.Instance.GameShowReward(DataEvets.skill_zjl_get);
                    img_wrapper.Dispose();
                }else if (_show_type==2)
                {
                    add_effect = "hudun";
                    AdsManager.Instance.GameSendTestEvent("skil_get_not_total", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skill_get_total", "skilll");
                    
                    AdsManager.Instance.GameShowReward(DataEvets.skill_hzl_get);
                    img_wrapper.Dispose();
                }
                else
                {
                    AdsManager.Instance.GameSendTestEvent("skill_get_total", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skil_get_not_total", "skilll");
                    AdsManager.Instance.GameShowReward(DataEvets.skill_tj_get);
                }
               
                
            });
            // Declining closes the panel and logs analytics events; no skill flag or effect is
            // set.
            _btn_not.onClick.Set(() =>
            {
                if (_show_type==1)
                {
                    Debug.Log(" 撞击力 _show_type==" + _show_type) ;
                    AdsManager.Instance.GameSendTestEvent("skil_get_not_total", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skill_not_total", "skilll");

                    AdsManager.Instance.GameSendTestEvent("skill_zjl_not", "skilll");
                    teshu_ui.visible = false;
                    img_wrapper.Dispose();
                }else if (_show_type==2)
                {
                    Debug.Log(" 护盾 _show_type==" + _show_type) ;
                    AdsManager.Instance.GameSendTestEvent("skil_get_not_total", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skill_not_total", "skilll");
                    
                    AdsManager.Instance.GameSendTestEvent("skill_hzl_not", "skilll");
                    teshu_ui.visible = false;
                    img_wrapper.Dispose();
                }
                else
                {
                    Debug.Log(" 体积 _show_type==" + _show_type) ;
                    AdsManager.Instance.GameSendTestEvent("skill_not_total", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skill_tj_not", "skilll");
                    AdsManager.Instance.GameSendTestEvent("skil_get_not_total", "skilll");
                    teshu_ui.visible = false;
                }
            });
            
        }
      


    }
    /// <summary>
    /// 显示技能UI的图片类型 1-撞击力 2-后坐力 3-体积 
    /// </summary>
    private int _show_type;
    /// <summary>
    /// G adds 5000 to the stored total gold, left click dismisses the level-up banner and S opens
    /// the skill panel on demand.
    /// </summary>
    void Update () {
        if(Input.GetKeyDown(KeyCode.G)){
            int total_gold =  PlayerPrefs.GetInt(DataInfos.Player_total_gold)+5000;
            PlayerPrefs.SetInt(DataInfos.Player_total_gold,total_gold);
            txt_gold.text =MoneyDataChange.OnGetTotalGold().ToString();
        }

        if (Input.GetMouseButtonDown(0))
        {
            
            if (max_up != null)
            {
                if (max_up.visible) {
                    max_up.visible = false;
                }
            }
            
        }


        if (Input.GetKeyDown(KeyCode.S))
        {
            ShowTeShuUI();
        }
       
    }

  


    
    

    /// <summary>
    /// The level label shows level minus one, then "s", then the fail count, then "b"; level 5 with
    /// 2 fails reads "4s2b".
    /// </summary>
    void OnRefreshData(){
        txt_gold.text = MoneyDataChange.OnGetTotalGold().ToString();
        txt_level.text =  (playerDatas.player_level - 1)+"s"+PlayerPrefs.GetInt(DataInfos.Player_Fail_number)+"b";
        txt_name.text = PlayerPrefs.GetString(DataInfos.Player_Name);
        txt_dengji.text = "Level："+playerDatas.player_level;

        // If the selected item's TuoLuoShopId_ entry holds 2, that entry is reset to 0 and the
        // selection falls back to item 1.
        if (PlayerPrefs.GetInt(DataInfos.TuoLuoShopId_+PlayerPrefs.GetInt(DataInfos.TuoLuoSelect))==2 )
        {
            PlayerPrefs.SetInt(DataInfos.TuoLuoShopId_+PlayerPrefs.GetInt(DataInfos.TuoLuoSelect),0);
            PlayerPrefs.SetInt(DataInfos.TuoLuoSelect,1);
        }

    }
    public void OnSendTips(string msg){
        // The cast works because Start registered TipBoxUI as the extension class for this package
        // item.
        TipBoxUI gcomBox =  (TipBoxUI)UIPackage.CreateObject("TuoLuo","TipBoxUI");
        gcomBox.sortingOrder=1;
        GRoot.inst.AddChild(gcomBox);
        gcomBox.GetChild("title").text = msg;
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void OnEnterGame(){
        // Hides the level-up banner and its effect before the match starts.
        gcom_main_ui.GetChild("max_up").visible = false;
        if (effect_shengli)
        {
            effect_shengli.SetActive(false);
        }
       
        // The stored name is written back before OnPlayer reads it for the head bar.
        OnResetData();//读取数据
         VibrationManger.GetInstance().OnChangeBackMusic(1);
        if (txt_name.text != PlayerPrefs.GetString(DataInfos.Player_Name))
        {
            PlayerPrefs.SetString(DataInfos.Player_Name,txt_name.text);
        }
        

        // OnPlayer sets scale 3, and the lines below override it with 2.5 with the volume skill or
        // 1.5 without.
        OnPlayer();
        fire_enemy_number = 0;
        btn_game.visible = false;
        gcom_main_ui.GetChild("main").visible = false;
        gcom_main_ui.GetChild("battle").visible = true;

       

        StartCoroutine(OnGameReset());
        player.transform.localPosition = Vector3.zero+ new Vector3(0f,1f,0f);
        if (isSkill_tj)
        {
            player.transform.localScale =  Vector3.one * 2.5f;
        }
        else
        {
            player.transform.localScale =  Vector3.one * 1.5f;

        }

        OnPlayerEffect(false);


    }

    /// <summary>
    /// Created lazily and parented to the player, so it is destroyed together with the player;
    /// Unity's null check then reports it as null and the next call recreates it.
    /// </summary>
    public GameObject effects;
    /// <summary>
    /// 播放粒子特效 true-表示玩家的 false-表示对手的
    /// </summary>
    /// <param name="isplayer"></param>
    public void OnPlayerEffect(bool isplayer)
    {
        if (effects==null)
        {
            effects = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Effect/shengji_li"));
            effects.transform.SetParent(player.transform);
            effects.transform.localPosition = Vector3.zero;
            effects.SetActive(false);
        }

        if (isplayer)
        {
            if (!effects.activeSelf)
            {
                effects.SetActive(true);
            }
            
            effects.GetComponent<ParticleSystem>().Play();
            BattleUI.t0.Play();
        }
    }
    /// <summary>
    /// Creates the screen on first use and reuses the static instance after that.
    /// </summary>
    public  void  OnSelectTuoLuo(){
        if(gcom_selectui==null){
            gcom_selectui= new SelectUI();
        }
        gcom_selectui.Show();
    }

    public void OnSet(){
        if(gcom_setui==null){
            gcom_setui= new SetUI();
        }
        gcom_setui.Show();
    }
    /// <summary>
    /// 重置游戏数据
    /// </summary>
    public IEnumerator  OnGameReset()
    {
                // jishu is the enemy count, 2 + level / 3, capped at 20. Level 20 gives 8 and the
                // arena scale 2.7; level 54 or higher gives 20 and scale 4. Below 4, meaning
                // levels 1 to 5, no branch matches and the scale stays as it was.
                List<Vector3> list_vec = TestSize.GetInstance().list_vec;
                int jishu = 2 + (playerDatas.player_level / 3);
                jishu = jishu >= 20 ? 20 : jishu;
        
                if (jishu >= 20)
                {
                    play_scene.transform.localScale = Vector3.one * 4f;
                }
                else if (jishu >= 18)
                {
                    play_scene.transform.localScale = Vector3.one * 3.8f;
                }
                else if (jishu >= 16)
                {
                    play_scene.transform.localScale = Vector3.one * 3.6f;
                }
                else if (jishu >= 14)
                {
                    play_scene.transform.localScale = Vector3.one * 3.4f;
                }
                else if (jishu >= 12)
                {
                    play_scene.transform.localScale = Vector3.one * 3.2f;
                }
                else if (jishu >= 10)
                {
                    play_scene.transform.localScale = Vector3.one * 3f;
                }
                else if (jishu >= 8)
                {
                    play_scene.transform.localScale = Vector3.one * 2.7f;
                }
                else if (jishu >= 6)
                {
                    play_scene.transform.localScale = Vector3.one * 2.4f;
                }
                else if (jishu >= 4)
                {
                    play_scene.transform.localScale = Vector3.one * 2.2f;
                }

                battle_panel.GetChild("txt_pipei").text = "正在匹配" + 0 + "/" + jishu;
                // One enemy spawns every half second, so the match label counts up from 0 to
                // jishu.
                for (int i = 0; i < jishu; i++) {
                    yield return new WaitForSeconds(0.5f);


                    // Picks prefab b1 to b5 at random and a random spawn point from TestSize's
                    // list, raised by one unit; list_vec must not be empty.
                    GameObject enemy = Instantiate<GameObject>(Resources.Load("Tuoluo_prefab/b" + Random.Range(1, 6), typeof(GameObject)) as GameObject);
                    enemy.transform.position = list_vec[Random.Range(0, list_vec.Count)] + new Vector3(0f, 1f, 0f);
                    enemy.tag = "enemy";
                

                    //刚体碰撞体等  并设置xz固定
                    enemy.AddComponent<MoveEnemy>();
                    GameObject headbar = new GameObject("HeadBar");
                    headbar.transform.SetParent(enemy.transform);
              

                    // Locking X and Z rotation keeps the enemy upright while it still turns around
                    // Y; the small sphere collider sits just above its origin.
                    enemy.AddComponent<Rigidbody>();
                    enemy.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ ;

                    enemy.AddComponent<SphereCollider>();
                    enemy.GetComponent<SphereCollider>().center = new Vector3(0f, 0.1f, 0);
                    enemy.GetComponent<SphereCollider>().radius = 0.1f;

                    //创建敌方玩家脚底拖尾
                    GameObject difang_tuowei = GameObject.Instantiate<GameObject>(playerDatas.difang_tuowei);
                    difang_tuowei.transform.SetParent(enemy.transform);
                    difang_tuowei.transform.localPosition = new Vector3(0f, 0.047f, 0f);
                

                    //显示名字
                    UIPanel panelEnemyName = enemy.transform.Find("HeadBar").gameObject.AddComponent<UIPanel>();
                    panelEnemyName.packageName = "TuoLuo";
                    panelEnemyName.componentName = "HeadBar";
                    panelEnemyName.transform.SetParent(enemy.transform);
                    panelEnemyName.container.renderMode = RenderMode.WorldSpace;
                    panelEnemyName.container.scale = Vector2.one * 0.0016f;
                    panelEnemyName.container.rotationX = 100f;
                    panelEnemyName.transform.localPosition = new Vector3(0f, 0.15f, 0f);
                    if (panelEnemyName.ui.GetChild("title")!=null)
                    {
                        // The index runs from 1 to Count - 2, so the first and last entries are
                        // never drawn; the list needs at least three entries.
                        string nameType =InitData.cfg_nameBase_list[Random.Range(1, InitData.cfg_nameBase_list.Count -1)].Name_zh;
                        panelEnemyName.ui.GetChild("title").text = nameType;
                        battle_panel.GetChild("txt_pipei").text = "正在匹配" + (i + 1) + "/" + jishu;
                        battle_panel.GetChild("txt_jiaru").text = "[color=#CCFF00]"+ nameType+"[/color]"+" 加入战斗";
                    }

                
                    enemy.transform.localScale *= 1.5f;
                    enemy_list.Add(enemy);

              

           



                }

                enemy_total_number = enemy_list.Count;
                battle_panel.GetChild("txt_jiaru").text = "开始战斗" ;
                yield return new WaitForSeconds(1f);
                // After the transition, the menu shrinks to zero over 0.4 s. Only then is it
                // hidden and the camera moved, and main and battle are switched back so the menu
                // is ready when the player returns.
                t_main_game.Play(() => {
                    GTween.To(Vector2.one, Vector2.zero, 0.4f).OnUpdate(tweener =>
                    {
                        gcom_main_ui.scale = new Vector2(tweener.value.vec2.x,tweener.value.vec2.y);
                    }).OnComplete(() =>
                    {
                        gcom_main_ui.visible = false;

                        Debug.Log("开始游戏==");
                        CameraManage.GetInstance().OnMoveActionToGame();
                        txt_name.text = PlayerPrefs.GetString(DataInfos.Player_Name);
                        AdsManager.Instance.OnGameStarted(playerDatas.player_level.ToString());
                  
                        // Tilts the player's name panel to 90 degrees for the match; OnPlayer
                        // creates it with 0 for the menu view.
                        panelPlayerName.container.rotationX = 90f;
                        panelPlayerName.transform.position +=new Vector3(0f, 0.15f, 0f);
                        gcom_main_ui.GetChild("main").visible = true;
                        gcom_main_ui.GetChild("battle").visible = false;
                        AdsManager.Instance.UI_ShowBanner();
                    
                    });
                });

        


    }
    /// <summary>
    /// 根据选择的数据装配
    /// </summary>
    private void OnTuoLuoInfo(int level)
    {
        TuoLuoBase tuoLuoBase = InitData.cfg_tuoluobase_list[level];
        PlayerPrefs.SetFloat("player_enemy_li",tuoLuoBase.PlayerForce);
        PlayerPrefs.SetFloat("enemy_player_li",tuoLuoBase.EnemyForce);

    }
    /// <summary>
    /// 跳转之前增加特效
    /// </summary>
    void OnAddEffect()
    {
        Debug.Log("add_effect========" + add_effect);
        // Does nothing without a player or a non-empty effect name. "dazhao" is scaled to 0.053;
        // any other effect is scaled to 0.8.
        if (player && add_effect!=null && add_effect.Length>0)
        {
            GameObject add_ = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Effect/"+add_effect));
            add_.transform.SetParent(player.transform);
            add_.transform.localPosition = Vector3.zero;
            if (add_effect=="dazhao")
            {
                add_.transform.localScale = Vector3.one* 0.053f;
            }
            else
            {
                add_.transform.localScale = Vector3.one* 0.8f;
            }
           
        }
    }


    /// <summary>
    /// 玩家
    /// </summary>
    public void OnPlayer(){
        // Rebuilds the player from the selected prefab on each call, so the skin, head bar, trail
        // and skill effect always match the current selection and add_effect.
        ChangeGold();
        gcom_main_ui.GetChild("tu_icon").asLoader.url = "ui://TuoLuo/tl" + PlayerPrefs.GetInt(DataInfos.TuoLuoSelect);
        OnTuoLuoInfo(PlayerPrefs.GetInt(DataInfos.TuoLuoSelect));
        // Destroying the old player also removes its children: head bar, trail, skill effect and
        // level-up effect.
        if(player){
            Destroy(player);
        }
        player = GameObject.Instantiate<GameObject>(Resources.Load("Tuoluo_prefab/b"+ PlayerPrefs.GetInt(DataInfos.TuoLuoSelect),typeof(GameObject)) as GameObject);
        player.transform.localPosition = Vector3.zero+ new Vector3(0f,1f,-1.4f);
        // The HeadBar child must exist before the Find call below turns it into the name panel.
        GameObject headbar = new GameObject("HeadBar");
        headbar.transform.SetParent(player.transform);
        headbar.transform.localPosition = new Vector3(0f,1f,0f);
        player.AddComponent<Rigidbody>();
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ ;
        player.AddComponent<SphereCollider>();
        player.GetComponent<SphereCollider>().center = new Vector3(0f, 0.1f, 0);
        player.GetComponent<SphereCollider>().radius = 0.1f;
         player.transform.localScale = Vector3.one * 3f;
         player.AddComponent<PlayerCollerTag>();
         player.tag = "Player";
         player.GetComponent<Rigidbody>().freezeRotation = true;
        
        GameObject tuowei = GameObject.Instantiate<GameObject>(playerDatas.wofang_tuowei);
        tuowei.transform.SetParent(player.transform);
        tuowei.transform.localPosition = new Vector3(0f,0.047f,0f);
        tuowei.transform.localScale *= 2f;
       
        
        //显示名字
        panelPlayerName = player.transform.Find("HeadBar").gameObject.AddComponent<UIPanel>();
        panelPlayerName.packageName = "TuoLuo";
        panelPlayerName.componentName = "HeadBar";
        panelPlayerName.transform.SetParent(player.transform);
        panelPlayerName.container.renderMode = RenderMode.WorldSpace;
        panelPlayerName.container.scale = Vector2.one * 0.0016f;
        panelPlayerName.container.rotationX = 0f;
        panelPlayerName.transform.localPosition = new Vector3(0f, 0.15f, 0f);
        // When the head bar's title still holds that default text, it is blanked; otherwise it
        // shows the saved name in the selected item's configured color.
        if (panelPlayerName.ui.GetChild("title").text=="输入名字")
        {
            panelPlayerName.ui.GetChild("title").text = "";
        }
        else
        {
            panelPlayerName.ui.GetChild("title").text = "[color=#"+InitData.cfg_tuoluobase_list[PlayerPrefs.GetInt(DataInfos.TuoLuoSelect)].Color+ "]"+ PlayerPrefs.GetString(DataInfos.Player_Name)+"[/color]";
        }
        
        // Adds the skill effect again, because destroying the old player removed it.
        OnAddEffect();
    }

    /// <summary>
    /// 进入游戏前重置数据
    /// </summary>
    public  void  OnResetData(){
        // Defaults are written only if OnTuoLuoInfo has never stored a value.
        if (!PlayerPrefs.HasKey("player_enemy_li"))
        {
            PlayerPrefs.SetFloat("player_enemy_li",3.12f);
        }
        if (!PlayerPrefs.HasKey("enemy_player_li"))
        {
            PlayerPrefs.SetFloat("enemy_player_li",2.6f);
        }
        player_attack = 0f;
        player_houzuili = 0f;
    }

    /// <summary>
    ///显示场景
    /// </summary>
    public void OnScene(){
        // Replaces the arena with Scene{n} for the saved scene id and then rebuilds the player.
        if(play_scene){
            Destroy(play_scene);
        }
        Debug.Log("=============sceneid=="+PlayerPrefs.GetInt(DataInfos.SceneSelect));
        play_scene = GameObject.Instantiate<GameObject>(Resources.Load("Scene_prefab/Scene"+ PlayerPrefs.GetInt(DataInfos.SceneSelect),typeof(GameObject)) as GameObject);
        OnPlayer();
    }

    public void OnShowSceneLock()
    {
        GTween.DelayedCall(0.5f).OnComplete(() =>
        {
            // Shown only once, because the key is stored before the panel opens; its button
            // selects scene 2 and rebuilds the arena.
            if (!PlayerPrefs.HasKey("openscenelock"))
            {
                PlayerPrefs.SetInt("openscenelock",0);
                scene_lock.visible = true;
                scene_lock.GetChild("btn_use").onClick.Add(() =>
                {
                    scene_lock.visible = false;
                    PlayerPrefs.SetInt(DataInfos.SceneSelect,2);
                    OnScene();
                });
            }
        });
    }
    /// <summary>
    /// 失败返回主界面
    /// </summary>
    public  void OnFailBackHome(){
        // Flags and add_effect are cleared before OnPlayer runs, so the rebuilt player carries no
        // skill effect. The arena scale goes back to 2.
        isSkill_zjl = false;
        isSkill_hzl = false;
        isSkill_tj = false;

        add_effect = null;
        play_scene.transform.localScale = Vector3.one * 2f;
        //怪物销毁
        if(enemy_list!=null){
            for (int i = 0; i < enemy_list.Count; i++)
            {
                Destroy(enemy_list[i]);
            }
            enemy_list.Clear();
        }

        AdsManager.Instance.UI_HideBanner();
        gcom_main_ui.visible= true;
        t_main_game.PlayReverse();
        gcom_main_ui.position = Vector3.zero;
        gcom_main_ui.scale = Vector2.one;
        btn_game.visible = true;
        InputManager.GetInstance().isBattle = false;
        OnRefreshData();
        OnPlayer();
        CameraManage.GetInstance().OnMoveGameToAction();
        VibrationManger.GetInstance().OnChangeBackMusic(0);

        AdsManager.Instance.OnGameFailed(playerDatas.player_level.ToString());
        if(gcom_failedui!=null){
            gcom_failedui.Hide();
        }

        // After a loss the skill panel is offered directly; it still appears only on its 40% roll.
        ShowTeShuUI();

    }

    /// <summary>
    /// 成功返回主界面
    /// </summary>
    public  void OnSuccessBackHome(){
        
        isSkill_zjl = false;
        isSkill_hzl = false;
        isSkill_tj = false;
        add_effect = null;
        play_scene.transform.localScale = Vector3.one * 2f;
        AdsManager.Instance.OnGameFinished(playerDatas.player_level.ToString());
        //怪物销毁
        if(enemy_list!=null){
            for (int i = 0; i < enemy_list.Count; i++)
            {
                Destroy(enemy_list[i]);
            }
            enemy_list.Clear();
        }
        AdsManager.Instance.UI_HideBanner();
        // The incremented level is saved at once, so OnRefreshData and OnShowMax below already use
        // the new value.
        playerDatas.player_level++;
        //保存关卡
        PlayerPrefs.SetInt(DataInfos.Player_level, playerDatas.player_level);
         gcom_main_ui.visible= true;
        t_main_game.PlayReverse();
        gcom_main_ui.position = Vector3.zero;
        gcom_main_ui.scale = Vector2.one;
        btn_game.visible = true;
        InputManager.GetInstance().isBattle = false;
        OnRefreshData();
        CameraManage.GetInstance().OnMoveGameToAction();
        VibrationManger.GetInstance().OnChangeBackMusic(0);
        OnPlayer();
        OnShowMax();
        if(gcom_failedui!=null){
        gcom_failedui.Hide();
        }
    }

    /// <summary>
    /// Grows the component from zero to full size over 1 s, or shrinks it to zero over 0.3 s;
    /// visibility is not changed.
    /// </summary>
    public  void  OnPannelScale(GComponent gComponent, bool isScale)
    {
        if (isScale)
        {
            GTween.To(Vector2.zero, Vector2.one, 1).OnUpdate(tweener =>
            {
                gComponent.scale = new Vector2(tweener.value.vec2.x,tweener.value.vec2.y);
            });
        }
        else
        {
            GTween.To(Vector2.one, Vector2.zero, 0.3f).OnUpdate(tweener =>
            {
                gComponent.scale = new Vector2(tweener.value.vec2.x,tweener.value.vec2.y);
            });
        }

    }
}
