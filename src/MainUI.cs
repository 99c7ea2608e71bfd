/*
 * Home screen. A paged scroll view shows one page per non-challenge stage, each with stage art, a
 * lock overlay and a start button that opens the selection screen for the current page's stage.
 * Awake builds the node map and takes the scroll components. Start fills the view through FreshUI,
 * then initialises paging and hooks PageChange, which swaps the background. Page indices skip
 * challenge stages, and GetShowData maps them back to entries in StageDatas. The music and
 * language buttons flip global settings and redraw their icons.
 */
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : BaseUI
{

    /// <summary>
    /// Both components come from the same "gb_ScrollStage" node. InitComponents must run before
    /// anything draws.
    /// </summary>
    private SmartScrollRect m_ScrollRect;
    private ScrollPageHelper m_ScrollPage;

    // Use this for initialization
    public void Awake()
    {
        base.Awake();
        InitComponents();
    }

    public override void FreshUI()
    {
        base.FreshUI();
        // Stage data is fetched again on each refresh, so progress changes appear after the next
        // FreshUI.
        StageDatas = StageMgr.GetInstance().GetAllStageData();
        DrawScrollView();
        DrawLanIcon();
        DrawUiAudioIcon();
    }

    private void InitComponents()
    {
        var go = GetNode("gb_ScrollStage");
        m_ScrollRect = go.GetComponent<SmartScrollRect>();
        m_ScrollPage = go.GetComponent<ScrollPageHelper>();
    }

    // Use this for initialization
    void Start()
    {
        FreshUI();
        InitScrollPageHelper();
    }

    public void StartGame()
    {
        // NowIndex counts only non-challenge pages, which is the numbering GetShowData expects.
        var index = m_ScrollPage.NowIndex;
        var data = GetShowData(index);
        // The selection screen opens only for an open stage.
        bool is_open = IsStageOpen(index);
        if (is_open)
        {
            // data is non-null here, since IsStageOpen returns false whenever GetShowData finds
            // nothing for the index.
            GotoSelectionUI(data.m_StateId);
        }
    }

    private void DrawScrollView()
    {
        int show_cell_num = 0;
        // Only non-challenge stages count toward the page count, and GetShowData skips the others
        // too.
        for (int i = 0; i < StageDatas.Count; i++)
        {
            if (!StageDatas[i].m_IsChallenge)
            {
                show_cell_num++;
            }
        }

        // Five stages of which one is a challenge give four pages.
        m_ScrollRect.ITEM_MAX_COUNT = show_cell_num;
        m_ScrollRect.m_pCallback = DrawCell;
        m_ScrollRect.Go();
    }

    private void DrawCell(GameObject cell, int index)
    {
        var data = GetShowData(index);
        if (data != null)
        {
            var ui_node = cell.GetComponent<UiNodeHelper>();
            ui_node.Init();
            Button btn = ui_node.GetButton("gb_Button_cell_start");
            if (btn != null)
            {
                // Clearing first keeps repeated draws of a cell from stacking StartGame handlers.
                btn.onClick.RemoveAllListeners();
                // StartGame reads the page helper's current index at click time, not this cell's
                // index.
                btn.onClick.AddListener(StartGame);
            }
            bool is_lock = !IsStageOpen(index);
            ui_node.GetNode("gb_Image_Lock").SetActive(is_lock);

            cell.GetComponent<Image>().sprite = ResourceLoader.LoadSprite("Images/UI/SeqasonImage/si_page_image_bg_" + data.m_StateId);
            ui_node.GetImage("gb_Button_cell_start").sprite = ResourceLoader.LoadSprite("Images/UI/SeqasonImage/si_page_btn_" + data.m_StateId);
        }
    }

    /// <summary>
    /// Gives the non-challenge stage shown on page index, or null when there is none, including for
    /// negative values.
    /// </summary>
    private StageData GetShowData(int index)
    {
        // Each challenge entry met before the match shifts the target one place later. For [A,
        // challenge B, C] and index 1: at i=1 B is a challenge, so index becomes 2; then i=2
        // matches and C is returned.
        for (int i = 0; i < StageDatas.Count; i++)
        {
            if (StageDatas[i].m_IsChallenge)
            {
                index++;
            }
            else if (i == index)
            {
                return StageDatas[i];
            }
        }
        return null;
    }

    private void InitScrollPageHelper()
    {
        GameObject go = GetNode("gb_ScrollStage");
        if (go != null)
        {
            ScrollPageHelper helper = go.GetComponent<ScrollPageHelper>();
            if (helper != null)
            {
                helper.Init();
            }
        }

        m_ScrollPage.m_pPageCallback = PageChange;
        InitPageIndex();
    }

    private void InitPageIndex()
    {

    }

    void PageChange(int index)
    {
        GameLog.Log("Current Page = " + index);
        var data = GetShowData(index);
        GetImage("gb_Image_BG").sprite = ResourceLoader.LoadSprite("Images/UI/BackGround/bg_stage_bg_" + data.m_StateId);
    }

    public void GotoSelectionUI(int stage_id)
    {
        SelectionUI ui = (SelectionUI)UIMgr.GetInstance().Show(UiNames.eSelectionUI);
        // SelectionUI.FreshUI rejects a StageId below 1, so the id must be set before that screen
        // redraws.
        ui.StageId = stage_id;
    }

    private void DrawUiAudioIcon()
    {
        bool isBgmOn = AudioMgr.GetInstance().GetBGMState();
        Image gb_Button_Audio = GetImage("gb_Button_Audio");
        string name = string.Empty;
        if (isBgmOn)
        {
            name = "Images/UI/Common/cm_icon_audio_on";
        }
        else
        {
            name = "Images/UI/Common/cm_icon_audio_off";
        }
        gb_Button_Audio.sprite = ResourceLoader.LoadSprite(name);
    }

    void DrawLanIcon()
    {
        eLan lan = LanguageMgr.GetInstance().Language;
        string name = string.Empty;
        if (lan == eLan.CN)
        {
            name = "Images/UI/Common/cm_icon_lan_CN";
        }
        else if (lan == eLan.EN)
        {
            name = "Images/UI/Common/cm_icon_lan_EN";
        }
        Image gb_Button_Lan = GetImage("gb_Button_Lan");
        gb_Button_Lan.sprite = ResourceLoader.LoadSprite(name);
    }

    public void ClickMusic()
    {
        // The icon is drawn after the state flips, so it shows the new state. OnOffBGM then
        // applies that state to playback.
        AudioMgr.GetInstance().ChangeBGMOnOff();
        DrawUiAudioIcon();
        AudioMgr.GetInstance().OnOffBGM();
    }

    public void ClickLan()
    {
        // Toggles between CN and EN. Any other language is left unchanged, but the icon is still
        // redrawn.
        eLan lan = LanguageMgr.GetInstance().Language;
        if (lan == eLan.CN)
        {
            LanguageMgr.GetInstance().ChangeLan(eLan.EN);
        }
        else if (lan == eLan.EN)
        {
            LanguageMgr.GetInstance().ChangeLan(eLan.CN);
        }
        DrawLanIcon();
    }

    public void ClickHowToPlay()
    {
        UIMgr.GetInstance().Show(UiNames.eHowToPlayUI);
    }

    /// <summary>
    /// Challenge stages are always open. Others are open when their place in StageDatas is ≤
    /// GetCurMaxStageIndex(), so a max of 2 opens stages 0 to 2. An index with no data is closed.
    /// </summary>
    private bool IsStageOpen(int index)
    {
        // IndexOf counts challenge entries too. For [A, challenge B, C], page 1 is C at position
        // 2, which is open only when the max index is at least 2.
        var data = GetShowData(index);
        if (data != null)
        {
            if (!data.m_IsChallenge)
            {
                if (StageDatas.IndexOf(data) <= StageMgr.GetInstance().GetCurMaxStageIndex())
                {
                    return true;
                }
                else
                    return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
}
