/*
 * Keeps the support points of one model in the base list _items and adds typed add, remove and
 * lookup on top of it. Add of a single point skips a point whose Position object is already
 * present. Add of a list replaces all contents. AddWithCheckDistance rejects a point within the
 * spacing limits of any stored point. GetNearby returns the first stored point within pick
 * tolerance.
 */
using GLNKG;
using System;
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportTree
{
    public class SupportPointTreeList : SupportBase.SupportSymbolsList
    {
        private static double MIN_V_DISTANCE_BETWEEN_SUP = 0.2;
        private static double MIN_H_DISTANCE_BETWEEN_SUP = 1.0;

        public List<SupportPointTree> ToList
        {
            get
            {
                List<SupportPointTree> ret = new List<SupportPointTree>();
                // Each stored symbol is cast, so a non-SupportPointTree in _items throws here.
                foreach (SupportBase.SupportSymbol item in _items)
                {
                    ret.Add((SupportPointTree)item);
                }
                return ret;
            }
        }
        public SupportPointTreeList(PrintModel parent) : base(parent)
        {
        }
        public void Add(SupportPointTree item)
        {
            // Duplicates are found through IsIdentical, so only a point sharing an existing
            // Position object is skipped.
            var identicalItems = ((IEnumerable<SupportBase.SupportSymbol>)this).Where(delegate (SupportBase.SupportSymbol data) { return data.IsIdentical(item); });
            var identicalItem = identicalItems.FirstOrDefault();
            if(identicalItem == null)
                _items.Add(item);
        }
        public void Add(List<SupportPointTree> points)
        {
            // A null list leaves the contents as they are. Any other list, even an empty one,
            // replaces them.
            if (points == null) return;
            _items.Clear();
            foreach (SupportPointTree tmpPoint in points)
            {
                _items.Add(tmpPoint);
            }
        }
        public bool Remove(SupportPointTree item)
        {
            return _items.Remove(item);
        }

        public bool Contains(SupportPointTree item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(SupportPointTree[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Searches in insertion order and returns the first match, or null when none is within
        /// tolerance.
        /// </summary>
        public override SupportBase.SupportSymbol GetNearby(RHVector3 pointIn)
        {
            foreach (SupportBase.SupportSymbol item in _items)
            {
                if (item.IsNearby(pointIn))
                    return item;
            }
            return null;
        }
        /// <summary>
        /// This is the same two-part test as SupportPointTree.IsCloseTo, but with thresholds
        /// supplied by the caller.
        /// </summary>
        private bool IsPointCloseToOthers(SupportPointTree point, double h_thresh, double v_thresh)
        {
            foreach (SupportPointTree item in _items)
            {
                if ((point.Position.Subtract(item.Position).Length < h_thresh) && 
                    (Math.Abs(point.Position.z - item.Position.z) < v_thresh))
                    return true;
            }
            return false;
        }
        public override bool AddWithCheckDistance(SupportBase.SupportSymbol item)
        {
            SupportPointTree point = (SupportPointTree)item;
            // For example, a new point 0.8 from a stored point and 0.1 higher is rejected, while
            // one 1.2 away is added.
            if (IsPointCloseToOthers(point, MIN_H_DISTANCE_BETWEEN_SUP, MIN_V_DISTANCE_BETWEEN_SUP))
                return false;
            _items.Add(point);
            return true;
        }
    }
}
