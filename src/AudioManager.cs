using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效与背景音乐管理，静音设置保存在 PlayerPrefs
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    private AudioSource _bgm;
    private Dictionary<string, AudioSource> _effects = new Dictionary<string, AudioSource>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _bgm = gameObject.AddComponent<AudioSource>();
        _bgm.loop = true;
        _bgm.mute = IsMuteBGM();
    }

    public void PlayBGM(string name)
    {
        _bgm.clip = Resources.Load<AudioClip>("Audio/" + name);
        _bgm.Play();
    }

    public void PlayEffect(string name, bool isLoop = false)
    {
        if (IsMuteEffect() || string.IsNullOrEmpty(name))
        {
            return;
        }
        AudioSource source;
        if (!_effects.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Audio/" + name);
            _effects.Add(name, source);
        }
        source.loop = isLoop;
        source.Play();
    }

    public void StopEffect(string name)
    {
        AudioSource source;
        if (_effects.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public bool IsMuteBGM() { return PlayerPrefs.GetInt("MuteBGM") == 1; }
    public bool IsMuteEffect() { return PlayerPrefs.GetInt("MuteEffect") == 1; }
    public bool IsMuteVoice() { return PlayerPrefs.GetInt("MuteVoice") == 1; }

    public void OnClickBGM()
    {
        PlayerPrefs.SetInt("MuteBGM", IsMuteBGM() ? 0 : 1);
        _bgm.mute = IsMuteBGM();
    }

    public void OnClickEffect()
    {
        PlayerPrefs.SetInt("MuteEffect", IsMuteEffect() ? 0 : 1);
    }

    public void OnClickVoice()
    {
        PlayerPrefs.SetInt("MuteVoice", IsMuteVoice() ? 0 : 1);
    }
}
