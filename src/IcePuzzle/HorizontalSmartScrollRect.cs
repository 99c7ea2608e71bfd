/*
 * Horizontal version of SmartScrollRect that supplies the x-axis pieces: item width, the axis
 * component of a vector, and an offset vector along x. It also decides when to add or remove
 * pooled items as the view moves. UpdateItems compares view bounds with content bounds, first at
 * the right edge, then at the left. It calls the base class's NewItem, DeleteItem and
 * GetItemSizeAtEnd helpers and widens the shared threshold whenever an item is bigger than it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IcePuzzle
{
    [AddComponentMenu("UI/Horizontal Smart ScrollRect", 50)]
    [DisallowMultipleComponent]
    public class HorizontalSmartScrollRect : SmartScrollRect
    {
        protected HorizontalSmartScrollRect() { directionSign = 1; }

        protected override float GetSize(RectTransform item)
        {
            // Width is the spacing plus the grid cell width when a grid layout is present,
            // otherwise the item's preferred width; for example, spacing 10 and cell 100 give 110.
            var size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.x;
            }
            else
            {
                size += LayoutUtility.GetPreferredWidth(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector) { return vector.x; }

        protected override Vector2 GetVector(float value) { return new Vector2(-value, 0); }

        protected override void Awake()
        {
            base.Awake();
            // Assigned again after base.Awake, so the value is 1 even if base initialisation
            // changed it.
            directionSign = 1;

            // content typically won't have a layout group (its driven by this
            // ScrollRect class), but if it does we have to make sure it has the
            // correct configuration.
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        public override bool IsInViewport(RectTransform trans)
        {
            Bounds tileBounds = GetBounds(trans);
            // The first clause implies the second, so the result is true exactly when the tile's
            // right edge lies strictly inside the view. With a view of 0..100, a tile at -20..10
            // counts as visible, while one at 90..120 does not.
            if ((m_ViewBounds.min.x < tileBounds.min.x && tileBounds.max.x < m_ViewBounds.max.x)
                || (m_ViewBounds.min.x < tileBounds.max.x && tileBounds.max.x < m_ViewBounds.max.x))
            {
                return true;
            }
            return false;
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            float contentMaxX = contentBounds.max.x;

            //若内容范围特别小，让其相等
            var minus = contentMaxX - viewBounds.max.x;
            // Differences under 0.1 are treated as floating-point noise, so a content edge resting
            // on the view edge counts as touching it.
            if (minus > -0.1 && minus < 0.1)
            {
                contentMaxX = viewBounds.max.x;
            }

            if (viewBounds.max.x >= contentMaxX)
            {
                // While a clamped view is being dragged exactly at the end, no item is added.
                // Returning here also skips the left-edge pass for this call.
                if (movementType == MovementType.Clamped && viewBounds.max.x == contentMaxX && m_Dragging)
                {
                    return changed;
                }

                float size = NewItemAtEnd();
                if (size > 0)
                {
                    // The threshold grows to 110% of any item larger than it, so the deletion test
                    // further down will not remove an item that was just added.
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else if (viewBounds.max.x < contentMaxX - threshold)
            {
                float size = GetItemSizeAtEnd();
                // Trace: threshold 50, content right 300, view right 200 passes the test above. An
                // end item of 80 gives 200 >= 220, which is false, so the item is deleted. One of
                // 120 gives 200 >= 180, which is true, so only the threshold rises, to 132.
                if (viewBounds.max.x >= contentMaxX - size) // item is bigger than threshold
                {
                    threshold = size * 1.1f;
                }
                else if (DeleteItemAtEnd() > 0)
                {
                    changed = true;
                }
            }

            // The left edge is snapped to 0, not to the view's left edge, when it lies within 0.1
            // of it.
            var contentMinX = contentBounds.min.x;

            //若内容范围特别小，让其相等
            if (contentMinX > -0.1 && contentMinX < 0.1)
            {
                contentMinX = 0;
            }

            if (viewBounds.min.x <= contentMinX)
            {
                if (movementType == MovementType.Clamped && viewBounds.min.x == contentMinX && m_Dragging)
                {
                    return changed;
                }

                float size = NewItemAtStart();
                if (size > 0)
                {
                    if (threshold < size)
                    {
                        threshold = size * 1.1f;
                    }
                    changed = true;
                }
            }
            else
            {
                // This test uses the unsnapped contentBounds.min.x, not contentMinX.
                if (viewBounds.min.x > contentBounds.min.x + threshold)
                {
                    if (DeleteItemAtStart() > 0)
                    {
                        changed = true;
                    }
                }
            }

            return changed;
        }

        public override bool CheckContentSmallerThanViewport()
        {
            // Sums each child's LayoutElement preferred width. A child without one is logged and
            // adds nothing, and no spacing between children is counted.
            float maxWidth = 0;
            //如果想要使用LayoutGroup，请千万不要合用这一block之内的代码
            {
                var childCount = content.transform.childCount;
                for (var i = 0; i < childCount; ++i)
                {
                    var childLayoutElement =
                        content.transform.GetChild(i).GetComponent<LayoutElement>();
                    if (childLayoutElement == null)
                    {
                        Debug.LogError("LayoutElement is needed here.");
                        continue;
                    }

                    var childWidth = childLayoutElement.preferredWidth;
                    maxWidth += childWidth;
                }
            }

            // sizeDelta.x equals the viewport's width only when its anchors do not stretch
            // horizontally.
            var viewPortWidth = viewport.sizeDelta.x;

            return maxWidth < viewPortWidth;
        }
    }
}
