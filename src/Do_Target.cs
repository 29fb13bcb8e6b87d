/*
 * Rocks a target dumbbell by tipping it around alternate ends once a second, and detects when both
 * ends of the player's dumbbell overlap it; a tap then completes it. Awake passes the
 * inspector-set targetcount to the level manager and starts calling Move every second after two
 * seconds. Trigger enter and exit events count the overlapping ends and keep their renderers and
 * sprites. When both ends are inside, a tap plays particles, adds time, reports to the level
 * manager, hides the target and restores the ends' colour and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Do_Target : MonoBehaviour
{
    /// <summary>
    /// Number of player dumbbell ends, tagged "dumbbell" or "dumbbelr", that currently overlap the
    /// target; the value 2 arms completion.
    /// </summary>
    int endsInside;
    Transform left;
    Transform right;
    Vector3 point;
    public float rotation = 2f;
    public float speed = 3f;
    bool pivotLeftNext = true;
    Do_UIManager uiManager;
    public int targetcount;
    public Do_LevelManager levelManager;
    SpriteRenderer spriteL; SpriteRenderer spriteR; Sprite pictureL; Sprite pictureR;
    private void Awake()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<Do_UIManager>();
        left = transform.Find("Left");
        right = transform.Find("Right");
        InvokeRepeating("Move", 2, 1);
        // The level manager keeps only the last value written, and ResetDumbbellAndTarget writes it
        // again from the child named "target".
        levelManager.Settargetcount(targetcount);
    }

    public void Settargetcount()
    {
        levelManager.Settargetcount(targetcount);
    }
    private void Update()
    {
        if (endsInside == 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                AudioManager.Instance.PlayEffect("完成一个哑铃");
                // Requires scene objects named PlayerRespawn and PlayerRespawn1 that carry
                // ParticleSystems.
                GameObject particleL = GameObject.Find("PlayerRespawn");
                GameObject particleR = GameObject.Find("PlayerRespawn1");

                particleL.transform.localPosition = left.position;
                particleR.transform.localPosition = right.position;
                particleL.GetComponent<ParticleSystem>().Play();
                particleR.GetComponent<ParticleSystem>().Play();

                uiManager.AddClockTime(0.2f);

                levelManager.Addtargetcount();
                // Deactivating stops Update, but InvokeRepeating keeps calling Move; the
                // activeInHierarchy check there stops a hidden target from rotating.
                gameObject.SetActive(false);

                spriteL.color = Color.white;
                spriteR.color = Color.white;
                spriteL.sprite = pictureL;
                spriteR.sprite = pictureR;
                // Counting starts again from zero the next time the target is active.
                endsInside = 0;
            }

        }
    }
    public void Move()
    {
        if (pivotLeftNext)//左
        {
            // Each call flips the direction and alternates the pivot: rotation × speed gives -6
            // degrees around Left, then +6 around Right, so the target rocks back and forth.
            rotation *= -1;
            point = left.position;
            pivotLeftNext = false;
        }
        else
        {
            rotation *= -1;
            point = right.position;
            pivotLeftNext = true;
        }


        if (this.gameObject.activeInHierarchy)
        {
            transform.RotateAround(point, Vector3.forward, rotation * speed);
        }

    }

    public void OnTriggerEnter2D(Collider2D collision)//碰撞
    {
        if (collision.gameObject.tag == "Wall")
        {
            // A wall contact reverses the direction of the next tip.
            rotation *= -1;
        }
        if (collision.gameObject.tag == "dumbbell")
        {
            endsInside++;
            spriteL = collision.gameObject.GetComponent<SpriteRenderer>();
            pictureL = spriteL.sprite;
        }
        if (collision.gameObject.tag == "dumbbelr")
        {
            endsInside++;
            spriteR = collision.gameObject.GetComponent<SpriteRenderer>();
            pictureR = spriteR.sprite;
        }




    }

    void OnTriggerExit2D(Collider2D collision)//碰撞
    {
        if (collision.gameObject.tag == "dumbbell")
        {
            endsInside--;
        }
        if (collision.gameObject.tag == "dumbbelr")
        {
            endsInside--;
        }
    }
}
