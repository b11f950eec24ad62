/*
 * Plays sound effects and background music through a single persistent object that uses two
 * AudioSource components. Player data flags gate all playback, with 0 meaning enabled. The Switch
 * methods flip those flags, stop current playback when disabling (music also resumes on enabling),
 * and send the new value to the server. Effects and music are loaded from Resources by name or
 * passed in as clips.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself, so this reference stays
    /// on the surviving object.
    /// </summary>
    public static AudioManager _instance;

    private AudioSource audioSource_music;
    private AudioSource audioSource_audio;

    private void Awake()
    {
        if (_instance != null) // 场景中仅存在一个音乐控制器
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        // Depends on component order: the first AudioSource plays effects and the second plays
        // music. An object with fewer than two sources throws here.
        audioSource_audio = this.GetComponents<AudioSource>()[0];
        audioSource_music = this.GetComponents<AudioSource>()[1];
        // Kept across scene loads, so music keeps playing and the static reference stays valid.
        DontDestroyOnLoad(gameObject);

    }


    public void SwitchAudio()
    {
        //更改数据库
        GameData.player_data.Data.Audio_state = GameData.player_data.Data.Audio_state == 0 ? 1 : 0;

        // 停止播放
        if (GameData.player_data.Data.Audio_state != 0)
            StopAudio();

        // Sends the new flag value (0 or 1) to the server under this key, using the key string as
        // it stands.
        UpdateUserData(GameData.player_data.Data.Audio_state, "auido_state");
    }

    public void SwitchMusic()
    {
        //更改数据库
        GameData.player_data.Data.Music_state = GameData.player_data.Data.Music_state == 0 ? 1 : 0;

        // 设置同步
        if (GameData.player_data.Data.Music_state == 0)
        {
            // 继续播放
            if (audioSource_music.clip)
                audioSource_music.Play();
        }
        else
            // 停止播放
            StopMusic();

        UpdateUserData(GameData.player_data.Data.Music_state, "music_state");
    }

    #region 播放音效

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="name">文件路径</param>
    /// <param name="sound_volume">音量（范围0-1）</param>
    /// <param name="ac">音频</param>
    public void PlayAudioByName(string name,float sound_volume=1,AudioClip ac=null)
    {

        // Effects play only while Audio_state is 0.
        if (GameData.player_data.Data.Audio_state!=0)
            return;

        // A clip passed by the caller is used as is; otherwise the clip is loaded from the Sounds
        // folder of Resources by name.
        if (!ac)
        {
            ac= Resources.Load<AudioClip>("Sounds/" + name);
        }

        PlayAudio(ac, sound_volume);
    }

    public void PlayAudio(AudioClip ac, float sound_volume)
    {
        audioSource_audio.clip = ac;
        // PlayOneShot lets effects overlap. The clip is also assigned so that StopAudio's clip
        // check finds one.
        audioSource_audio.PlayOneShot(ac, sound_volume);
    }

    #endregion

    #region 播放音乐

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="name">文件路径</param>
    /// <param name="sound_volume">音量（范围0-1）</param>
    /// <param name="isloop">是否循环播放</param>
    public void PlayMusicByName(string name, float sound_volume = 1, bool isloop = true)
    {

        if (GameData.player_data.Data.Music_state != 0)
            return;

        AudioClip ac = Resources.Load<AudioClip>("Sounds/" + name);

        PlayMusic(ac, sound_volume, isloop);
    }

    public void PlayMusic(AudioClip ac, float sound_volume, bool isloop)
    {

        // Stops any current track so the new clip starts from its beginning on the same source.
        if (audioSource_music.isPlaying)
            audioSource_music.Stop();

        audioSource_music.clip = ac;
        audioSource_music.volume = sound_volume;
        audioSource_music.Play();

        audioSource_music.loop = isloop;
    }

    #endregion

    // 停止音效
    public void StopAudio()
    {
        if (audioSource_audio.clip && audioSource_audio.isPlaying)
            audioSource_audio.Stop();
    }

    // 停止背景音乐
    public void StopMusic()
    {
        if (audioSource_music.clip && audioSource_music.isPlaying)
            audioSource_music.Stop();
    }

    private void UpdateUserData(float value, string key)
    {
        // Forwards the value and key to NetControl.UpdateUserInfo with a fixed third argument of
        // 1.
        NetControl.Instance.UpdateUserInfo(value, key, 1);
    }

    public void playButtonSound()
    {
        // Goes through PlayAudioByName, so turning effects off also silences button clicks.
        PlayAudioByName("waiweiclick");
    }
}
