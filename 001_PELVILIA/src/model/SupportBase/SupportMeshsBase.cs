/*
 * Holds the support models built for one print model as a list-backed collection. It offers
 * duplicate-aware add and remove, bulk move and rotate, and progress and completion events for
 * generation. No support is built here: Generate only records the models list and refreshes the
 * owning model's bounding box. The other generation hooks return empty or unchanged results, so
 * subclasses supply the real work through the virtual members.
 */
using SupportLib.model.SupportBase;
using System;
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportBase
{
    public class SupportMeshsBase : ISupportMeshsCommon, ICollection<SupportModel>, ISupportMeshs
    {
        //支撑模型
        protected List<SupportModel> _items = new List<SupportModel>();

        // the bank of all models
        protected List<PrintModel> _modelsList = null;

        /// <summary>
        /// This is set only through SetDrawer, and nothing in this class draws with it.
        /// </summary>
        protected IDraw drawer;

        public MeshTypeCode MeshType { get; set; }

        public PrintModel BelongModel { get; set; }

        public ISupportSymbols Symbols { get; set; }

        /// <summary>
        /// Returns a copy, so changing the returned list leaves the collection unchanged, though
        /// the SupportModel objects themselves are shared.
        /// </summary>
        public List<SupportModel> ToList { get { return new List<SupportModel>(_items); } }

        // for generate callback amount
        public event ProcessRateEventHandler GenerateMeshsProcessRateUpdate;

        public event GenerateDoneEventHandler GenerateMeshsDone;

        public STATUS Status { get; protected set; }

        public COMMAND Command { get; set; }

        public SupportMeshsBase(PrintModel model, ISupportSymbols symbols)
        {
            MeshType = MeshTypeCode.Normal;
            BelongModel = model;
            Symbols = symbols;
        }

        public void SetDrawer(IDraw newDrawer)
        {
            drawer = newDrawer;
        }


        public int Count => _items.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// An item is stored only if no stored item IsIdentical to it, so duplicates by that test
        /// are silently dropped. Each add scans the whole list.
        /// </summary>
        public virtual void Add(SupportModel item)
        {
            var matchob = from data in this
                          where data.IsIdentical(item)
                          select data;

            var generateditem = matchob.FirstOrDefault();
            if (generateditem == null)
            {
                _items.Add(item);
            }
        }

        /// <summary>
        /// Replaces the backing list with the caller's list itself, without duplicate checks, so
        /// later changes through either reference affect both.
        /// </summary>
        public virtual void Add(List<SupportModel> items)
        {
            _items = items;
        }

        /// <summary>
        /// Removes the first stored item identical to the argument, which may be a different
        /// instance, and returns false when none matches.
        /// </summary>
        public virtual bool Remove(SupportModel item)
        {
            var matchob = from data in this
                          where data.IsIdentical(item)
                          select data;

            var generateditem = matchob.FirstOrDefault();
            return (generateditem != null) && _items.Remove(generateditem);
        }

        public virtual void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Unlike Add and Remove, this uses List.Contains, which relies on the items' Equals rather
        /// than IsIdentical.
        /// </summary>
        public bool Contains(SupportModel item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(SupportModel[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public SupportModel this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public System.Collections.Generic.IEnumerator<SupportModel> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// On Adjust Generate Supports
        /// </summary>
        /// <param name="modelsList"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public virtual List<SupportModel> OnAdjustGenerate(List<PrintModel> modelsList, SupportSymbol symbol)
        {
            List<SupportModel> newMeshs = new List<SupportModel>();
            return newMeshs;
        }

        /// <summary>
        /// Verify the support part
        /// </summary>
        /// <param name="supPart"></param>
        /// <returns></returns>
        public virtual SupportModel VerifySupPart(SupportModel supPart)
        {
            return supPart;
        }

        /// <summary>
        /// generate the support based on model
        /// </summary>
        /// <param name="allModelsList"></param>
        /// <returns></returns>
        public virtual List<SupportModel> Generate(List<PrintModel> allModelsList)
        {
            // Returns the live backing list, not a copy. When the models list is null or the
            // owning model has no originalModel, it returns before the bounding box update.
            _modelsList = allModelsList;
            if (_modelsList == null)
            {
                return _items;
            }
            if( BelongModel == null || BelongModel.originalModel == null)
            {
                return _items;
            }
            BelongModel.UpdateBoundingBox();

            return _items;
        }

        public virtual void Translate(double moveX, double moveY, double moveZ)
        {
            foreach (var supModel in this)
            {
                supModel.Translate(moveX, moveY, moveZ);
            }
        }

        /// <summary>
        /// 按中心轴进行旋转
        /// </summary>
        /// <param name="zRot"></param>
        public virtual void RotateZ(double zRot)
        {
            foreach (var supModel in this)
            {
                // Each support rotates with BelongModel as its reference and then refreshes its
                // bounding box.
                supModel.RotateZ(BelongModel, zRot);
                supModel.UpdateBoundingBox();
            }
        }

        public virtual void TaskAbort(object sender, EventArgs e)
        {
            // Its signature matches an event handler, and all it does is set Command to Abort.
            Command = COMMAND.Abort;
        }

        protected virtual void OnGenerateMeshsProcessRateUpdate(object sender, ProcessRateEventArgs e)
        {
            // Raising the event with no subscriber attached does nothing.
            GenerateMeshsProcessRateUpdate?.Invoke(sender, e);
        }

        protected virtual void OnGenerateMeshsDone(object sender, GenerateDoneEventArgs e)
        {
            GenerateMeshsDone?.Invoke(sender, e);
        }

        public bool Dirty { get; set; }
    }
}
