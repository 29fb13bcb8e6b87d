/*
 * Spins the player's dumbbell around one of its ends and swaps the pivot on each tap, collecting
 * coins and clocks it passes through. Awake finds the UI manager on the Canvas and the Left and
 * Right child ends. A tap that is not over UI starts the spin, reverses its direction and moves
 * the pivot to the other end, and holding the button doubles the speed. Touching a wall flips the
 * direction. Do_LevelManager calls SetSpeed, ResetSpin and DestroyLastCoin to stop the dumbbell,
 * reset it and clear a coin between attempts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Do_Dumbbell : MonoBehaviour
{
    

    Transform left;
    Transform right;
    /// <summary>
    /// The pivot is captured as a world position when it is switched and is not updated to follow
    /// the end afterwards.
    /// </summary>
    Vector3 point;
    /// <summary>
    /// Degrees per frame before scaling, with the sign giving the direction: 2 × 1.5 = 3 degrees
    /// each frame, or 6 while the button is held, so the spin rate follows the frame rate.
    /// </summary>
    float rotation = 2f;
    float speed = 1.5f;
    /// <summary>
    /// Set on each tap and cleared by the first wall contact, so a lasting wall contact flips the
    /// direction at most once per tap.
    /// </summary>
    bool flipOnWall = false;
    bool isSpinning = false;
    /// <summary>
    /// When true, the next tap pivots on the Left end.
    /// </summary>
    bool pivotLeftNext = true;
    Do_UIManager uiManager;
    GameObject lastCoin;
    private void Awake()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<Do_UIManager>();
        left = transform.Find("Left");
        right = transform.Find("Right");
        point = right.position;
    }


    // Update is called once per frame
    private void Update()
    {
        Move();
        if (isSpinning)
        {
            transform.RotateAround(point, Vector3.forward, rotation * speed);
        }

    }

    public void Move()
    {
        if (Input.GetMouseButtonDown(0) && !CheckIsClickUIObj())
        {
             flipOnWall = true;
            isSpinning = true;
            // Each tap reverses the direction as well as switching the pivot.
            rotation *= -1;
            if (pivotLeftNext)
            {
                point = left.position;
                pivotLeftNext = false;
            }
            else
            {
                point = right.position;
                pivotLeftNext = true;
            }
        }
        if (Input.GetMouseButton(0))
        {
            speed = 3f;
        }
        if (Input.GetMouseButtonUp(0))
        {
            speed = 1.5f;
        }

    }
    private bool CheckIsClickUIObj()
    {
        return EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1)
                && (Input.touchCount < 2 || EventSystem.current.IsPointerOverGameObject(Input.GetTouch(1).fingerId));

    }

    /// <summary>
    /// Clearing flipOnWall here stops OnCollisionStay2D from flipping the direction a second time
    /// for the same contact.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)//碰撞
    {
        if (collision.gameObject.tag == "Wall")
        {
            rotation *= -1;
            flipOnWall = false;
        }

    }
    void OnCollisionStay2D(Collision2D collision)//碰撞
    {
        if (collision.gameObject.tag == "Wall")
        {
            if (flipOnWall)
            {
                rotation *= -1f;
                flipOnWall = false;
            }
        }
    }
    void OnCollisionExit2D(Collision2D collision)//碰撞
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "coin")
        {
            AudioManager.Instance.PlayEffect("吃到金币");
            uiManager.AddText(1);
            // Only the most recent coin is remembered, so DestroyLastCoin destroys that one while
            // earlier coins stay hidden.
            lastCoin = collision.gameObject;
            collision.gameObject.SetActive(false);
        }
        if (collision.gameObject.tag == "clock")
        {
            AudioManager.Instance.PlayEffect("吃到时钟");
            Debug.Log("得到闹钟");
            uiManager.AddClockTime(1f);
            collision.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Setting rotation to zero stops the spin while isSpinning stays true; this is used on failure
    /// and on clearing a level.
    /// </summary>
    public void SetSpeed()
    {
        rotation = 0;

    }

    /// <summary>
    /// Restores the default direction, stops spinning until the next tap and sets the pivot to the
    /// Left end.
    /// </summary>
    public void ResetSpin()
    {
        rotation = 2f;
        isSpinning = false;
        pivotLeftNext = true;
        point = left.position;
    }
    public void DestroyLastCoin()
    {
        // Destroy waits for the frame's end: the coin leaves the level now, before ResetLevel
        // records the level's children.
        if (lastCoin != null) lastCoin.transform.SetParent(null);
        Destroy(lastCoin);
    }
}
