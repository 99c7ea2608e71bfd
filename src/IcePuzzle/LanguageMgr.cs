/*
 * A lazily created singleton that holds the display language. The constructor restores the
 * language from PlayerPrefs, and ChangeLan sets it and saves it under a fixed key. Assigning
 * Language directly changes only memory and is not saved.
 */
using UnityEngine;

namespace IcePuzzle
{
    public class LanguageMgr
    {
        //目前显示的语言
        private eLan m_Language = eLan.EN;
        /// <summary>
        /// 目前使用的语言
        /// </summary>
        public eLan Language
        {
            get { return m_Language; }
            set { m_Language = value; }
        }

        #region 单例
        private static LanguageMgr s_Instance = null;
        // 获取单例
        public static LanguageMgr GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new LanguageMgr();
            }
            return s_Instance;
        }
        #endregion

        //构造函数
        private LanguageMgr()
        {
            Language = SavedLan();
        }

        /// <summary>
        /// 从本地获取已经保存的语言 无则使用默认值
        /// </summary>
        private eLan SavedLan()
        {
            // With nothing saved, 0 is cast to eLan, so the EN field initializer is always
            // overwritten at construction.
            return (eLan)PlayerPrefs.GetInt(this.GetKey(), 0);
        }

        /// <summary>
        /// 改变语言 并保存到本地
        /// </summary>
        public void ChangeLan(eLan lan)
        {
            this.Language = lan;
            PlayerPrefs.SetInt(this.GetKey(), (int)lan);
        }

        private string GetKey()
        {
            return "XYZ_Game_LifeJourney_Lan";
        }
    }
}
