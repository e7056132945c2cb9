/*
 * Handles the player falling out and coasting after a release. Touching a "plane" or "weiqiang"
 * collider hides the battle HUD, shows the failure window (creating it on first use) and stops the
 * camera from following.
 */
using UnityEngine;
using FairyGUI;

public class PlayerCollerTag : MonoBehaviour
{
    bool ismove;
    float speed;
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "plane" || collision.collider.tag == "weiqiang")
        {
            if (GameMainUI.gcom_battleui!=null && GameMainUI.gcom_battleui.isShowing)
            {
                GameMainUI.gcom_battleui.Hide();
            }
            if (GameMainUI.gcom_failedui==null)
            {
                GameMainUI.gcom_failedui = new FailedUI();
            }
            GameMainUI.gcom_failedui.Show();
            CameraManage.GetInstance().isFollowPlayer = false;
        }
        
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ismove = false;
        }
        if (Input.GetMouseButtonUp(0))
        {
            ismove = true;
            // Releasing the button starts a coast at speed 1 that decays by 0.5 per second. The
            // player drifts along InputManager's direction for at most 2 seconds, and pressing
            // again stops it.
            speed = 1;
        }
        if (ismove && InputManager.GetInstance().isBattle)
        {
            Vector3 Direction = InputManager.GetInstance().Direction;
            speed = speed - Time.deltaTime * 0.5f;
            speed = speed < 0 ? 0: speed;
            
            transform.Translate(Direction.normalized * Time.deltaTime * speed);
        }
    }
}
