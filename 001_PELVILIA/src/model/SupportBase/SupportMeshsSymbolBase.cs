/*
 * Defines the progress and completion event arguments used during support generation, and a
 * list-backed collection of mark meshes for one print model. Marks come from symbols: AddMark
 * registers a symbol in Symbols, builds its mesh through GenerateSymbolMesh, ties the mesh to
 * BelongModel and stores it. GenerateMarks runs AddMark for each symbol while raising progress
 * updates. GenerateSymbolMesh throws here, so a subclass has to override it before AddMark or
 * GenerateMarks can succeed. Marks are found again by proximity to a point and removed one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SupportLib.model.SupportBase;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportBase
{
    public class ProcessRateEventArgs : EventArgs
    {
        /// <summary>
        /// Percent of the work done, which GenerateMarks computes as at most 100.
        /// </summary>
        public uint ProcessPercentage { get; set; }

        public ProcessRateEventArgs(uint percent)
        {
            ProcessPercentage = percent;
        }
    }

    public class GenerateDoneEventArgs : EventArgs
    {
        public enum DoneEventCode{NoError, UserAbort, Error};

        public DoneEventCode DoneEvent { get; set; }
        public int ErrorCode { get; set; }

        public GenerateDoneEventArgs()
        {
 	        DoneEvent = DoneEventCode.NoError;
            ErrorCode = 0;
        }

        public GenerateDoneEventArgs( DoneEventCode code)
        {
 	        // ErrorCode keeps its default of 0.
 	        DoneEvent = code;
        }

        public GenerateDoneEventArgs(DoneEventCode code, int errorCode)
        {
 	        DoneEvent = code;
             ErrorCode = errorCode;
        }
    }

    public class SupportMeshsSymbolBase :ISupportMeshsCommon, ICollection<SupportModel>, ISupportSymbolMeshs
    {
        public MeshTypeCode MeshType { get; set; }

        //支撑模型
        protected List<SupportModel> _items = new List<SupportModel>();

        // the bank of all models
        protected List<PrintModel> _modelsList = null;

        public int multiBranchIdx;
        public int multiBranchCountTotal;
        public int multiBranchProcessStep = 1;

        public PrintModel BelongModel { get ; set; }
        public ISupportSymbols Symbols { get; set; }

        // for read support mesh information
        public List<SupportModel> ToList { get { return new List<SupportModel>(_items);}}

        // for generate callback amount
        public event ProcessRateEventHandler GenerateMeshsProcessRateUpdate;
        public event GenerateDoneEventHandler GenerateMeshsDone;

        // for trackbar refresh to observer indicator
        public STATUS Status { get; protected set; }
        public COMMAND Command { get; set; }

        protected IDraw drawer;
	    public void SetDrawer(IDraw newDrawer)
        {
            drawer = newDrawer;
        }

        public SupportMeshsSymbolBase(PrintModel model, ISupportSymbols symbols)
        {
            // This collection is of Mark type, whereas SupportMeshsBase uses Normal.
            MeshType = MeshTypeCode.Mark;
            BelongModel = model;
            Symbols = symbols;
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// An item is stored only if nothing already stored IsIdentical to it, and duplicates are
        /// dropped without notice.
        /// </summary>
        public virtual void Add(SupportModel item)
        {
            IEnumerable<SupportModel> matchob = from data in this
                                                where data.IsIdentical(item)
                                                select data;

            SupportModel generateditem = matchob.FirstOrDefault();
            if (generateditem == null)
            {
                _items.Add(item);
            }
        }

        public virtual void Add(List<SupportModel> items)
        {
            // Adopts the caller's list as storage without filtering duplicates.
            _items = items;
        }

        public virtual bool Remove(SupportModel item)
        {
            IEnumerable<SupportModel> matchob = from data in this
                                                where data.IsIdentical(item)
                                                select data;

            SupportModel generateditem = matchob.FirstOrDefault();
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
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public System.Collections.Generic.IEnumerator<SupportModel> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// generate the base type symbols
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public virtual SupportModel GenerateSymbolMesh(SupportSymbol symbol)
        {
            // The base implementation always throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The symbol is added to Symbols before the mesh is built; a throwing GenerateSymbolMesh
        /// leaves it registered. The mark is kept among the items.
        /// </summary>
        public virtual SupportModel AddMark(SupportSymbol symbol)
        {
            Symbols.Add(symbol);
            SupportModel generatedMark = GenerateSymbolMesh(symbol);
            generatedMark.parentModel = BelongModel;
            Add(generatedMark);
            return generatedMark;
        }

        /// <summary>
        /// generate support TST marks on model
        /// </summary>
        /// <returns></returns>
        public virtual List<SupportModel> GenerateMarks()
        {
            int count = 0;
            int totalMarks = Symbols.Count;
            // Progress is reported about 16 times. With 40 symbols, step is 40 / 16 = 2, so
            // reports fire after marks 1, 3, 5 and so on; the first is 1 / 40 * 100 = 2.5,
            // truncated to 2 percent. With fewer than 16 symbols, every mark reports, and with
            // none the loop does not run.
            int step = totalMarks >= 16 ? totalMarks / 16 : 1;
            foreach (SupportSymbol symbol in Symbols)
            {
                AddMark(symbol);
                if (count++ % step == 0 && GenerateMeshsProcessRateUpdate != null)
                    GenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)(count / (double)totalMarks * 100)));
            }

            // Returns the live backing list, not a copy.
            return _items;
        }

        public virtual SupportModel GetNearby(RHVector3 pointIn)
        {
            // Returns the first item in list order whose bounding-box center lies strictly within
            // 0.01 of the point, or null if none does. For example, a point 0.005 from a mark's
            // center matches.
            double distance = 0.01;
            foreach (var model in _items)
            {
                if (pointIn.Subtract(model.BoundingBox.Center).Length < distance)
                {
                    return model;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据传入的点来进行判断，删除该点附近的模型。
        /// </summary>
        /// <param name="pointIn"></param>
        public virtual void RemoveMark(RHVector3 pointIn)
        {
            // Only the first nearby mark is removed, and the symbol that produced it stays in
            // Symbols.
            SupportModel delTri = GetNearby(pointIn);
            if (delTri != null)
            {
                _items.Remove(delTri);
            }
        }

        /// <summary>
        /// 删除指定的支撑模型。
        /// </summary>
        /// <param name="symbolMesh"></param>
        public virtual void RemoveMark(SupportModel symbolMesh)
        {
             // List.Remove matches by Equals rather than IsIdentical, and Symbols is left
             // untouched.
             _items.Remove(symbolMesh);
        }

        public virtual void Translate(double moveX, double moveY, double moveZ)
        {
            foreach (var supModel in this)
            {
                supModel.Translate(moveX, moveY, moveZ);
            }
        }

        public virtual void RotateZ(double zRot)
        {
            foreach (var supModel in this)
            {
                // Rotation uses BelongModel as its reference, and each bounding box is refreshed
                // afterwards, which GetNearby needs because it compares against bounding-box
                // centers.
                supModel.RotateZ(BelongModel, zRot);
                supModel.UpdateBoundingBox();
            }
        }

        public bool Dirty { get; set; }

        public virtual void TaskAbort(object sender, EventArgs e)
        {
            Command = COMMAND.Abort;
        }

        protected virtual void OnGenerateMeshsProcessRateUpdate(object sender, ProcessRateEventArgs e)
        {
            // The event is raised only when a subscriber exists.
            if (GenerateMeshsProcessRateUpdate != null)
            {
                GenerateMeshsProcessRateUpdate(sender, e);
            }
        }

        protected virtual void OnGenerateMeshsDone(object sender, GenerateDoneEventArgs e)
        {
            if (GenerateMeshsDone != null)
            {
                GenerateMeshsDone(sender, e);
            }
        }
    }
}
