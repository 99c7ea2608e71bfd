using IcePuzzle;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryUI : BaseUI {

    private int m_CurDialogIndex = 0;
    private List<ConfigDialogData> m_Dialogs;
    private UITextTypeWritterEffect m_TypeEffect;
    private MyDelegate m_StoryEndCallback;
    private Text m_TextStr;
    private Text m_RoleText;

    void Awake()
    {
        base.Awake();
        InitComponent();
    }

    void Start()
    {
        if (m_Dialogs != null)
        {
            m_CurDialogIndex = 0;
            PlayStepByStep();
        }
    }

    public void Play(List<ConfigDialogData> dialogs,MyDelegate finish_callback)
    {
        Game.GetInstance().Pause();
        m_Dialogs = dialogs;
        m_StoryEndCallback = finish_callback;
    }

    public void MaskClick()
    {
        // Opened without Play, as by F1, there is no line to show and nothing was paused.
        if (m_Dialogs == null)
        {
            UIMgr.GetInstance().Close(this);
            return;
        }
        m_CurDialogIndex++;
        PlayStepByStep();
    }

    private void PlayStepByStep()
    {
        // Same as index < Count, so an empty list goes straight to the ending branch.
        if (m_CurDialogIndex <= m_Dialogs.Count - 1)
        {
            // A language other than CN or EN leaves the previous text in place but still updates
            // the role name.
            if (LanguageMgr.GetInstance().Language == eLan.CN)
            {
                PlayText(m_Dialogs[m_CurDialogIndex].m_DialogText_CN);
            }
            else if (LanguageMgr.GetInstance().Language == eLan.EN)
            {
                PlayText(m_Dialogs[m_CurDialogIndex].m_DialogText_EN);
            }
            SetRoleName(m_Dialogs[m_CurDialogIndex].m_TriRole, LanguageMgr.GetInstance().Language);
            SetTextColor(m_Dialogs[m_CurDialogIndex].m_TriRole);
        }
        else
        {
            GameLog.Log("没剧情了");
            // The order is resume, close, then callback, so the callback runs with the game
            // unpaused and after Close has been called.
            Game.GetInstance().Resume();
            UIMgr.GetInstance().Close(this);

            if (m_StoryEndCallback != null)
            {
                m_StoryEndCallback();
            }
        }
    }

    private void PlayText(string str)
    {
        m_TypeEffect.Play(str);
    }

    private void SetRoleName(eTriRole role,eLan lan)
    {
        if(lan == eLan.CN)
        {
            // A God role gets the third-person label, and any other role gets the second-person
            // one.
            m_RoleText.text = (role == eTriRole.God) ? "他" : "你";
        }
        else
        {
            m_RoleText.text = (role == eTriRole.God) ? "Him" : "You";
        }

    }

    private void SetTextColor(eTriRole role)
    {
        m_TextStr.color = Color.white;
        m_RoleText.color = Color.white;
    }

    private void InitComponent()
    {
        m_TextStr = GetText("gb_Text_Str");
        m_TypeEffect = m_TextStr.GetComponent<UITextTypeWritterEffect>();
        m_RoleText = GetText("gb_Text_Role");
    }

}
