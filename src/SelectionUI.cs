/*
 * Small-stage picker for one big stage, which must be set through StageId before the first
 * FreshUI. FreshUI loads that stage's data, sets the title to the next small stage to play, and
 * fills a scroll view with rows of three cells. Each cell shows its number, a lock when it lies
 * beyond PassCount + 1, and a passed mark when it is at most PassCount. Clicking an unlocked cell
 * starts that small stage.
 */
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;

public class SelectionUI : BaseUI
{
    private readonly int m_LineCellCount = 3;
    /// <summary>
    /// -1 means not set. FreshUI logs and draws nothing while StageId is below 1.
    /// </summary>
    private int m_StageId = -1;
    private SmartScrollRect m_ScrollRect;
    private StageData m_StageDetailData;

    public int StageId
    {
        get
        {
            return m_StageId;
        }

        set
        {
            m_StageId = value;
        }
    }


    public void Awake()
    {
        base.Awake();
        m_ScrollRect = GetNode("gb_ScrollView_Stages").GetComponent<SmartScrollRect>();
    }

    public override void FreshUI()
    {
        if (StageId < 1)
        {
            GameLog.Error("大关Id异常:" + StageId);
            return;
        }
        StageDatas = StageMgr.GetInstance().GetAllStageData();
        InitStageDetailDatas();
        DrawScrollView();
        DrawInfo();
    }

    // Use this for initialization
    void Start()
    {
        FreshUI();
    }

    private void DrawInfo()
    {
        Text text = GetText("gb_TitleText");
        if(text != null)
        {
            // PassCount 4 of 10 shows 5. PassCount 10 of 10 shows 10, capped by the total.
            text.text = Mathf.Min(m_StageDetailData.PassCount + 1, m_StageDetailData.m_TotalCount).ToString();
        }

        bool isChallenge = m_StageDetailData.m_IsChallenge;
        if (!isChallenge)
        {
            Image image = GetImage("gb_RawImage_bg");
            Sprite spr = ResourceLoader.LoadSprite("Images/UI/BackGround/bg_ui_bg_" + StageId);
            image.sprite = spr;
        }
    }

    private void DrawScrollView()
    {
        if (m_StageDetailData != null)
        {
            // A total of 10 gives ceil(10/3) = 4 rows, and the last row holds only stage 10.
            int line_count = (int)Mathf.Ceil((float)m_StageDetailData.m_TotalCount / (float)m_LineCellCount);
            m_ScrollRect.ITEM_MAX_COUNT = line_count;
            m_ScrollRect.m_pCallback = DrawCell;
            m_ScrollRect.Go();
        }
    }

    private void DrawCell(GameObject cell, int index)
    {
        UiNodeHelper node_helper = cell.GetComponent<UiNodeHelper>();
        node_helper.Init();
        // Row 1 covers childIndex 3 to 5, which are small stages 4 to 6.
        int start = m_LineCellCount * index;
        int end = m_LineCellCount * (index + 1);
        for (int childIndex = start; childIndex < end; childIndex++)
        {
            int small_stage_id = childIndex + 1;//小关卡
            // Maps each small stage to cell 1, 2 or 3 in its row, so 4→1, 5→2 and 6→3.
            int cellShowIndex = small_stage_id % m_LineCellCount == 0 ? m_LineCellCount : small_stage_id % m_LineCellCount;
            GameObject c = node_helper.GetNode("gb_cell_" + cellShowIndex);
            c.SetActive(small_stage_id <= m_StageDetailData.m_TotalCount);

            if (small_stage_id <= m_StageDetailData.m_TotalCount)//控制超出最大章节不显示
            {
                UiNodeHelper ch_node_helper = c.GetComponent<UiNodeHelper>();
                ch_node_helper.Init();
                Text num = ch_node_helper.GetText("gb_Text_id");
                if (num != null)
                {
                    num.text = small_stage_id.ToString();
                }
                GameObject lock_go = ch_node_helper.GetNode("gb_RawImage_lock");
                GameObject passed_go = ch_node_helper.GetNode("gb_RawImage_passed");
                // With PassCount 4, stages 1 to 4 show passed, stage 5 is open, and stages 6
                // upward show the lock.
                lock_go.SetActive(small_stage_id > m_StageDetailData.PassCount + 1);
                passed_go.SetActive(small_stage_id <= m_StageDetailData.PassCount);
            }

            // Clearing first means redrawing a row does not stack handlers. Hidden cells past the
            // total also get a handler.
            Button btn = c.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            // small_stage_id is declared inside the loop, so each lambda captures its own value
            // rather than the last one.
            btn.onClick.AddListener(() => CellClick(btn.gameObject, small_stage_id));
            c.GetComponent<Image>().sprite = ResourceLoader.LoadSprite("Images/UI/SeqasonImage/si_small_stage_" + StageId);
        }
    }

    private void CellClick(GameObject obj, int small_stage_id)
    {
        GameLog.Log("点击的小关卡是 = " + small_stage_id);
        // Uses the same bound as the lock icon, so clicking a locked cell only logs.
        if (small_stage_id > m_StageDetailData.PassCount + 1)
        {
            GameLog.Log("尚未开启");
            return;
        }
        StartStage(StageId, small_stage_id);
    }

    private void InitStageDetailDatas()
    {
        m_StageDetailData = StageMgr.GetInstance().GetOneStageData(StageId);
    }

    private void StartStage(int big_stage, int stage)
    {
        Game.GetInstance().StartGame(big_stage, stage, true);
    }
}
