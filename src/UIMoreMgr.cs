/*
 * A button on this object toggles a fan-out menu. Showing moves each item to the local position of
 * the matching _trans entry and scales it up. Hiding pulls the items back to the local origin and
 * shrinks them. If _goMiniGame is set, it slides to anchored X -460 when shown and back to its
 * starting X when hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMoreMgr : MonoBehaviour
{
    [SerializeField]
    private Transform[] _trans;

    [SerializeField]
    private Transform[] _Items;

    [SerializeField]
    private GameObject _goMiniGame;

    private Button _btn;

    private bool _isShow = false;

    private float _miniGamePosX;

    void Start()
    {
        if(_goMiniGame != null)
        {
            _miniGamePosX = _goMiniGame.GetComponent<RectTransform>().anchoredPosition.x;
        }

        _btn = GetComponent<Button>();

        // Items start at scale zero, which matches the closed state of _isShow.
        for(int i = 0; i < _Items.Length; i++)
        {
            _Items[i].localScale = Vector3.zero;
        }

        _btn.onClick.AddListener(() => {
            Singleton<AudioManager>.Instance.PlayEffect("点击音效1");
            _isShow = !_isShow;
            if (_isShow)
            {
                // _trans is indexed per item, so it needs at least as many entries as _Items.
                for (int i = 0; i < _Items.Length; i++)
                {
                    _Items[i].DOLocalMove(_trans[i].localPosition, 0.2f);
                    _Items[i].DOScale(Vector3.one, 0.5f);
                }
            }
            else
            {
                for (int i = 0; i < _Items.Length; i++)
                {
                    _Items[i].DOLocalMove(Vector3.zero, 0.2f);
                    _Items[i].DOScale(Vector3.zero, 0.3f);
                }
            }

            if(_goMiniGame != null)
            {
                if (_isShow)
                {
                    _goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(-460, 0.2f);
                }
                else
                {
                    _goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(_miniGamePosX, 0.2f);
                }
            }
        });
    }
}
