using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace IcePuzzle
{
    /// <summary>
    /// Scroll view that holds only the cells its viewport shows. Go() makes them from the cell
    /// template, each drawn through m_pCallback(cell, index); dragging moves the content, and the
    /// subclass's UpdateItems adds or drops cells at the edges until nothing changes. Each cell keeps
    /// its own offset inside the content, so the content's position is the scroll itself.
    /// </summary>
    public abstract class SmartScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        //列表中的格子总数
        public int ITEM_MAX_COUNT = 0;
        //绘制格子的回调 (格子, 下标)
        public CallbackWithObject m_pCallback;
        public RectTransform content;
        public RectTransform viewport;
        //不激活的格子模板，每个格子由它复制
        public GameObject m_CellTemplate;
        public float contentSpacing = 0f;
        public MovementType movementType = MovementType.Elastic;

        protected int directionSign = 0;
        protected GridLayoutGroup m_GridLayout;
        protected Bounds m_ViewBounds;
        protected bool m_Dragging = false;
        protected float threshold = 0f;

        //content中第一个格子的下标，和最后一个格子之后的下标
        private int m_ItemTypeStart = 0;
        private int m_ItemTypeEnd = 0;
        //第一个格子的起点和最后一个格子的终点（沿滚动方向）
        private float m_StartOffset = 0f;
        private float m_EndOffset = 0f;
        private bool m_Filled = false;
        //内容比视口小时不能拖动
        private bool m_CanDrag = false;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);
        public abstract bool IsInViewport(RectTransform trans);
        public abstract bool CheckContentSmallerThanViewport();

        protected virtual void Awake()
        {
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
        }

        /// <summary>
        /// Throws away the old cells and makes, from index 0, those the viewport shows where the
        /// content stands. A list whose cells are all made and fit in the viewport then does not drag.
        /// </summary>
        public void Go()
        {
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(content.GetChild(i).gameObject);
            }
            m_ItemTypeStart = 0;
            m_ItemTypeEnd = 0;
            m_StartOffset = 0f;
            m_EndOffset = 0f;
            threshold = 0f;
            m_Filled = true;
            FillViewport();
            m_CanDrag = !(m_ItemTypeStart == 0 && m_ItemTypeEnd == ITEM_MAX_COUNT && CheckContentSmallerThanViewport());
        }

        void Update()
        {
            // Content moved from outside, as by a page snap, gets its cells here.
            if (m_Filled)
            {
                FillViewport();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_Dragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!m_CanDrag)
            {
                return;
            }
            content.localPosition += (Vector3)GetVector(-GetDimension(eventData.delta));
            if (movementType == MovementType.Clamped)
            {
                ClampContent();
            }
            FillViewport();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        private void FillViewport()
        {
            m_ViewBounds = new Bounds((Vector3)(viewport.sizeDelta / 2), viewport.sizeDelta);
            for (int i = 0; i <= 2 * ITEM_MAX_COUNT && UpdateItems(m_ViewBounds, GetContentBounds()); i++)
            {
            }
        }

        // The first cell may not leave the start of the viewport, nor the last one its end.
        private void ClampContent()
        {
            Bounds bounds = GetContentBounds();
            float before = GetDimension(bounds.min) - GetDimension(m_ViewBounds.min);
            float after = GetDimension(m_ViewBounds.max) - GetDimension(bounds.max);
            if (m_ItemTypeStart == 0 && before > 0)
            {
                content.localPosition += (Vector3)GetVector(before);
            }
            else if (m_ItemTypeEnd == ITEM_MAX_COUNT && after > 0)
            {
                content.localPosition += (Vector3)GetVector(-after);
            }
        }

        /// <summary>Bounds of an item in the viewport's space, whose origin is its lower left corner.</summary>
        protected Bounds GetBounds(RectTransform item)
        {
            Vector3 size = item.sizeDelta;
            return new Bounds(item.position - viewport.position + size / 2, size);
        }

        private Bounds GetContentBounds()
        {
            Vector3 origin = content.position - viewport.position;
            Bounds bounds = new Bounds(origin + (Vector3)GetVector(-m_StartOffset * directionSign), Vector3.zero);
            bounds.Encapsulate(new Bounds(origin + (Vector3)GetVector(-m_EndOffset * directionSign), Vector3.zero));
            return bounds;
        }

        protected float NewItemAtStart()
        {
            if (m_ItemTypeStart <= 0)
            {
                return 0f;
            }
            RectTransform item = NewItem(--m_ItemTypeStart);
            float size = GetSize(item);
            m_StartOffset -= size;
            item.localPosition = GetVector(-m_StartOffset * directionSign);
            item.SetAsFirstSibling();
            return size;
        }

        protected float NewItemAtEnd()
        {
            if (m_ItemTypeEnd >= ITEM_MAX_COUNT)
            {
                return 0f;
            }
            RectTransform item = NewItem(m_ItemTypeEnd++);
            item.localPosition = GetVector(-m_EndOffset * directionSign);
            float size = GetSize(item);
            m_EndOffset += size;
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (content.childCount == 0)
            {
                return 0f;
            }
            float size = GetSize((RectTransform)content.GetChild(0));
            DestroyImmediate(content.GetChild(0).gameObject);
            m_ItemTypeStart++;
            m_StartOffset += size;
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            float size = GetItemSizeAtEnd();
            if (size > 0)
            {
                DestroyImmediate(content.GetChild(content.childCount - 1).gameObject);
                m_ItemTypeEnd--;
                m_EndOffset -= size;
            }
            return size;
        }

        protected float GetItemSizeAtEnd()
        {
            return content.childCount == 0 ? 0f : GetSize((RectTransform)content.GetChild(content.childCount - 1));
        }

        private RectTransform NewItem(int index)
        {
            GameObject cell = Instantiate(m_CellTemplate);
            cell.transform.SetParent(content, false);
            cell.SetActive(true);
            if (m_pCallback != null)
            {
                m_pCallback(cell, index);
            }
            return (RectTransform)cell.transform;
        }
    }
}
