/*
 * Plays background music and one-shot sound effects from one component that is kept across scene
 * loads. The first instance to wake becomes the shared instance, and the first AudioSource found
 * in Awake becomes the music source. The music preference lives in PlayerPrefs, where 0 means on:
 * ChangeBGMOnOff flips it and OnOffBGM applies it. Each effect gets a temporary child object with
 * its own AudioSource, and a coroutine destroys that object once the clip's length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AudioMgr : MonoBehaviour
{
    private static AudioSource s_BGMAudioSource;
    private static AudioMgr m_sInstance;

    public static AudioMgr GetInstance()
    {
        return m_sInstance;
    }
    void Awake()
    {
        if (m_sInstance == null)
        {
            m_sInstance = this;
            DontDestroyOnLoad(gameObject);
        }

        if (s_BGMAudioSource == null)
        {
            s_BGMAudioSource = this.gameObject.GetComponent<AudioSource>();
        }
    }

    public void OnOffBGM()
    {
        
        // Applies the stored preference; call ChangeBGMOnOff first when toggling, since this only
        // reads the state.
        if(!GetBGMState())
        {
            s_BGMAudioSource.Stop();
        }
        else
        {
            s_BGMAudioSource.Play();
        }
    }
    
    //BGM开关切换
    public bool ChangeBGMOnOff()    
    {
        // A missing key reads as 0, so music starts on. The value flips between 0 and 1: going
        // from 0 to 1 returns false (off), and going from 1 to 0 returns true (on).
        int nState = PlayerPrefs.GetInt("IcePuzzleAudioBGM", 0);
        nState = (nState+1)%2;

        PlayerPrefs.SetInt("IcePuzzleAudioBGM", nState);
        return nState == 0;
    }
    //BGM开关状态
    public bool GetBGMState()       
    {
        int nState = PlayerPrefs.GetInt("IcePuzzleAudioBGM", 0);
        return (nState == 0);
    }

    public void SoundPlay(string audioname,float volume = 1f)
    {
        // Resources.Load gives null for an unknown name, so a missing effect plays nothing and
        // raises no error.
        var audioclip = GetAudioClip(audioname);
        if (audioclip != null)
        {
            PlayClip(audioclip,volume);
        }
    }

    private AudioClip GetAudioClip(string audioname)
    {
        return Resources.Load("Audio/Effect/" + audioname) as AudioClip;
    }

    //--自定义播放带销毁的声音组件
    private void PlayClip(AudioClip audioClip,float volume = 1f)
    {
        GameObject _soundObj = new GameObject("SoundClip");
        _soundObj.transform.parent = transform;
        AudioSource _audio = _soundObj.AddComponent<AudioSource>();
        // The coroutine gets the clip and object now and waits for the clip's length, so starting
        // it before Play does not shorten the sound.
        StartCoroutine(PlayClipEndDestroy(audioClip, _soundObj));

        _audio.pitch = 1f;
        _audio.volume = volume;
        _audio.clip = audioClip;
        _audio.Play();
    }

    //------------------------------------------------------------
    // 名	称：PlayClipEndDestroy
    // 功	能：播放完毕销毁片段AudioSource组件
    // 参	数：audioclip	片段
    // 		    soundobj	声音对象（包含AudioSource组件）
    //------------------------------------------------------------
    IEnumerator PlayClipEndDestroy(AudioClip audioclip, GameObject soundobj)
    {
        if (soundobj == null || audioclip == null) {
            yield break;
        }
        // The wait is the clip length times Time.timeScale: a 2 s clip at a time scale of 0.5
        // gives a wait of 1.
        yield return new WaitForSeconds(audioclip.length * Time.timeScale);
        Destroy(soundobj);
    }
}
