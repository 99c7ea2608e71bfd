using System.Collections.Generic;
namespace IcePuzzle
{
    /// <summary>
    /// 一个 story 配置 array对象（在StoryConfig中配置）
    /// </summary>
    public class ConfigStoryData
    {
        /// <summary>
        /// Story config id; it is stored here and not used by these files.
        /// </summary>
        public int m_Id;
        /// <summary>
        /// 大关卡ID
        /// </summary>
        public int m_StageId;
        /// <summary>
        /// 小关卡ID
        /// </summary>
        public int m_SmallStageId;
        /// <summary>
        /// 播放时机
        /// </summary>
        public eTriTiming m_Timing;
        /// <summary>
        /// 所有对话的ID
        /// </summary>
        public List<int> m_Dialogs;

        /// <summary>
        /// The dialogs list is stored by reference, and its order gives the playback order.
        /// </summary>
        public ConfigStoryData(int id, int stage, int small, eTriTiming timing, List<int> dialogs)
        {
            this.m_Id = id;
            this.m_StageId = stage;
            this.m_SmallStageId = small;
            this.m_Timing = timing;
            this.m_Dialogs = dialogs;
        }
    }
}
