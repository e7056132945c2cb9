/*
 * Debug panel for tuning two collision force values kept in PlayerPrefs under "player_enemy_li"
 * and "enemy_player_li". Awake seeds them once. The plus and minus buttons step the saved values
 * by 0.01 and refresh the text boxes, and reset restores the defaults. Apply parses whatever is
 * typed, saves it and hides the panel. Every change goes straight to PlayerPrefs, so code reading
 * these keys sees it without pressing apply.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestApply : MonoBehaviour {
    /// <summary>
    /// Set by Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static TestApply Instance;
    public Button btn_peizhi;
    [Header("配置UI")]
    public GameObject peizhi_UI;
    public Button btn_close;
    public Button btn_reset;

    /// <summary>
    /// Defaults that Awake and the reset button save; the live values are the PlayerPrefs keys.
    /// </summary>
    private float player_enemy_li = 3.12f;
    [Header("我撞击敌人的力")]
    public InputField txt_diren;
    public Button btn_d_jian;
    public Button btn_d_add;
    private float enemy_player_li = 2.1f;
    [Header("敌人撞击我的力")]
    public InputField txt_player;
    public Button btn_p_jian;
    public Button btn_p_add;
    [Header("应用")]
    public Button btn_apply;

    private void Awake()
    {
        Instance = this;
        // Seeding only when a key is absent keeps tuned values across runs.
        if (!PlayerPrefs.HasKey("player_enemy_li"))
        {
            PlayerPrefs.SetFloat("player_enemy_li", player_enemy_li);
        }

        if (!PlayerPrefs.HasKey("enemy_player_li"))
        {
            PlayerPrefs.SetFloat("enemy_player_li", enemy_player_li);
        }
            
    }
    void Start()
    {
        // The panel starts hidden until btn_peizhi opens it.
        peizhi_UI.SetActive(false);
        ValueTest();
        btn_apply.onClick.AddListener(()=>{
            OnApply();
        });

        btn_d_add.onClick.AddListener(()=>{
            EnemyLi(0.01f);
        });
        btn_d_jian.onClick.AddListener(()=>{
            EnemyLi(-0.01f);
        });

        btn_p_add.onClick.AddListener(()=>{
            PlayerLI(0.01f);
        });
        btn_p_jian.onClick.AddListener(()=>{
            PlayerLI(-0.01f);
        });

        btn_reset.onClick.AddListener(()=>{
            PlayerPrefs.SetFloat("player_enemy_li", player_enemy_li);
            PlayerPrefs.SetFloat("enemy_player_li", enemy_player_li);
            ValueTest();
        });

        btn_peizhi.onClick.AddListener(()=>{
            peizhi_UI.SetActive(true);
        });
    }

    private void ValueTest()
    {
        // Rewrites both text boxes from the saved keys, so each writer calls it after saving.
        txt_diren.text = PlayerPrefs.GetFloat("player_enemy_li").ToString();
        txt_player.text = PlayerPrefs.GetFloat("enemy_player_li").ToString();
    }

    private void EnemyLi(float _f)
    {
        // Reads, adds and saves; for example, 3.12 plus 0.01 saves 3.13, within float precision.
        float b = PlayerPrefs.GetFloat("player_enemy_li") + _f;
        PlayerPrefs.SetFloat("player_enemy_li", b);
        ValueTest();
    }

    private void PlayerLI(float _f)
    {
        float b = PlayerPrefs.GetFloat("enemy_player_li") + _f;
        PlayerPrefs.SetFloat("enemy_player_li", b);
        ValueTest();
    }

    public void OnApply()
    {
        // float.Parse throws on text that is not a number. The first key is saved before the
        // second box is parsed, so a bad second box leaves the first value applied and the panel
        // open.
        PlayerPrefs.SetFloat("player_enemy_li", float.Parse(txt_diren.text));
        PlayerPrefs.SetFloat("enemy_player_li", float.Parse(txt_player.text));
        peizhi_UI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
