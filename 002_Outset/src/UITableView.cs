/*
 * Virtualised scrolling grid that keeps cell objects only for the items in view and recycles them
 * as the content scrolls. A caller assigns CellTotalOfTable and CellRefreshWithIndex, then calls
 * Reload, which returns in-use cells to the pool, sizes the content and marks the view dirty.
 * Scroll events only set a dirty flag. LateUpdate then computes the visible index range once per
 * frame, and RefreshVisibleCell compares it with the previous range: it pools the cells that left
 * and places, positions and refreshes the cells that entered. Items fill numPerRowOrCol slots
 * across the scroll axis, laid out from the content's top-left corner.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(Mask))]
[RequireComponent(typeof(Image))]
public class UITableView : MonoBehaviour
{
    public ScrollRect scrollRect;
    [Tooltip("UITableView RectTransform")]
    public RectTransform rectTransform;
    public CellPadding padding;
    public Vector2 cellSize = Vector2.zero;
    public Vector2 spacing = Vector2.zero;
    public GameObject cellPrefab;
    /// <summary>
    /// Number of cells across the cross axis: per column when scrolling horizontally, per row when
    /// scrolling vertically. Zero makes Reload show nothing.
    /// </summary>
    public int numPerRowOrCol = 1;
    public CellAlign cellAlign = CellAlign.Center;
    /// <summary>
    /// Supplies the item count on each Reload; when unassigned, the count stays zero.
    /// </summary>
    public System.Func<int> CellTotalOfTable;
    /// <summary>
    /// Fills a cell for an item index. It is invoked without a null check whenever a cell becomes
    /// visible, so it must be assigned before Reload.
    /// </summary>
    public System.Action<UITableCell, int> CellRefreshWithIndex;

    int _cellTotal;
    float _cellAlignOffset;
    /// <summary>
    /// Set by Reload and by scroll events and cleared in LateUpdate, so several scroll events in
    /// one frame cause a single visibility pass.
    /// </summary>
    bool _isDirty;
    /// <summary>
    /// Range of item indices that currently own cells, held as a start index and a count.
    /// </summary>
    Range _curVisibleRange = new Range(0, 0);
    Range _newVisibleRange = new Range(0, 0);
    /// <summary>
    /// Pool of idle cells, parked off-screen and handed out from the front.
    /// </summary>
    List<UITableCell> _reuseCells = new List<UITableCell>();
    /// <summary>
    /// Cells currently showing an item, keyed by item index.
    /// </summary>
    Dictionary<int, UITableCell> _inuseCells = new Dictionary<int, UITableCell>();

    void Start()
    {
        // Every scroll change only marks the view dirty; the real work waits for LateUpdate.
        scrollRect.onValueChanged.AddListener(OnScrolling);
    }

    void LateUpdate()
    {
        if (_isDirty)
        {
            _newVisibleRange = CalcVisibleRange();
            // Nothing is placed when the table is empty or no index is visible, but the flag is
            // still cleared.
            if (_cellTotal > 0 && _newVisibleRange.count > 0)
                RefreshVisibleCell();
            _isDirty = false;
        }
    }

    public void Reload()
    {
        // Pools every in-use cell and zeroes both ranges, so after the reload every visible index
        // counts as newly shown and goes through CellRefreshWithIndex.
        Reset();

        if (CellTotalOfTable != null)
        {
            _cellTotal = CellTotalOfTable();
        }

        // With no items or zero slots per line, the content just matches the view size and no pass
        // is scheduled. This also keeps the later division and modulo by numPerRowOrCol from
        // running with zero.
        if (_cellTotal == 0 || numPerRowOrCol == 0)
        {
            scrollRect.content.sizeDelta = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
            return;
        }

        ResetContent();
        // The alignment offset reads the content rect, so it has to follow ResetContent.
        _cellAlignOffset = CalcCellAlignOffset(scrollRect.horizontal, cellAlign);

        _isDirty = true;
    }

    void Reset()
    {
        _cellTotal = 0;
        _curVisibleRange = new Range(0, 0);
        _newVisibleRange = new Range(0, 0);
        foreach (var pair in _inuseCells)
        {
            AddReuseCell(pair.Value);
        }
        _inuseCells.Clear();
    }

    /// <summary>
    /// Computes the cross-axis shift that aligns a line of numPerRowOrCol cells inside the content.
    /// For vertical scrolling with content width 500, three 100-wide cells, spacing 10 and padding
    /// 10 on each side, the needed width is 340: Center yields (500 - 340) / 2 = 80 and RightOrBot
    /// yields 160. Negative results clamp to 0, so an overfull line stays at the left or top.
    /// </summary>
    float CalcCellAlignOffset(bool isHolizon, CellAlign ca)
    {
        float offset = 0;
        float totalNeedSize = 0;
        float realityTotalSize = 0;
        if (isHolizon)
        {
            totalNeedSize = padding.Top + cellSize.y * numPerRowOrCol + spacing.y * (numPerRowOrCol - 1) + padding.Bottom;
            realityTotalSize = scrollRect.content.rect.height;
        }
        else
        {
            totalNeedSize = padding.Left + cellSize.x * numPerRowOrCol + spacing.x * (numPerRowOrCol - 1) + padding.Right;
            realityTotalSize = scrollRect.content.rect.width;
        }
        switch (ca)
        {
            case CellAlign.LeftOrTop:
                offset = 0;
                break;
            case CellAlign.Center:
                offset = (realityTotalSize - totalNeedSize) / 2;
                break;
            case CellAlign.RightOrBot:
                offset = realityTotalSize - totalNeedSize;
                break;
        }

        return Mathf.Max(offset, 0);
    }

    /// <summary>
    /// Sizes the content along the scroll axis to hold every line. The line count is ceil(total /
    /// numPerRowOrCol), and each line takes the cell size plus spacing, plus both paddings. For 10
    /// items, 3 per row, 100-high cells and spacing 10, that is 4 × 110 = 440 plus padding. Neither
    /// axis may shrink below the view's own size.
    /// </summary>
    void ResetContent()
    {
        float width = scrollRect.content.rect.width;
        float height = scrollRect.content.rect.height;
        if (scrollRect.horizontal == true)
        {
            width = Mathf.Ceil((float)_cellTotal / (float)numPerRowOrCol) * (cellSize.x + spacing.x) + padding.Left + padding.Right;
        }
        else
        {
            height = Mathf.Ceil((float)_cellTotal / (float)numPerRowOrCol) * (cellSize.y + spacing.y) + padding.Top + padding.Bottom;
        }

        width = Mathf.Max(width, rectTransform.rect.width);
        height = Mathf.Max(height, rectTransform.rect.height);

        scrollRect.content.sizeDelta = new Vector2(width, height);
    }

    void RefreshVisibleCell()
    {
        // An unchanged range means the same indices are already shown, so nothing is moved or
        // refreshed.
        if (_curVisibleRange.from == _newVisibleRange.from &&
            _curVisibleRange.count == _newVisibleRange.count)
            return;

        int curVisibleFrom = _curVisibleRange.from;
        // An empty range gives to = from - 1, so its loop runs zero times; on the first pass after
        // Reload every visible index is treated as new.
        int curVisibleTo = _curVisibleRange.from + _curVisibleRange.count - 1;

        int newVisibleFrom = _newVisibleRange.from;
        int newVisibleTo = _newVisibleRange.from + _newVisibleRange.count - 1;

        // remove old out of visible cell
        List<int> reuseTags = new List<int>();
        List<int> newTags = new List<int>();
        for (int i = curVisibleFrom; i <= curVisibleTo; i++)
        {
            if (i < newVisibleFrom || i > newVisibleTo)
            {
                reuseTags.Add(i);
            }
        }

        // add new on to visible
        for (int i = newVisibleFrom; i <= newVisibleTo; i++)
        {
            if (i < curVisibleFrom || i > curVisibleTo)
            {
                newTags.Add(i);
            }
        }

        // Leaving cells are pooled before new ones are placed, so the new indices can reuse them
        // instead of instantiating the prefab.
        CollectReuseCell(reuseTags);
        ShowNewVisibleCell(newTags);

        _curVisibleRange = _newVisibleRange;
    }

    void CollectReuseCell(List<int> tags)
    {
        for (int i = 0; i < tags.Count; ++i)
        {
            UITableCell cell = RemoveInuseCell(tags[i]);
            if (cell != null)
            {
                AddReuseCell(cell);
            }
        }
    }

    void ShowNewVisibleCell(List<int> tags)
    {
        for (int i = 0; i < tags.Count; i++)
        {
            UITableCell cell = RemoveReuseCell();
            if (cell == null)
            {
                cell = CreateNewCell();
            }
            // Dictionary.Add throws on a repeated key. newTags holds only indices outside the
            // previous range, and those have no entry in the map.
            AddInuseCell(tags[i], cell);
            SetCellPosition(cell, tags[i]);
            CellRefreshWithIndex(cell, tags[i]);
        }
    }

    /// <summary>
    /// Instantiates the prefab under the content and pins its anchors and pivot to the top-left
    /// corner, so the offsets from CalcCellPosition (y negative downwards) place it. Its size is
    /// forced to cellSize.
    /// </summary>
    UITableCell CreateNewCell()
    {
        UITableCell celleScript = null;

        GameObject cellObj = (GameObject)GameObject.Instantiate(cellPrefab);
        cellObj.transform.SetParent(scrollRect.content, false);
        celleScript = cellObj.GetComponent<UITableCell>();
        celleScript.Init();
        RectTransform cellRect = cellObj.GetComponent<RectTransform>();
        cellRect.anchorMin = new Vector2(0, 1);
        cellRect.anchorMax = new Vector2(0, 1);
        cellRect.pivot = new Vector2(0, 1);
        cellRect.sizeDelta = new Vector2(cellSize.x, cellSize.y);
        return celleScript;
    }

    void SetCellPosition(UITableCell cell, int tag)
    {
        Vector2 pos = CalcCellPosition(tag);
        RectTransform rt = cell.gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = pos;
    }

    Vector2 CalcCellPosition(int tag)
    {
        float x = 0;
        float y = 0;
        if (scrollRect.horizontal == true)
        {
            x = padding.Left + (Mathf.Ceil((float)(tag + 1) / (float)numPerRowOrCol) - 1) * (cellSize.x + spacing.x);
            y = -(_cellAlignOffset + padding.Top + (tag % numPerRowOrCol) * (cellSize.y + spacing.y));
        }
        else
        {
            x = _cellAlignOffset + padding.Left + (tag % numPerRowOrCol) * (cellSize.x + spacing.x);
            y = -(padding.Top + (Mathf.Ceil((float)(tag + 1) / (float)numPerRowOrCol) - 1) * (cellSize.y + spacing.y));
        }
        return new Vector2(x, y);
    }

    UITableCell RemoveReuseCell()
    {
        UITableCell cell = null;
        if (_reuseCells.Count > 0)
        {
            // Oldest pooled cell first; null signals an empty pool, and the caller then creates a
            // new cell.
            cell = _reuseCells[0];
            _reuseCells.RemoveAt(0);
        }
        return cell;
    }

    void AddReuseCell(UITableCell cell)
    {
        if (_reuseCells != null)
        {
            _reuseCells.Add(cell);
            // Parked cells are not deactivated, only moved to (-1000, -1000) from the content's
            // top-left anchor.
            cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1000, -1000);
        }
    }

    UITableCell RemoveInuseCell(int tag)
    {
        UITableCell cell = null;
        // Returns null when the index has no cell; CollectReuseCell skips that case.
        if (_inuseCells != null && _inuseCells.ContainsKey(tag))
        {
            cell = _inuseCells[tag];
            _inuseCells.Remove(tag);

        }
        return cell;
    }

    void AddInuseCell(int tag, UITableCell cell)
    {
        if (_inuseCells != null)
        {
            _inuseCells.Add(tag, cell);
        }
    }

    UITableCell GetReuseCell()
    {
        UITableCell cell = RemoveReuseCell();

        return cell;
    }

    /// <summary>
    /// Returns a pooled cell or a bare prefab instance. Unlike CreateNewCell, it neither parents,
    /// initialises, anchors nor sizes the new object.
    /// </summary>
    UITableCell GetCanUseCell()
    {
        UITableCell cell = null;
        cell = GetReuseCell();
        if (cell == null)
        {
            GameObject cellObj = (GameObject)GameObject.Instantiate(cellPrefab);
            cell = cellObj.GetComponent<UITableCell>();
        }
        return cell;
    }

    void OnScrolling(Vector2 scrollRate)
    {
        // Scrolling an empty table schedules no work.
        if (_cellTotal <= 0)
            return;

        _isDirty = true;
    }

    /// <summary>
    /// Finds the first and last items whose cells overlap the viewport and returns them as a start
    /// and a count. Both scans walk indices from the front through CalcCellPosition, so the cost
    /// grows with the item count.
    /// </summary>
    Range CalcVisibleRange()
    {
        if (cellSize == Vector2.zero || _cellTotal == 0)
            return new Range(0, 0);

        float visibleFrom = 0;
        float visibleTo = 0;
        int visibleFromTag = 0;
        int visibleToTag = 0;

        if (scrollRect.horizontal == true)
        {
            Vector2 pos = scrollRect.content.anchoredPosition;
            // Scrolling moves the content left, so the negated x is the viewport's left edge in
            // content space.
            visibleFrom = -pos.x;
            visibleTo = visibleFrom + rectTransform.rect.width;

            for (int i = 0; i < _cellTotal; i++)
            {
                Vector2 cellPos = CalcCellPosition(i);
                // The first visible cell is the first one whose right edge passes the viewport's
                // left edge.
                if (cellPos.x + cellSize.x > visibleFrom)
                {
                    visibleFromTag = i;
                    break;
                }
            }
            for (int i = visibleFromTag; i < _cellTotal; i++)
            {
                Vector2 cellPos = CalcCellPosition(i);
                // Scanning stops at the first cell that starts beyond the right edge; the cell
                // before it ends the range.
                if (cellPos.x > visibleTo)
                {
                    break;
                }
                visibleToTag = i;
            }
        }
        else
        {
            // Cell y values run negative downwards, so the viewport spans from visibleFrom down to
            // visibleFrom minus its height.
            visibleFrom = -scrollRect.content.anchoredPosition.y;
            visibleTo = visibleFrom - rectTransform.rect.height;

            for (int i = 0; i < _cellTotal; i++)
            {
                Vector2 cellPos = CalcCellPosition(i);
                // The first visible cell is the first one whose bottom edge lies below the
                // viewport top.
                if (cellPos.y - cellSize.y < visibleFrom)
                {
                    visibleFromTag = i;
                    break;
                }
            }
            for (int i = visibleFromTag; i < _cellTotal; i++)
            {
                Vector2 cellPos = CalcCellPosition(i);
                // Stops at the first cell whose top lies below the viewport bottom.
                if (cellPos.y < visibleTo)
                {
                    break;
                }
                visibleToTag = i;
            }
        }
        return new Range(visibleFromTag, visibleToTag - visibleFromTag + 1);
    }
}
