/*
 * Lazily created singleton that turns a stage pair and a trigger timing into a played story.
 * PlayStory finds the first matching entry in GameStoryData and resolves its dialog IDs into
 * ConfigDialogData in list order. It then shows the story UI and hands it the lines; when there is
 * nothing to play it returns false and shows no UI.
 */
using System.Collections.Generic;

namespace IcePuzzle
{
    public class StoryMgr
    {
        private static StoryMgr s_Instance;

        private GameStoryData m_StoryData;

        public static StoryMgr GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new StoryMgr();
            }

            return s_Instance;
        }

        private StoryMgr()
        {
            // The story data is built once, on the first GetInstance call, and kept for the
            // singleton's lifetime.
            m_StoryData = new GameStoryData();
        }

        /**
         * 播放剧情
         * 返回true表示有剧情播放
         */
        public bool PlayStory(int big_id, int small_id, eTriTiming timing)
        {
            var dialogs = GetDialogIds(big_id, small_id, timing);
            if (dialogs == null || dialogs.Count == 0)
            {
                return false;
            }

            var dialogData = MakeDialog(dialogs);
            if (dialogData == null || dialogData.Count == 0)
            {
                return false;
            }

            // The UI is shown only after at least one line has resolved, so an empty story never
            // opens the panel.
            StoryUI ui = (StoryUI) UIMgr.GetInstance().Show(UiNames.eStoryUI);
            ui.Play(dialogData, null);

            return true;
        }

        /**
         * 播放剧情
         * 返回true表示有剧情播放
         */
        public bool PlayStory(int big_id, int small_id, eTriTiming timing, MyDelegate callback)
        {
            // When nothing matches, the callback runs immediately, before false is returned, so
            // the caller continues the same way whether or not a story exists. Otherwise the
            // callback is passed to StoryUI.Play.
            var dialogs = GetDialogIds(big_id, small_id, timing);
            if (dialogs == null || dialogs.Count == 0)
            {
                if (callback != null)
                {
                    callback();
                }
                return false;
            }

            var dialogData = MakeDialog(dialogs);
            if (dialogData == null || dialogData.Count == 0)
            {
                if (callback != null)
                {
                    callback();
                }
                return false;
            }

            StoryUI ui = (StoryUI) UIMgr.GetInstance().Show(UiNames.eStoryUI);
            ui.Play(dialogData, callback);

            return true;
        }

        /**
         * 获取对话ID列表
         */
        private List<int> GetDialogIds(int big_id, int small_id, eTriTiming timing)
        {
            //根据存储的剧情ID和timing遍历所有剧情，记录剧情所含有的对话ID
            var stories = m_StoryData.Stories;
            for (int i = 0; i < stories.Count; i++)
            {
                if (stories[i].m_StageId == big_id && stories[i].m_SmallStageId == small_id &&
                    stories[i].m_Timing == timing)
                {
                    // Returns the story's own list, not a copy.
                    return stories[i].m_Dialogs;
                }
            }

            return null;
        }

        /**
         * 根据多个对话ID生成多个对话数据
         */
        private List<ConfigDialogData> MakeDialog(List<int> dialogIds)
        {
            List<ConfigDialogData> dialogs = new List<ConfigDialogData>();
            for (int i = 0; i < dialogIds.Count; i++)
            {
                ConfigDialogData dialog = new ConfigDialogData();
                // IDs missing from Dialogs are skipped without error, so {11, 12} yields two lines
                // but {11, 99} yields one.
                if (m_StoryData.Dialogs.TryGetValue(dialogIds[i], out dialog))
                {
                    dialogs.Add(dialog);
                }
            }

            return dialogs;
        }
    }
}
