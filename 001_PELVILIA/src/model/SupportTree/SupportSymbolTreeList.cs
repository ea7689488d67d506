/*
 * Keeps a model's tree-support symbols in the inherited _items list without duplicates. Add and
 * Remove both look for an entry with IsIdentical, so Remove can take out an equal stored entry
 * without being given the same object. AddWithCheckDistance always returns true without storing
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportTree
{
    using PELVILIA.model.geom;	
    /// <summary>
    ///  支撑树符号列表保存了所有的辅助支撑，包括树枝、树干、单点支撑
    /// </summary>
    public class SupportSymbolTreeList : SupportSymbolsList
    {
        /// <summary>
        /// A new list is built on every read, and later changes to it do not reach _items. A stored
        /// entry that is not a SupportSymbolTree makes the cast throw.
        /// </summary>
        public List<SupportSymbolTree> ToList
        {
            get
            {
                List<SupportSymbolTree> treeList = new List<SupportSymbolTree>();
                foreach (SupportSymbol p in _items)
                {
                    SupportSymbolTree point = (SupportSymbolTree)p;
                    treeList.Add(point);
                }
                return treeList;
            }
        }
        public SupportSymbolTreeList(PrintModel model) : base(model)
        {
            BelongModel = model;
        }

        /// <summary>
        /// 加入当前list中，若重复则不加入
        /// </summary>
        /// <param name="item"></param>
        public override void Add(SupportSymbol item)
        {
            IEnumerable<SupportSymbol> q = from data in this
                                           where data.IsIdentical(item)
                                           select data;
            SupportSymbol sup_tmp = q.FirstOrDefault();
            if (sup_tmp == null)
            {
                _items.Add(item);
            }
        }
        /// <summary>
        /// 自动检测增加一个支撑点
        /// </summary>
        /// <param name="symbol"></param>
        public override bool AddWithCheckDistance(SupportSymbol symbol)
        {
            return true;
        }

        /// <summary>
        /// 从当前列表中删除对应元素
        /// </summary>
        /// <param name="item"></param>
        public override bool Remove(SupportSymbol item)
        {
            // Only the first identical entry is removed, and the method returns false when none
            // matches.
            IEnumerable<SupportSymbol> q = from data in this
                 where data.IsIdentical(item)
                 select data;
            SupportSymbol sup_tmp = q.FirstOrDefault();
            if (sup_tmp != null)
            {
                return _items.Remove(sup_tmp);
            }
            return false;
        }
        public override ushort Tag => PELVILIA.MeshInOut.Format3ws.Tag.SupTree;
    }
}
