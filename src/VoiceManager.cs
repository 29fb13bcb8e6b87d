using System.Collections;
using UnityEngine;

/// <summary>
/// 语音管理：依次播放语音，全部播完后 IsFinishEffect 为 true
/// </summary>
public class VoiceManager : Singleton<VoiceManager>
{
    public bool IsFinishEffect;
    private AudioSource _source;
    private Coroutine _playing;

    public void PlayVoices(params string[] names)
    {
        StopDelayCallVoices();
        IsFinishEffect = false;
        _playing = StartCoroutine(Play(names));
    }

    private IEnumerator Play(string[] names)
    {
        if (_source == null)
        {
            _source = gameObject.AddComponent<AudioSource>();
        }
        foreach (string name in names)
        {
            _source.clip = Resources.Load<AudioClip>("Audio/" + name);
            _source.mute = AudioManager.Instance.IsMuteVoice();
            _source.Play();
            yield return new WaitForSeconds(_source.clip != null ? _source.clip.length : 0f);
        }
        IsFinishEffect = true;
    }

    public void StopDelayCallVoices()
    {
        if (_playing != null)
        {
            StopCoroutine(_playing);
            _playing = null;
            _source.Stop();
        }
    }
}
