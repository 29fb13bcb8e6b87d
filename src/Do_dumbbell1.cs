/*
 * Turns this end of the dumbbell green while it overlaps a "target" trigger and white again when
 * it leaves, with a sound on entry. Do_Target later reads this sprite and resets its colour.
 */
using UnityEngine;

public class Do_dumbbell1 : MonoBehaviour
{
    SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)//碰撞
    {

        if (collision.gameObject.tag == "target")
        {
            AudioManager.Instance.PlayEffect("哑铃一端触发");
        }

    }
    void OnTriggerExit2D(Collider2D collision)//碰撞
    {
        if (collision.gameObject.tag == "target")
        {
            sprite.color = Color.white;
        }
    }
    void OnTriggerStay2D(Collider2D collision)//碰撞
    {
        if (collision.gameObject.tag == "target")
        {
            // The colour is set on every physics step that the overlap lasts, not only on entry.
            sprite.color = Color.green;

        }
    }
}
