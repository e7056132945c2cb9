/*
 * Drives one AI enemy. Five seconds after start it keeps picking random waypoints from TestSize
 * and tweens toward them while InputManager reports a battle. Collisions knock it back with
 * impulses and pause its movement briefly; a hit from the player also pushes the player. Falling
 * onto a "plane" or "weiqiang" collider, or entering a trigger, removes it through
 * CheckEnemyNumber, which updates GameMainUI's counters and can end the battle.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using calvivik;

public class MoveEnemy : MonoBehaviour
{
    public float speed;
    public bool isMove;
    private Vector3 Direction;
    /// <summary>
    /// Set to 1 by a collision with the player and to 0 by one with another enemy; CheckEnemyNumber
    /// counts a kill only when it is 1.
    /// </summary>
    private int enemy_or_player;
    private bool isdie;
    private Vector3 tar_vec;
    void Start()
    {
        isdie = false;
        enemy_or_player = 0;
        speed = 1f;
        // Both timers start after 5 seconds. The retarget interval is drawn once here, so each
        // enemy keeps its own period between 2 and 4 seconds.
        InvokeRepeating("OnAddForce", 5f, Random.Range(2f, 4f));
        InvokeRepeating("OnCheckMove", 5f, 2);
    }
    void OnAddForce() {
        if (!isdie)
        {
            isMove = true;
            int num = Random.Range(0,TestSize.GetInstance().list_vec.Count - 1);
            tar_vec = TestSize.GetInstance().list_vec[num];
            Direction = tar_vec - this.transform.position;
            // The target is lowered to the enemy's own height so the tween stays on the ground
            // plane, and Direction is kept horizontal for the later wall knockback.
            tar_vec.y = this.transform.position.y;
            Direction.y = 0;
        }
    }
    void OnCheckMove() {
        if (!isMove && !isdie)
        {
            isMove = true;
        }
    }
    void Update()
    {
        if (isMove && InputManager.GetInstance().isBattle)
        {
            // A new speed-based tween is started every frame while moving; each collision kills
            // this enemy's with DOTween.Kill.
            transform.DOMove(tar_vec, 0.2f).SetSpeedBased(true);
            // Within 0.5 units of the target, it picks a new waypoint at once from indices 0 to 15
            // rather than waiting for the OnAddForce timer.
            if (Vector3.Distance(tar_vec, transform.position) <= 0.5f)
            {
                tar_vec = TestSize.GetInstance().list_vec[Random.Range(0,16)];
                Direction = tar_vec - this.transform.position;
                tar_vec.y = this.transform.position.y;
                Direction.y = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            GameMainUI.GetInstance().OnPlayerEffect(true);
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (InputManager.GetInstance().isBattle)
        {
            
            if (collision.collider.tag == "Player")
            {
               
                enemy_or_player = 1;
                // Kills only this enemy's tweens; other enemies' delayed calls still run.
                DOTween.Kill(transform);
                Vector3 Direction = this.transform.position - collision.contacts[0].point;
                this.Direction = Direction;
                Direction.y = 0;
                // Push strength is a stored base plus the player's growing attack; the zjl skill
                // replaces it with 6. For example, a base of 2 and an attack of 0.1 give 2.1, or 6
                // while the skill is active.
                float num = PlayerPrefs.GetFloat("player_enemy_li") + GameMainUI.GetInstance().player_attack;
                num = GameMainUI.GetInstance().isSkill_zjl ? 6 : num;
                transform.GetComponent<Rigidbody>().AddForce(Direction.normalized * num, ForceMode.Impulse);
                // The player's recoil is a stored value minus player_houzuili, and it is zero
                // during the hzl skill. It is applied opposite to the enemy's push.
                float pp_li = PlayerPrefs.GetFloat("enemy_player_li") - GameMainUI.GetInstance().player_houzuili;
                pp_li = GameMainUI.GetInstance().isSkill_hzl ? 0 : pp_li;
                Debug.Log("<color=red>sss==========</color>" + num + "   " + pp_li);
                GameMainUI.GetInstance().player.GetComponent<Rigidbody>().AddForce(-Direction.normalized * pp_li, ForceMode.Impulse);
                isMove = false;
                // Movement resumes after 0.3 seconds, giving the impulse time to act before Update
                // starts tweening again.
                DOVirtual.DelayedCall(0.3f,()=>{
                    this.isMove = true;
                });
                
                GameObject pengzhuang = GameObject.Instantiate(GameMainUI.GetInstance().playerDatas.pengzhuang_huohua);
                pengzhuang.transform.position = collision.contacts[0].point;
                Destroy(pengzhuang, 1);
                VibrationManger.GetInstance().TriggerVibrate();
               
            }
            else if (collision.collider.tag == "enemy")
            {
 
                enemy_or_player = 0;
                DOTween.Kill(transform);
                Direction = this.transform.position - collision.contacts[0].point;
                Direction.y = 0;
                float num = 1.3f; 
                transform.GetComponent<Rigidbody>().AddForce(Direction.normalized * num, ForceMode.Impulse);
                isMove = false;
                DOVirtual.DelayedCall(0.3f,()=>{
                    this.isMove = true;
                });
                VibrationManger.GetInstance().TriggerVibrate();
                GameObject pengzhuang = GameObject.Instantiate(GameMainUI.GetInstance().playerDatas.pengzhuang_huohua);
                pengzhuang.transform.position = collision.contacts[0].point;
                Destroy(pengzhuang, 1);
            }
            else if (collision.collider.tag == "plane")
            {
                isdie = true;
                CheckEnemyNumber();
                this.gameObject.SetActive(false);
            }
            else if (collision.collider.tag == "weiqiang")
            {
                
                // A wall hit disables the collider, throws the enemy outward along its last
                // Direction plus upward, and hides it 0.1 seconds later.
                isdie = true;
                CheckEnemyNumber();
                transform.GetComponent<SphereCollider>().enabled = false;
                transform.GetComponent<Rigidbody>().AddForce((Direction.normalized * 3+ this.transform.up), ForceMode.Impulse);
                DOVirtual.DelayedCall(0.1f, () => {
                     this.gameObject.SetActive(false);
                });
                
            }
        }
    }
    void CheckEnemyNumber()
    {
        // Every removal lowers the remaining count. A removal after a player hit also adds a kill
        // and grows the player by 0.35 on each axis while x is below 4 (3.8 becomes 4.15 and then
        // stops). It also raises attack and recoil resistance by 0.05 each.
        GameMainUI.GetInstance().enemy_total_number -= 1;
        if (enemy_or_player == 1)
        {
            GameMainUI.GetInstance().fire_enemy_number += 1;
            if (GameMainUI.GetInstance().player.transform.localScale.x < 4f)
            {
                GameMainUI.GetInstance().player.transform.localScale += Vector3.one * 0.35f;
            }
            GameMainUI.GetInstance().player_attack += 0.05f;
           GameMainUI.GetInstance().player_houzuili += 0.05f;
            GameMainUI.GetInstance().OnPlayerEffect(true);
            
        }
        // When the last enemy goes, battle input stops and a victory effect is attached to the
        // player. The success window is created on first use and shown 0.4 seconds later.
        if (GameMainUI.GetInstance().enemy_total_number <= 0)
        {
            GameObject shengli = GameObject.Instantiate(GameMainUI.GetInstance().playerDatas.shengli);
            shengli.transform.SetParent(GameMainUI.GetInstance().player.transform);
            InputManager.GetInstance().isBattle = false;
            if (GameMainUI.gcom_successui == null)
            {
                GameMainUI.gcom_successui = new SuccessUI();
            }
            GTween.DelayedCall(0.4f).OnComplete(() =>
            {
                GameMainUI.gcom_successui.Show();
            });
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (InputManager.GetInstance().isBattle)
        {
            // The collider is disabled first so this enemy cannot trigger again. It is then thrown
            // away from the world origin and upward, hidden after 0.5 seconds, and counted as
            // removed.
            GetComponent<SphereCollider>().enabled = false;
            DOTween.Kill(transform);
            Direction = this.transform.position - Vector3.zero;
            Direction.y = 0;
            float num = 1.5f;
            transform.GetComponent<Rigidbody>().AddForce((Vector3.up * 1.2f + Direction.normalized) * num, ForceMode.Impulse);
            isMove = false;
            DOVirtual.DelayedCall(0.5f, () => {
                this.gameObject.SetActive(false);
            });
            CheckEnemyNumber();
        }
    }

}
