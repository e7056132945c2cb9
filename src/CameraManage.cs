/*
 * Moves the main camera between a standby pose and a battle pose using one-second DOTween tweens
 * of local position, rotation and field of view. In battle it follows the player on the horizontal
 * plane. Finishing the move into battle turns on following and enables battle input in
 * InputManager.
 */
using UnityEngine;
using DG.Tweening;

public class CameraManage : MonoBehaviour
{
    private static CameraManage instance;
    [SerializeField]
    public Vector3 stateVec = new Vector3(0f, 1.73f, -5.09f);

    [SerializeField]
    public Vector3 stateRotate = new Vector3(13.2f, 0, 0f);
    public float stateFieldOfView = 34f;

    [SerializeField]
    public Vector3 endVec = new Vector3(0.07f, 10, -2f);
    [SerializeField]
    public Vector3 endRotate = new Vector3(60.808f, 0f, 0f);
    public float endFieldOfView = 34f;
    public Transform cameraMain;
    public bool isFollowPlayer;
    /// <summary>
    /// Offset added to the player's x and z each frame while following; it is set to endVec when
    /// the battle move finishes.
    /// </summary>
    Vector3 act_pos;

    public static CameraManage GetInstance()
    {
        return instance;
    }
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        isFollowPlayer = false;
        cameraMain = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFollowPlayer)
        {
            // The camera's height comes from the offset alone; for example, a player at (3, 0.5,
            // 4) with offset (0.07, 10, -2) gives (3.07, 10, 2).
            Vector3 new_pos = act_pos + new Vector3(GameMainUI.GetInstance().player.transform.position.x, 0, GameMainUI.GetInstance().player.transform.position.z);
            cameraMain.DOMove(new_pos, 0f);
        }
    }

    /// <summary>
    /// 转为战斗状态
    /// </summary>
    public void OnMoveActionToGame()
    {
        // Following and battle input start only in the completion callback, so input stays off
        // until the camera reaches the battle pose.
        cameraMain.DOLocalMove(endVec, 1f).OnComplete(()=> {
            isFollowPlayer = true;
            Debug.Log("<color=red>//镜头完成后  显示battle</color>");
            act_pos = endVec;
            InputManager.GetInstance().isBattle = true;
        });
        cameraMain.DOLocalRotate(endRotate, 1f); 
        cameraMain.GetComponent<Camera>().DOFieldOfView(endFieldOfView, 1f);

        // The battle UI object is created on the first call and reused on later ones.
        if (GameMainUI.gcom_battleui==null)
        {
            GameMainUI.gcom_battleui = new BattleUI();
        }
        GameMainUI.gcom_battleui.Show();

    }
    /// <summary>
    /// 转为待机状态
    /// </summary>
    public void OnMoveGameToAction()
    {
        // Following stops before the tweens start, so Update no longer repositions the camera
        // during the move back.
        isFollowPlayer = false;
        cameraMain.DOLocalMove(stateVec, 1f);
        cameraMain.DOLocalRotate(stateRotate, 1f);
        cameraMain.GetComponent<Camera>().DOFieldOfView(stateFieldOfView, 1f);
    }
}
