/*
 * A component on a UI Text that shows one of two inspector strings, picked by LanguageMgr's
 * current language. The text is refreshed every time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IcePuzzle
{
    // 此脚本的作用是：通过本地化直接切换 场景中指定的 文本 中英文显示
    public class LanguageHelper : MonoBehaviour
    {
        [Header("中文")]
        public string m_CN;
        [Header("英文")]
        public string m_EN;

        private Text m_Text;//本脚本挂在的Text控件

        void Awake()
        {
            m_Text = this.gameObject.GetComponent<Text>();
            if (m_Text == null)
                GameLog.Error("LanguageHelper 请正确设置在含有 UI.Text组件 的gameObject身上");
        }

        /// <summary>
        /// 改变其中文字显示
        /// </summary>
        public void ChangeShow()
        {
            if (LanguageMgr.GetInstance().Language == eLan.CN)
            {
                // ChangeShow relies on Awake having found the Text component. Any language value
                // other than CN or EN leaves the text unchanged.
                m_Text.text = m_CN;
            }
            else if (LanguageMgr.GetInstance().Language == eLan.EN)
            {
                m_Text.text = m_EN;
            }
        }

        void OnEnable()
        {
            ChangeShow();
        }
    }
}
