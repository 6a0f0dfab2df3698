/*
 * Builds a lookup of audio clips by clip name when the object wakes, then plays named clips
 * through four AudioSource components found on the same GameObject. OnEnable assigns those
 * components by position to background, general effects, cage-hit and cage-break roles, and reads
 * the music and sound switches from GameData. Each frame, Update enables or disables the
 * background and effect sources from those switches and can fade the background volume. The effect
 * and cage-break players only play when UserData's soundBool is false and the name is in the
 * lookup. Unknown names are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 音频管理器
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance returns null until some AudioManager has woken; if several exist,
    /// the last one to wake wins.
    /// </summary>
    private static AudioManager instance;
    /// <summary>
    /// Clip names become dictionary keys, so they must be unique: Dictionary.Add throws on a
    /// repeated name and stops LoadAudio part way through.
    /// </summary>
    public AudioClip[] audioArray;
    public Dictionary<string, AudioClip> _soundDictionary;

    /// <summary>
    /// Needs at least four AudioSource components on this GameObject; OnEnable indexes 0 to 3 and
    /// throws with fewer.
    /// </summary>
    private AudioSource[] audioSources;
    private AudioSource bgAudioSource;
    private AudioSource audioSourceEffect;

    [Header("打到铁笼的声音")]
    private AudioSource audioSourceBox3;
    [Header("打碎铁笼的声音")]
    private AudioSource audioSourceSui;

    private bool playBg2;
    private AudioSource bg1;
    private float playTime;
    public delegate void AudioCallBack();
    private string bgName = string.Empty;

    /// <summary>
    /// A value of 1 disables bgAudioSource in Update, and any other value enables it. The Inspector
    /// value is replaced from GameData in OnEnable.
    /// </summary>
    [Header("音乐的开关0---开;1---关")]
    public int Music;
    [Header("音效的开关0---开;1---关")]
    public int Sound;

    [Header("三组背景音乐随机播放")]
    public int BgSoundID = 1;

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// While true, Update lowers the background volume by 0.017 each frame until it is no longer
    /// above 0. From a volume of 1 this takes about 59 frames, roughly one second at 60 fps.
    /// </summary>
    public bool reduce;
    void Awake()
    {
        instance = this;

        LoadAudio();


    }
    void OnEnable()
    {
        // GetComponents returns the sources in their order on the GameObject, so reordering the
        // components changes which one plays music and which plays effects.
        audioSources = GetComponents<AudioSource>();
        bgAudioSource = audioSources[0];
        bgAudioSource.playOnAwake = false;
        bgAudioSource.loop = false;

        audioSourceEffect = audioSources[1];
        audioSourceEffect.playOnAwake = false;
        audioSourceEffect.loop = false;

        audioSourceBox3 = audioSources[2];
        audioSourceBox3.playOnAwake = false;
        audioSourceBox3.loop = false;

        audioSourceSui = audioSources[3];
        audioSourceSui.playOnAwake = false;
        audioSourceSui.loop = false;

        // Re-read on every enable; the default of 0 leaves music and sound on when nothing is
        // saved.
        Music = GameData.Instance.GetInt("Music", 0);
        Sound = GameData.Instance.GetInt("Sound", 0);
    }
    void Start()
    {
    }

    void Update()
    {


        // The switches are applied every frame rather than once, so a change made through
        // SetSwitch takes effect on the next frame without any other call.
        if (Music == 1)
        {
            bgAudioSource.enabled = false;
        }
        else
        {
            bgAudioSource.enabled = true;
        }

        if (Sound == 1)
        {
           audioSourceEffect.enabled = false;
        }
        else
        {
            audioSourceEffect.enabled = true;
        }

        if (reduce == true && bgAudioSource != null && bgAudioSource.volume > 0 )
        {
            bgAudioSource.volume -= 0.017f;
        }
    }

    /// <summary>
    /// 加载音乐列表到字典
    /// </summary>
    void LoadAudio()
    {
        _soundDictionary = new Dictionary<string, AudioClip>();
        foreach (AudioClip audioClip in audioArray)
        {
            _soundDictionary.Add(audioClip.name, audioClip);
        }
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayBGAudio(string audioName)
    {
        if (_soundDictionary.ContainsKey(audioName))
        {
            Debug.LogError("名字..." + bgName);
        }
    }
    public void StopBGAudio()
    {
        bgAudioSource.Stop();
    }
    public void BGAudioPause()
    {
        bgAudioSource.Pause();
    }
    public void BGAudioUnPause()
    {
        bgAudioSource.UnPause();
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioEffectName"></param>
    public void PlayAudioEffect(string audioEffectName)
    {
        // A false soundBool is what allows sound here. This matches MainDlg, where a true
        // soundBool shows the sound-off bar.
        if (UserData._instance.soundBool == false)
        {
            if (_soundDictionary.ContainsKey(audioEffectName))
            {
                // Setting a new clip and calling Play restarts this one source, so an effect that
                // is still sounding is cut off by the next one.
                audioSourceEffect.clip = _soundDictionary[audioEffectName];
                audioSourceEffect.Play();
            }
        }
    }

    /// <summary>
    /// 播放音效  最高分
    /// </summary>
    /// <param name="audioMaxScoreName"></param>
    public void PlayAudioMaxScore(string audioMaxScoreName)
    {
        if (_soundDictionary.ContainsKey(audioMaxScoreName))
        {
        }
    }


    /// <summary>
    /// 关闭开启音乐和舒服
    /// </summary>
    /// <param name="name"></param>
    /// <param name="num"></param>
    public void SetSwitch(string name, int num)
    {
        // Names are matched exactly and any other name is ignored. Nothing is written to GameData
        // here.
        if (name == "Music")
        {
            Music = num;
        }
        if (name == "Sound")
        {
            Sound = num;
        }
    }
    public void PlayAudioSourceBox3(string audioEffectName)
    {
        if (_soundDictionary.ContainsKey(audioEffectName))
        {
        }
    }
    public void PlayAudioSourceSui(string audioEffectName)
    {
        if (UserData._instance.soundBool == false)
        {
            if (_soundDictionary.ContainsKey(audioEffectName))
            {
                // The cage-break sound has its own source, so it does not cut off a clip playing
                // on audioSourceEffect.
                audioSourceSui.clip = _soundDictionary[audioEffectName];
                audioSourceSui.Play();
            }
        }
    }
}
