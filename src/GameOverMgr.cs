/*
 * Shows the game-over panel when a "SHOW_GAME_OVER" message arrives, filling in the score carried
 * by the message and the best score saved in PlayerPrefs. The retry button reloads the active
 * scene after a half-second delay, and a flag stops further clicks from queuing more reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// GameOverMgr
/// GameOver 的管理
/// </summary>
public class GameOverMgr : MonoBehaviour
{
    /// <summary>
    /// 总内容
    /// </summary>
    [SerializeField]
    private GameObject _goAll;

    /// <summary>
    /// 分数
    /// </summary>
    [SerializeField]
    private Text _txtScore;

    /// <summary>
    /// 最高分数
    /// </summary>
    [SerializeField]
    private Text _txtBestScore;

    /// <summary>
    /// 返回
    /// </summary>
    [SerializeField]
    private Button _btnBack;

    /// <summary>
    /// 重来
    /// </summary>
    [SerializeField]
    private Button _btnRetry;

    /// <summary>
    /// 是否已点击重来
    /// </summary>
    private bool _isRetry;

    /// <summary>
    /// Registering in Awake puts the listener in place before any Start runs.
    /// </summary>
    private void Awake()
    {
        MessageCenter.AddMsgListener("SHOW_GAME_OVER", OnGameOver);
    }

    /// <summary>
    /// Removing the listener keeps the message center from calling into this destroyed object after
    /// the scene reloads.
    /// </summary>
    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("SHOW_GAME_OVER", OnGameOver);
    }

    private void Start()
    {
        #region Button 监听
        
        _btnRetry.onClick.AddListener(() => 
        {
            // Clicks during the 0.5 second wait return here, so only one reload is queued; the
            // reloaded scene brings a fresh instance with the flag cleared.
            if (_isRetry)
            {
                return;
            }
            Debug.Log("按钮音效");

            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () => 
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            });

            _isRetry = true;
        });

        #endregion
    }

    /// <summary>
    /// GameOver 时 
    /// </summary>
    /// <param name="msgEntity">消息实体</param>
    private void OnGameOver(MessageEntity msgEntity)
    {
        _goAll.SetActive(true);

        _txtScore.text = ((int)msgEntity.Value[0]).ToString();

        // GetInt returns 0 when no "BestScore" key has been saved, so a first play shows 0.
        _txtBestScore.text = PlayerPrefs.GetInt("BestScore").ToString();
    }
}
