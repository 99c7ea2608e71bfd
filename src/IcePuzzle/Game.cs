/*
 * Game is a lazily created singleton that runs one level at a time. StartGame has GamePathLogic
 * build the cubes, loads the player object, marks the game alive, shows and refreshes the game UI,
 * and can play the stage-start story. Update polls GameTouch only while the game is alive, and
 * touch input calls MoveTo. MoveTo asks GamePathLogic for a path and hands it to the Player. Win
 * saves progress and plays the end story with CallOperateUI as its callback, while Lose shows the
 * result screen directly. OverGame tears the level down before any restart or next stage.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IcePuzzle
{
    public class Game
    {
        #region 单例
        private static Game m_pInstance;
        #endregion

        //事件
        private GameTouch m_Touch;//输入处理模块：控制角色左移，右移，跳转
        public GamePathLogic m_PathLogic;//路线生成模块：计算路径
        /// <summary>
        /// This flag gates both input polling in Update and MoveTo. Init and Resume set it, and
        /// Pause, OverGame, CallOperateUI and Lose clear it.
        /// </summary>
        private bool m_bAlive;
        private Player m_pCurPlayer;

        //当前大关卡
        private int m_BigStage;
        //当前小关卡
        private int m_SmallStage;
        /// <summary>
        /// 当前大关卡
        /// </summary>
        public int BigStage
        {
            get { return m_BigStage; }
            set { m_BigStage = value; }
        }
        /// <summary>
        /// 当前小关卡
        /// </summary>
        public int SmallStage
        {
            get { return m_SmallStage; }
            set { m_SmallStage = value; }
        }
        /// <summary>
        /// 当前玩家
        /// </summary>
        public Player CurPlayer
        {
            get { return m_pCurPlayer; }
            set { m_pCurPlayer = value; }
        }

        #region 寻路逻辑(系统核心逻辑：在每次玩家产生操作时，这个逻辑计算出玩家后续动作）
        /// <summary>
        /// 游戏中产生左下右上的按键时，调用这个函数
        /// </summary>
        public void MoveTo(Vector2 direction)
        {
            if (!m_bAlive)
                return;
            AudioMgr.GetInstance().SoundPlay("ice_audio_click_effect_touch_move", 1);
            // A path is computed only when the player is idle, so input that arrives during a
            // prepared or running move is dropped rather than queued.
            if (CurPlayer.CanMove())//如果玩家当前情况支持移动
            {
                List<PathUnit> res = new List<PathUnit>();
                // An empty result means no step is possible in that direction, and the player is
                // left as it is.
                m_PathLogic.GeneratePath(direction, ref res);//计算玩家的移动路线
                if (res.Count > 0)//路径非空，可以移动
                {
                    CurPlayer.MoveWithPath(res);
                }
            }
            else
            {
                GameLog.Log("Role is Now Moving, Plz Wait...");
            }
        }

        #endregion
        #region 数据内部接口
        /// <summary>
        /// 选中某关开始一单局游戏
        /// </summary>
        public void StartGame(int big_id, int small_id, bool check_story = true)
        {
            //1、加载地图 生成
            BigStage = big_id;
            // The ids are stored before anything is built, so later calls such as Win, InitPlayer
            // and ReStartGame use this level's ids.
            SmallStage = small_id;
            m_PathLogic.CreateCubes(big_id, small_id);
            //2、加载角色 生成
            LoadPlayer();
            Init();
            //3.刷新
            GameUI gameui = UIMgr.GetInstance().Show(UiNames.eGameUI) as GameUI;
            gameui.FreshUI();
            //检查剧情
            if (check_story)
            {
                StoryMgr.GetInstance().PlayStory(big_id, small_id, eTriTiming.StageStart);
            }
        }

        public void ReStartGame()
        {
            OverGame();
            // Replays the same level, and check_story is false, so the start story is not shown
            // again.
            StartGame(BigStage, SmallStage, false);
        }

        /// <summary>
        /// 直接开始下一个关卡
        /// </summary>
        public void StartNextStage()
        {
            int big, small;
            StageMgr.GetInstance().GetNextStageId(BigStage, SmallStage, out big, out small);
            // GetNextStageId hands back the same pair when no later stage exists, so unchanged ids
            // mean the last level was cleared and nothing restarts.
            if (BigStage == big && SmallStage == small)
            {
                GameLog.Log("已全部通关");
                return;
            }
            GameLog.Log("开始下一关");
            OverGame();
            StartGame(big, small, true);
        }
        //结束当前关卡游戏
        public void OverGame()
        {
            // A current player is required here, because CurPlayer.Destroy is called without a
            // null check. After this call, StartGame must run before input is used again.
            m_bAlive = false;
            CurPlayer.Destroy();//移除玩家角色
            CurPlayer = null;
            m_PathLogic.DestroyCubes();//移除游戏单元
        }

        //游戏暂停
        public void Pause()
        {
            // Pause and Resume accept a missing player, unlike OverGame.
            if (CurPlayer != null)
            {
                CurPlayer.Pause();
            }
            m_bAlive = false;
        }
        //游戏继续
        public void Resume()
        {
            if (CurPlayer != null)
            {
                CurPlayer.Resume();
            }
            m_bAlive = true;
        }
        #endregion
        #region 数据内部逻辑相关函数

        //伪构造函数
        private void Init()
        {
            m_bAlive = true;
            m_PathLogic.SetPlayerToStart();
        }

        public void Update(float dt)
        {
            //每帧处理角色的操作输入
            if (m_bAlive)
                if (m_Touch != null)
                    m_Touch.Update(dt);
        }
        //加载游戏角色
        private void LoadPlayer()
        {
            GameObject role = ResourceLoader.LoadPlayer();
            // The Player component is added at runtime, so its fields keep their defaults until
            // InitPlayer supplies the start cube and stage.
            CurPlayer = role.AddComponent<Player>();
        }
        public void InitPlayer()
        {
            CurPlayer.Init(m_PathLogic.GetStartLocate(), m_BigStage);
        }
        #endregion
        // 获胜
        public void Win()
        {
            // Progress is saved before the story plays. The result screen and the player's win
            // reaction are passed to the story as its callback CallOperateUI.
            StageMgr.GetInstance().SaveStage(m_BigStage, m_SmallStage);
            //弹剧情
            StoryMgr.GetInstance().PlayStory(m_BigStage, m_SmallStage, eTriTiming.StageEnd, new MyDelegate(CallOperateUI));
        }
        //调用操作界面
        public void CallOperateUI()
        {
            OperationUI operateui = UIMgr.GetInstance().Show(UiNames.eOperationUI) as OperationUI;
            operateui.SetOpenType(OperationUI.EnumOpenType.Win);
            // Clearing the flag stops input once the result screen is up.
            m_bAlive = false;
            m_pCurPlayer.DoWin();
        }

        //失败
        public void Lose()
        {
            OperationUI operateui = UIMgr.GetInstance().Show(UiNames.eOperationUI) as OperationUI;
            operateui.SetOpenType(OperationUI.EnumOpenType.Lose);
            m_bAlive = false;
            m_pCurPlayer.DoLose();
        }

        //获取另一个传送门
        public BaseCube GetOppoPortal(BaseCube portal)
        {
            return m_PathLogic.GetOppoPortal(portal);
        }

        #region 构造函数
        /// <summary>
        /// Lazy singleton. The private constructor creates the touch handler and the path logic
        /// once, and they are reused across every level.
        /// </summary>
        public static Game GetInstance()
        {
            if (m_pInstance == null)
            {
                m_pInstance = new Game();
            }
            return m_pInstance;
        }
        private Game()
        {
            m_Touch = new GameTouch();
            m_bAlive = false;
            m_PathLogic = new GamePathLogic();
        }
        #endregion
    }
}
