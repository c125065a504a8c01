// Stand-in for the EnhancedScroller plug-in (EnhancedUI.EnhancedScroller): plain, only what the game calls; builds every cell, no recycling.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
    }

    public class EnhancedScroller : MonoBehaviour
    {
        private readonly List<EnhancedScrollerCellView> _cells = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public float ScrollPosition { get; set; }

        public void ReloadData()
        {
            ClearAll();
            if (Delegate == null)
            {
                return;
            }
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                if (cell != null)
                {
                    if (cell.transform.parent != transform)
                    {
                        cell.transform.SetParent(transform);
                    }
                    _cells.Add(cell);
                }
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = Object.Instantiate(cellPrefab);
            cell.transform.SetParent(transform);
            return cell;
        }

        public void ClearAll()
        {
            foreach (EnhancedScrollerCellView cell in _cells)
            {
                if (cell != null)
                {
                    cell.transform.SetParent(null);
                    Object.Destroy(cell.gameObject);
                }
            }
            _cells.Clear();
        }
    }
}
