/*
 * Keeps open UI pages on a stack and creates them from prefab configs looked up by UiNames. Show
 * loads pop-ups fresh on top, while a window reuses an instance already on the stack or loads a
 * new one, then hides every other stacked page. Close and GoBack remove the top page. Awake must
 * run first, since it builds the config lookup that Show and LoadUI read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IcePuzzle
{
    public class UIMgr : MonoBehaviour
    {
        private static UIMgr m_pInstance;

        private Stack<BaseUI> m_UiStack = new Stack<BaseUI>();
        /// <summary>
        /// Holds pages popped while Show searches for a window; it is emptied again before Show
        /// returns.
        /// </summary>
        private Stack<BaseUI> m_UiStackSaver = new Stack<BaseUI>();
        public List<UIConfigData> m_UiLists;
        private Dictionary<UiNames, UIConfigData> m_UiDictionary;
        public BaseUI Show(UiNames eName)
        {
            BaseUI ui = null;
            UIConfigData uiconfig = GetUiConfig(eName);
            if (uiconfig.m_UiType == UiType.ePop)
            {
                ui = LoadUI(eName);
            }
            else if (uiconfig.m_UiType == UiType.eWindow)
            {
                // Pops from the top until a page with the same name turns up, so only the pages
                // above it end up in the saver.
                while (m_UiStack.Count >= 1)
                {
                    BaseUI lastUi = m_UiStack.Pop();
                    if (lastUi.UiName == eName)
                    {
                        ui = lastUi;
                        break;
                    }
                    else
                    {
                        m_UiStackSaver.Push(lastUi);
                    }
                }
                if (ui == null)
                {
                    ui = LoadUI(eName);
                    // No match means the whole stack was moved; popping the saver pushes the pages
                    // back in their original order.
                    while (m_UiStackSaver.Count >= 1)
                    {
                        BaseUI temp = m_UiStackSaver.Pop();
                        m_UiStack.Push(temp);
                    }
                }
                else
                {
                    // The found window becomes the top again, so the pages that sat above it are
                    // destroyed.
                    while (m_UiStackSaver.Count >= 1)
                    {
                        BaseUI temp = m_UiStackSaver.Pop();
                        temp.Destroy();
                    }
                }
                HideAllUi();
            }
            m_UiStack.Push(ui);
            ui.Visible(true);
            // Being the last sibling draws it above the other pages under the same parent.
            ui.gameObject.transform.SetAsLastSibling();
            return ui;
        }
        public void Close(BaseUI ui)
        {
            // The page is removed only when it is on top; otherwise the popped page is pushed back
            // and the stack is unchanged. An empty stack makes Pop throw.
            BaseUI lastUi = m_UiStack.Pop();
            if (lastUi.UiName == ui.UiName)
            {
                ui.Destroy();
            }
            else
            {
                m_UiStack.Push(lastUi);
            }
        }
        public void GoBack()
        {
            if (m_UiStack.Count < 2)
            {
                GameLog.Log("界面过少，不执行GoBack.");
                return;
            }
            // Destroys the top page and shows the one beneath, which Show hid when the top window
            // opened; popping it and pushing it back leaves it on top.
            BaseUI lastUi = m_UiStack.Pop();
            if (lastUi != null)
            {
                lastUi.Destroy();
            }
            BaseUI curUi = m_UiStack.Pop();
            curUi.Visible(true);
            m_UiStack.Push(curUi);      //把最后一个重新压回去.
        }
        //隐藏所有界面
        private void HideAllUi()
        {
            GameLog.Log("隐藏所有界面 Start");
            BaseUI[] arrayUi = m_UiStack.ToArray();
            for (int i = 0; i < arrayUi.Length; ++i)
            {
                arrayUi[i].Visible(false);
                GameLog.Log(arrayUi[i].gameObject.name);
            }
            GameLog.Log("隐藏所有界面 Over");
        }
        public static UIMgr GetInstance()
        {
            if (m_pInstance == null)
            {
                m_pInstance =new UIMgr();
            }
            return m_pInstance;
        }
        private void Awake()
        {
            if (m_pInstance == null)
            {
                m_pInstance = this;
            }
            CopyListToDictionary();
        }
        private void CopyListToDictionary()
        {
            m_UiDictionary = new Dictionary<UiNames, UIConfigData>();
            for (int i = 0; i < m_UiLists.Count; ++i)
            {
                // Assigning by index means a later entry with a repeated name replaces the earlier
                // one.
                m_UiDictionary[m_UiLists[i].m_UiName] = m_UiLists[i];
            }
        }
        //加载界面.
        private BaseUI LoadUI(UiNames eName)
        {
            UIConfigData uiconfig = GetUiConfig(eName);
            if (uiconfig == null)
            {
                return null;
            }
            GameObject goPage = Instantiate(uiconfig.m_Prefab);
            if (uiconfig.m_UiType == UiType.eWindow)
            {
                // Passing false keeps the prefab's local layout rather than its world position.
                goPage.transform.SetParent(transform, false);
            }
            else if (uiconfig.m_UiType == UiType.ePop)
            {
                goPage.transform.SetParent(transform, false);
            }
            BaseUI ui = goPage.GetComponent<BaseUI>();
            ui.UiName = uiconfig.m_UiName;
            ui.UiType = uiconfig.m_UiType;
            return ui;
        }
        private UIConfigData GetUiConfig(UiNames eName)
        {
            UIConfigData res;
            if (m_UiDictionary.TryGetValue(eName, out res))
            {
                return res;
            }
            return null;
        }

        private BaseUI GetLastUi()
        {
            BaseUI[] uis = m_UiStack.ToArray();
            // Stack.ToArray lists items from top to bottom, so this is the earliest page still
            // open; on an empty stack the index is -1 and the access throws.
            return uis[uis.Length - 1];
        }
    }
}
