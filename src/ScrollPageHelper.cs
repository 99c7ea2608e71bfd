using IcePuzzle;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Snaps the scroll view on the same object to whole pages when a drag ends, and reports a new page
/// through m_pPageCallback.
/// </summary>
public class ScrollPageHelper : MonoBehaviour, IEndDragHandler
{
    //一页的宽度
    public float m_PageSize = 100f;
    public CallbackWithIndex m_pPageCallback;
    private SmartScrollRect m_ScrollRect;
    private int m_NowIndex = 0;

    /// <summary>
    /// 当前显示的页，从0开始
    /// </summary>
    public int NowIndex
    {
        get { return m_NowIndex; }
    }

    public void Init()
    {
        m_ScrollRect = GetComponent<SmartScrollRect>();
        m_NowIndex = GetPageIndex();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        int index = GetPageIndex();
        Vector3 pos = m_ScrollRect.content.localPosition;
        m_ScrollRect.content.localPosition = new Vector3(-index * m_PageSize, pos.y, pos.z);
        if (index != m_NowIndex)
        {
            m_NowIndex = index;
            if (m_pPageCallback != null)
            {
                m_pPageCallback(index);
            }
        }
    }

    // The page nearest to where the content stands.
    private int GetPageIndex()
    {
        int index = Mathf.RoundToInt(-m_ScrollRect.content.localPosition.x / m_PageSize);
        return Mathf.Clamp(index, 0, m_ScrollRect.ITEM_MAX_COUNT - 1);
    }
}
