/*
 * Lets the player drag a sliding piece along one axis and, once told the puzzle is done, glides it
 * away on its own. A press on this object starts a drag: it stores the offset between the piece
 * and the pointer and frees the Rigidbody2D on the chosen axis only. FixedUpdate then moves the
 * piece every physics step according to the current state. Releasing, or leaving the object,
 * returns to wait, which freezes the body and hides the tips object. Finished switches to a
 * drifting state in which all pointer input is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveObj : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{

    public  GameObject objMove;


    public GameObject objTips;

    /// <summary>
    /// The wait state accepts a new press, moving follows the pointer, and finished drifts; pointer
    /// events only switch between wait and moving, and nothing here leaves finished once Finished
    /// has set it.
    /// </summary>
    enum MoveObjState
    {
        wait,
        moving,
        finished
    }

    public MoveDirection moveDirection;

    MoveObjState moveObjState;

    float finishedMoveSpeed = 4;
    /// <summary>
    /// This stays zero unless Finished receives moveRight, so a star finish leaves the piece
    /// standing still.
    /// </summary>
    Vector2 finishedMoveDt = Vector2.zero;
    Vector2 right = Vector2.right;

    // Start is called before the first frame update
    void Start()
    {
        Wait();
    }
    /// <summary>
    /// Holds the piece position minus the pointer's world position at press time, added back each
    /// step so the grabbed point stays under the finger; a piece at x 2 pressed at x 1.5 gives 0.5,
    /// so a pointer at 3 puts the piece at 3.5.
    /// </summary>
    private Vector3 grabOffset = Vector3.zero;
    // Update is called once per frame
    void FixedUpdate()
    {
        switch (moveObjState)
        {
            case MoveObjState.wait:
                UpdateWait();
                break;
            case MoveObjState.moving:
                UpdateMoving();
                break;
            case MoveObjState.finished:
                UpdateFinished();
                break;
            default:
                break;
        }

    }
    void UpdateWait()
    {

    }
    void UpdateMoving()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 target = objMove.transform.position;
        // Only the axis picked by moveDirection is replaced; the other coordinate keeps its
        // current value, which matches the constraint set in OnPointerDown.
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
               
                target.x = mousePos.x;
                target.x += grabOffset.x;
                break;
            case MoveDirection.UpDown:
                target.y = mousePos.y;
                target.y += grabOffset.y;
                break;
            default:
                break;
        }
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(target);
    }
    void UpdateFinished()
    {
        Vector3 target = objMove.transform.position;
        // With finishedMoveDt (1, 0) and speed 4, the piece moves about 4 units per second to the
        // right; inside FixedUpdate, Time.deltaTime returns the fixed step.
        target += (Vector3)(finishedMoveDt * Time.deltaTime * finishedMoveSpeed);
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(target);
    }
    void Wait()
    {
        grabOffset = Vector3.zero;
        objTips.SetActive(false);
        // FreezeAll holds the piece in place between drags.
        objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        moveObjState = MoveObjState.wait;
    }

    public void Finished(FinishedDirection moveDt)
    {
        switch (moveDt)
        {
            case FinishedDirection.star:
                break;
            case FinishedDirection.moveRight:
                finishedMoveDt = right;
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                break;
            default:
                break;
        }
        grabOffset = Vector3.zero;
        objTips.SetActive(false);
        moveObjState = MoveObjState.finished;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.wait)
        {
            return;
        }
        AudioManager.Instance.PlayEffect("寿司华容道移动");
        // The offset is taken before moving starts, so the piece does not jump to centre itself on
        // the pointer.
        grabOffset = objMove.transform.position - Camera.main.ScreenToWorldPoint(eventData.position);
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                // Freezing Y and rotation leaves only horizontal travel; UpDown freezes X instead.
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                break;
            case MoveDirection.UpDown:
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                break;
            default:
                break;
        }
        objTips.SetActive(true);
        moveObjState = MoveObjState.moving;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving)
        {
            return;
        }
        Wait();
    }

    /// <summary>
    /// Leaving the object ends a drag just as releasing does, so a swipe that runs off the piece
    /// drops it.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving)
        {
            return;
        }
        Wait();
    }
}
