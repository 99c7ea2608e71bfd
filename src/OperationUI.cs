/*
 * Result and pause popup. The caller picks Win, Lose or Pause through SetOpenType. FreshUI, run
 * from Start, then shows either the play or the replay icon, a title in Chinese or English, and
 * the music icon, and plays a win or lose sound. ClickPlay closes the popup and then restarts,
 * resumes or moves to the next stage according to the same type. Home and Choose end the game and
 * show the main or selection screen.
 */
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;

public class OperationUI : BaseUI
{
    public enum EnumOpenType
    {
        Win,
        Lose,
        Pause,
    }
    /// <summary>
    /// Defaults to Win, the first member, until SetOpenType is called.
    /// </summary>
    private EnumOpenType m_OpenType;
    // Use this for initialization
    public void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Must be called before Start runs FreshUI. A later call changes nothing on screen until the
    /// next FreshUI.
    /// </summary>
    public void SetOpenType(EnumOpenType open_type)
    {
        m_OpenType = open_type;
    }

    // Use this for initialization
    void Start()
    {
        FreshUI();
    }

    public override void FreshUI()
    {
        base.FreshUI();
        DrawUiAudioIcon();
        GameObject go_play = GetNode("gb_RawImage_play");
        GameObject go_replay = GetNode("gb_RawImage_replay");
        // Lose shows the replay icon; Win and Pause show the play icon.
        go_play.SetActive(m_OpenType != EnumOpenType.Lose);
        go_replay.SetActive(m_OpenType == EnumOpenType.Lose);
        string str = "";
        if (m_OpenType == EnumOpenType.Lose)
        {
            str = "失败了";

            // The Chinese title stays for every language except EN.
            if (LanguageMgr.GetInstance().Language == eLan.EN)
            {
                str = "You Lose";
            }
        }
        else if (m_OpenType == EnumOpenType.Pause)
        {
            str = "暂停中";
            if (LanguageMgr.GetInstance().Language == eLan.EN)
            {
                str = "Pause";
            }
        }
        else if(m_OpenType == EnumOpenType.Win)
        {
            str = "过关了";
            if (LanguageMgr.GetInstance().Language == eLan.EN)
            {
                str = "You Win";
            }
        }
        else
        {
            GameLog.Error("Operation 需要正确传入类型。");
        }
        Text title_text = GetText("gb_Text_Title");
        if(title_text != null)
        {
            title_text.text = str;
        }
        // Pause plays no sound.
        PlayWinLoseSound();
    }

    private void DrawUiAudioIcon()
    {
        bool isBgmOn = AudioMgr.GetInstance().GetBGMState();
        GameObject go_show = GetNode("gb_RawImage_Audio_On");
        GameObject go_hide = GetNode("gb_RawImage_Audio_Off");
        go_show.SetActive(isBgmOn);
        go_hide.SetActive(!isBgmOn);
    }

    public void ClickPlay()
    {
        GameLog.Log("Play");
        if (m_OpenType == EnumOpenType.Lose)
        {
            UIMgr.GetInstance().Close(this);
            Game.GetInstance().ReStartGame();
        }
        else if(m_OpenType == EnumOpenType.Pause)
        {
            UIMgr.GetInstance().Close(this);
            //继续
            Game.GetInstance().Resume();
        }
        else if (m_OpenType == EnumOpenType.Win)
        {
            UIMgr.GetInstance().Close(this);
            Game.GetInstance().StartNextStage();
        }
    }

    public void ClickHome()
    {
        GameLog.Log("Home");
        Game.GetInstance().OverGame();
        UIMgr.GetInstance().Show(UiNames.eMainUi);
    }

    public void ClickChoose()
    {
        GameLog.Log("Choose");
        Game.GetInstance().OverGame();
        UIMgr.GetInstance().Show(UiNames.eSelectionUI);
    }

    public void ClickAudio()
    {
        GameLog.Log("Audio");
        // The state is flipped first so that DrawUiAudioIcon shows the new state. OnOffBGM then
        // applies it to playback.
        AudioMgr.GetInstance().ChangeBGMOnOff();
        DrawUiAudioIcon();
        AudioMgr.GetInstance().OnOffBGM();
    }

    private void PlayWinLoseSound()
    {
        if (m_OpenType == EnumOpenType.Lose)
        {
            AudioMgr.GetInstance().SoundPlay("ice_audio_click_effect_lose", 1f);
        }
        else if (m_OpenType == EnumOpenType.Win)
        {
            AudioMgr.GetInstance().SoundPlay("ice_audio_click_effect_win", 1f);
        }
    }
}
