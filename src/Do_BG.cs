/*
 * Picks one of five backgrounds at random and gives every child sprite a matching icon at 40%
 * opacity. do_bg must hold at least ten sprites: indices 0–4 are backgrounds and index i + 5 is
 * the icon paired with background i.
 */
using UnityEngine;

public class Do_BG : MonoBehaviour
{
    SpriteRenderer bg;
    public Sprite[] do_bg;
    private void Start()
    {
        bg = GetComponent<SpriteRenderer>();
        SetBg();
    }
    public void SetBg()
    {
        // Integer Random.Range excludes the upper bound, so i runs from 0 to 4; for example, i = 2
        // shows do_bg[2] and sets the icons to do_bg[7].
        int i = Random.Range(0, 5);
        bg.sprite = do_bg[i];
        switch (i)
        {
            case 0:
                SetIcon(5);
                break;
            case 1:
                SetIcon(6);
                break;
            case 2:
                SetIcon(7);
                break;
            case 3:
                SetIcon(8);
                break;
            case 4:
                SetIcon(9);
                break;
        }
    }

    public void SetIcon(int iconIndex)
    {
        // Every child must carry a SpriteRenderer. Only its alpha changes; the RGB values are
        // kept.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            SpriteRenderer icon = this.transform.GetChild(i).GetComponent<SpriteRenderer>();
            icon.color = new Color(icon.color.r,icon.color.g,icon.color.b,0.4f);
            icon.sprite = do_bg[iconIndex];
        }
    }

    public void DelBg()
    {
        
    }
    // Update is called once per frame
    void Update()
    {

    }
}
