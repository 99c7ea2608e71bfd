/*
 * A singleton over stage progress. It lazily loads the stage asset through StageFileLoader and
 * finds big stages by id. It also computes the next stage pair, saves a small stage only when it
 * directly follows the current pass count, and finds the furthest unlocked normal stage for the
 * selection screen. CreateStage hands grid building to CubeCreator. Awake registers the scene
 * instance when none is held and then runs PassAllStage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IcePuzzle
{
    /// <summary>
    /// 管理逻辑关卡信息（由Data/Stage/StageData.asset文件控制）
    /// </summary>
    public class StageMgr : MonoBehaviour
    {
        //地图砖块
        private BaseCube[,] m_CubeList;
        //所有关卡数据
        private StageScriptObject m_AllStageDatas;
        #region 单例
        /// <summary>
        /// Created with new in GetInstance before any Awake; a MonoBehaviour made that way is not
        /// attached to a scene object and the engine compares it equal to null, so GetInstance
        /// checks the reference itself.
        /// </summary>
        private static StageMgr m_pInstance;
        public static StageMgr GetInstance()
        {
            if (ReferenceEquals(m_pInstance, null))
            {
                m_pInstance = new StageMgr();
            }
            return m_pInstance;
        }
        private StageMgr() { }
        #endregion


        /// <summary>
        /// 生成某关地图砖块
        /// </summary>
        /// <returns> 返回地图砖块 </returns>
        public BaseCube[,] CreateStage(int big_stage, int stage_id)
        {
            m_CubeList = null;
            // The previous grid reference is dropped first, so a failed map load leaves m_CubeList
            // null.
            m_CubeList = CubeCreator.CreateCubeList(big_stage, stage_id);
            return m_CubeList;
        }
        private void Awake()
        {
            // Awake uses the engine's == comparison, so an instance created by GetInstance, which
            // compares equal to null, is replaced by the scene object.
            if (m_pInstance == null)
            {
                m_pInstance = this;
            }
            PassAllStage();
        }

        /// <summary>
        /// 获取所有的关卡信息
        /// </summary>
        public List<StageData> GetAllStageData()
        {
            // The data is loaded once and cached, and later calls return the same list.
            if (m_AllStageDatas == null)
            {
                m_AllStageDatas = StageFileLoader.LoadData();
            }
            return m_AllStageDatas.StageList;
        }

        /// <summary>
        /// 根据大ID获取对应关卡的数据
        /// </summary>
        public StageData GetOneStageData(int big_stage_id)
        {
            List<StageData> allDatas = GetAllStageData();
            StageData data = null;
            // This is a linear search where the first match wins; null means no big stage has that
            // id.
            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].m_StateId == big_stage_id)
                {
                    data = allDatas[i];
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// 根据大，小关卡ID，获取下一关的 大，小关卡ID
        /// </summary>
        public void GetNextStageId(int big, int small, out int big_o, out int small_o)
        {
            big_o = big;
            // With m_TotalCount 30: (1, 12) gives (1, 13), and (1, 30) gives (2, 1) if big stage 2
            // exists, otherwise (1, 30) comes back unchanged.
            small_o = small + 1;

            StageData dataOne = GetOneStageData(big);
            if (small_o > dataOne.m_TotalCount)
            {
                big_o = big_o + 1;
                if (GetOneStageData(big_o) == null)//没有了，全部通关了
                {
                    big_o = big;
                    small_o = small;
                    return;
                }
                small_o = 1;
            }
        }


        /// <summary>
        /// 保存过关数据
        /// </summary>
        public void SaveStage(int big, int small)
        {
            StageData data = GetOneStageData(big);
            if (data != null)
            {
                // Only the small stage directly after PassCount is saved; for example, with
                // PassCount 5 only small stage 6 saves, and replays or skips change nothing.
                if (small == data.PassCount + 1)//大关卡完成数据等于上一次小关的完成数据+1才存档
                {
                    StageFileLoader.Save(big, small);
                    GameLog.Log("存档了 " + small);
                }
            }
        }

        /// <summary>
        /// 获取当前选中的最远关卡下标
        /// </summary>
        public int GetCurMaxStageIndex()
        {
            // The loop keeps the last match over all stages, and challenge stages are skipped. A
            // fully passed normal stage points to the next entry if that entry is also normal, and
            // a started stage points to itself. For example, stage 0 complete, stage 1 with
            // PassCount 3 and stage 2 untouched gives 1. With nothing started, the result is 0.
            int index = 0;
            // GetAllStageData loads m_AllStageDatas, which the loop then reads directly.
            for (int i = 0; i < GetAllStageData().Count; i++)
            {
                StageData data = m_AllStageDatas.StageList[i];
                if (data.m_IsChallenge == false)//普通关卡模式
                {
                    if (data.PassCount >= data.m_TotalCount)//已经过关的大关卡
                    {
                        if (i + 1 < m_AllStageDatas.StageList.Count)
                        {
                            if (m_AllStageDatas.StageList[i + 1].m_IsChallenge == false)
                            {
                                index = i + 1;
                            }
                        }
                    }
                    else if (data.PassCount > 0)//解锁了的大关卡
                    {
                        index = i;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// This is called from Awake. It saves in ascending order because SaveStage accepts only
        /// PassCount + 1 for each big stage.
        /// </summary>
        public void PassAllStage()
        {
            //1-4 大关， 1-30 的小关 全部解锁
            for (int i = 1; i < 5; i++)
                for (int j = 1; j < 31; j++)
                    SaveStage(i, j);
        }
    }
}
