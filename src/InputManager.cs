/*
 * Turns mouse drags into player movement while battle mode is on. Holding the button slides the
 * player's transform toward the drag, and releasing pushes its Rigidbody with a force. The drag is
 * measured in screen pixels from the press point and mapped onto the ground plane, with screen y
 * becoming world z. A touch-based variant uses the same mapping.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    static InputManager instance;
    /// <summary>
    /// Screen position where the current press began.
    /// </summary>
    Vector3 startPosition;

    public float speed;
    public Vector3 Direction;
    private float  move_speed;

    /// <summary>
    /// Off at Start; CameraManage turns it on once the camera reaches the battle pose.
    /// </summary>
    public bool isBattle;

    public static InputManager GetInstance()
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
        isBattle = false;
        Direction = Vector3.zero;
        move_speed = 0;
        speed = 6f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isBattle)
        {

            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Input.mousePosition;
                // A tap without a drag pushes nothing on release.
                Direction = Vector3.zero;
            }
            else if (Input.GetMouseButton(0))
            {
                // For example, a press at (100, 200) with the cursor at (160, 120) gives Direction
                // (60, 0, -80). Only the direction matters below, since it is normalized.
                Vector3 dis = Input.mousePosition - startPosition;
                Direction = new Vector3(dis.x, 0, dis.y);
                move_speed = speed;
                // Skips drags shorter than 0.1 pixels, including a held but unmoved button.
                if (Vector3.Distance(Direction, Vector3.zero) > 0.1f)
                {
                    // Moves one unit per second along the drag, in the player's local space,
                    // because Translate defaults to Space.Self.
                    GameMainUI.GetInstance().player.transform.Translate(Direction.normalized * Time.deltaTime * 1f);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // The release force is speed times 1.5, which is 9 with the speed of 6 set in
                // Start, applied in a single frame.
                GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(Direction.normalized * move_speed * 1.5f,ForceMode.Force);
            }
        }
    }

    /// <summary>
    /// 手机触摸移动
    /// </summary>
    private void OnInputPhone()
    {
        // Uses deltaPosition, the touch's movement since the last frame, for both the start point
        // and the current point.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            startPosition = Input.GetTouch(0).deltaPosition;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            Vector3 dis = (Vector3)Input.GetTouch(0).deltaPosition - startPosition;
            Direction = new Vector3(dis.x, 0, dis.y);
            move_speed = speed;
            if (Vector3.Distance(Direction, Vector3.zero) > 0.2f)
            {
                GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(Direction.normalized * move_speed, ForceMode.Acceleration);
            }
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(Direction.normalized * move_speed * 1.5f, ForceMode.Force);
        }
    }
}
