/*
 * Debug panel for the enemy count and scene size kept in PlayerPrefs under "enemy_number" and
 * "scene_size". Buttons step the count by 1 and the size by 0.1, and each write goes straight to
 * PlayerPrefs and refreshes the text boxes. Apply parses the typed text, saves it and raises
 * isApply. Close hides the panel without saving typed edits.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestApplyScenePlayer : MonoBehaviour
{
    public static TestApplyScenePlayer Instance;
    public Button btn_peizhi;
    [Header("配置UI")]
    public GameObject peizhi_UI;
    public Button btn_close;
    public Button btn_reset;

    /// <summary>
    /// Defaults that the reset button saves. AdsManager.Awake seeds the keys with the same values,
    /// and must run before this Start reads them.
    /// </summary>
    private int enemy_number = 1;
    [Header("敌人个数")]
    public InputField txt_diren;
    public Button btn_d_jian;
    public Button btn_d_add;
    private float scene_size = 2f;
    [Header("场景大小")]
    public InputField txt_player;
    public Button btn_p_jian;
    public Button btn_p_add;
    [Header("应用")]
    public Button btn_apply;

    /// <summary>
    /// False at Start and set only by OnApply; nothing here clears it again.
    /// </summary>
    public bool isApply;


    private void Awake()
    {
        Instance = this;
      
    }
    void Start()
    {
        isApply = false;
        // The panel is hidden both before and after the text boxes are filled, so it stays closed
        // until btn_peizhi opens it.
        peizhi_UI.SetActive(false);
        ValueTest();
        peizhi_UI.SetActive(false);
        btn_apply.onClick.AddListener(() => {
            OnApply();
        });

        btn_d_add.onClick.AddListener(() => {
            EnemyNumber(1);
        });
        btn_d_jian.onClick.AddListener(() => {
            EnemyNumber(-1);
        });

        btn_p_add.onClick.AddListener(() => {
            SceneSize(0.1f);
        });
        btn_p_jian.onClick.AddListener(() => {
            SceneSize(-0.1f);
        });

        // Reset saves defaults and shows them in the text boxes.
        btn_reset.onClick.AddListener(() => {
            PlayerPrefs.SetInt("enemy_number", enemy_number);
            PlayerPrefs.SetFloat("scene_size", scene_size);
            ValueTest();
        });

        btn_peizhi.onClick.AddListener(() => {
            peizhi_UI.SetActive(true);
        });
        btn_close.onClick.AddListener(() =>
        {
            peizhi_UI.SetActive(false);
        });
    }

    private void ValueTest()
    {
        txt_diren.text = PlayerPrefs.GetInt("enemy_number").ToString();
        txt_player.text = PlayerPrefs.GetFloat("scene_size").ToString();
    }

    private void EnemyNumber(int _f)
    {
        // Adds the step to the saved count; for example, 3 plus 1 saves 4.
        int b = PlayerPrefs.GetInt("enemy_number") + _f;
        PlayerPrefs.SetInt("enemy_number", b);
        ValueTest();
    }

    private void SceneSize(float _f)
    {
        float b = PlayerPrefs.GetFloat("scene_size") + _f;
        // Keeps the size at or above 2, the default; for example, 2.05 minus 0.1 gives 1.95, which
        // is saved as 2.
        b = b < 2 ? 2 : b;
        PlayerPrefs.SetFloat("scene_size", b);
        ValueTest();
    }

    public void OnApply()
    {
        // int.Parse and float.Parse throw on text that is not a number. The count is saved before
        // the size is parsed, and isApply is raised only after both are saved.
        PlayerPrefs.SetInt("enemy_number", int.Parse(txt_diren.text));
        PlayerPrefs.SetFloat("scene_size", float.Parse(txt_player.text));
        isApply = true;
        peizhi_UI.SetActive(false);
    }
}
