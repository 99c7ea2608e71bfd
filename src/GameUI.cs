/*
 * In-game screen. FreshUI writes the "big-small" stage title, loads background sprites for the
 * current big stage, places every cube of the path grid on a 100-unit grid centred on the map,
 * then parents and initialises the player. The return button ends the game before going back, and
 * restart is handed to Game.
 */
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : BaseUI
{
    private Game m_Game;

    public void Awake()
    {
        // This Awake hides BaseUI.Awake rather than overriding it, so this call is what builds the
        // node map used by GetText and GetImage.
        base.Awake();
        m_Game = Game.GetInstance();
    }

    public override void FreshUI()
    {
        base.FreshUI();
        SetTitle();
        SetBackGround();
        SetCubes();
        SetPlayer();
    }

    private void SetTitle()
    {
        Text tTitle = GetText("gb_Text_Title");
        // BigStage 2 with SmallStage 5 shows "2-5".
        tTitle.text = m_Game.BigStage + "-" + m_Game.SmallStage;
    }

    private void SetBackGround()
    {
        Image bgImage = GetImage("gb_Image_Bg");
        Image secBg = GetImage("gb_Image_Sec_Bg");
        Image stageBg = GetImage("gb_Image_Stage");
        bgImage.sprite = ResourceLoader.LoadSprite("Images/UI/BackGround/bg_stage_bg_" + m_Game.BigStage);
        secBg.sprite = ResourceLoader.LoadSprite("Images/UI/BackGround/bg_ui_game_sec_bg_" + m_Game.BigStage);
        stageBg.sprite = ResourceLoader.LoadSprite("Images/UI/BackGround/bg_ui_game_little_bg_" + m_Game.BigStage);

        if (m_Game.BigStage == 1 && m_Game.SmallStage == 1)
        {
            stageBg.transform.localScale = new Vector3(0.33f, 0.33f, 1f);
        }
        else
        {
            stageBg.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
        }
    }

    private void SetCubes()
    {
        GameObject go_stage = GetNode("gb_Node_Stage");
        BaseCube[,] arr = m_Game.m_PathLogic.m_Cubes;
        // GetUpperBound plus one gives the length of each dimension. Dimension 0 is x (columns)
        // and dimension 1 is y (rows).
        int max_x = arr.GetUpperBound(0) + 1;
        int max_y = arr.GetUpperBound(1) + 1;
        Map map = Map.GetInstance();
        int w = map.Width();
        int h = map.Height();
        // These offsets centre the grid on the map size. Width 5 gives (4*100)/2 = 200, so the
        // columns sit at x = -200, -100, 0, 100 and 200.
        float half_width = (w - 1) * 100 / 2.0f;
        float half_height = (h - 1) * 100 / 2.0f;

        var start_pos = new Vector3(-half_width, -half_height, 0);
        // Rows are attached from the top row down, so lower rows become later siblings under the
        // stage node and draw over higher ones.
        for (int i = max_y - 1; i >= 0; i--)
        {
            for (int j = 0; j < max_x; j++)
            {
                BaseCube obj = arr[j, i];
                if (obj != null)
                {
                    obj.transform.SetParent(go_stage.transform, false);
                    int direction = map.GetCubeDirection(j, i);

                    obj.RandomBaseImage(m_Game.BigStage);
                    // With w=5 and h=3, the cube at j=2, i=1 lands at (-200,-100)+(200,100) =
                    // (0,0).
                    var pos = start_pos + new Vector3(j * 100, i * 100, 0);
                    obj.transform.localPosition = pos;
                    obj.Init(j, i, (Direction)direction);
                }

            }
        }
    }

    private void SetPlayer()
    {
        GameObject go_stage = GetNode("gb_Node_Stage");
        // The player shares the stage node with the cubes, so both use the same local coordinates.
        m_Game.CurPlayer.transform.SetParent(go_stage.transform, false);
        m_Game.InitPlayer();
    }

    public void ClickAd()
    {
        GameLog.Log("TapTap Has NoAD !! ");
    }

    public void ClickReturn()
    {
        GameLog.Log("Return");
        Game.GetInstance().OverGame();
        UIMgr.GetInstance().GoBack();
    }

    public void ClickReStart()
    {
        GameLog.Log("ReStart");
        Game.GetInstance().ReStartGame();
    }
}
