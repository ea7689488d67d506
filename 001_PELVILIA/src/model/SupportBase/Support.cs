/*
 * Keeps a print model's support points and the two mesh sets built from them, and relays their
 * progress, completion and abort signals to outside listeners. Symbols holds the points, while
 * Meshs builds support geometry and SymbolMeshs builds one marker mesh per point; both mesh sets
 * are built over the same Symbols instance and the parent's drawer. Editing methods change Symbols
 * and, when EditorType is User, the matching marker meshes, raising the add and remove events so
 * listeners can track each SupportModel. Each Generate method subscribes to one component's events
 * and ties AbortTask to its TaskAbort only for the length of the call, then unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PELVILIA.model.geom;

namespace PELVILIA.model.SupportBase
{
    public class Support
    {
        public const UInt16 Tag = 0xCBFF;
        public enum COMMAND : int
        {
            None = 0,
            Generate = 1,
            GeneratePoint = 2,
            GenerateMesh = 3,
            Abort = 4,
        }

        /// <summary>
        /// Decides whether symbol edits also create or delete marker meshes. AddMark and RemoveMark
        /// set it to User for the call and leave it at Normal afterwards, not at its earlier value.
        /// </summary>
        public PointEditModeCode EditorType { get; set; }

        /// <summary>
        /// Status of this object, separate from the namespace-level STATUS that the component
        /// collections report; the Generate methods translate one into the other.
        /// </summary>
        public enum STATUS : int
        {
            Idle = 0,
            GenPoint = 1,
            GenPointDone = 2,
            GenMesh = 3,
            GenMeshDone = 4,
            Done = 5,
            UserAbort = 6,
            Error = 7,
        }

        public enum MeshTypeCode : int
        {
            Normal = 0,
            Mark = 1,
        }
        /// <summary>
        /// Stays at GenPoint or GenMesh when a run ends in neither Done nor UserAbort.
        /// </summary>
        public STATUS Status { get; protected set; }
        public COMMAND Command { get; set; }
        public event ProcessRateEventHandler ProcessRateUpdate;
        public event GenerateDoneEventHandler GenerateSupportDone;
        public event SupportModelAddEventHandler SupportModelAddEvent;
        public event SupportModelRemoveEventHandler SupportModelRemoveEvent;
        /// <summary>
        /// Raised by OnAutoGenerateAbort. During a Generate call it carries the running component's
        /// TaskAbort; otherwise it reaches only outside subscribers.
        /// </summary>
        public event EventHandler AbortTask;

        #region member params
        public MeshTypeCode MeshType { get; set; }
        public PrintModel BelongModel { get; set; }

        public SupportSymbolsList Symbols { get; set; }
        public SupportMeshsBase Meshs { get; set; }
        public SupportMeshsSymbolBase SymbolMeshs { get; set; }
        #endregion

        #region constructor functions
        public Support(PrintModel parent)
        {
            BelongModel = parent;
            Symbols = new SupportSymbolsList(parent);
            Meshs = new SupportMeshsBase(parent, Symbols);
            Meshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Normal;
            Meshs.SetDrawer(parent.Drawer);
            SymbolMeshs = new SupportMeshsSymbolBase(parent, Symbols);
            SymbolMeshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Mark;
            SymbolMeshs.SetDrawer(parent.Drawer);
        }

        public virtual void SetDrawer(IDraw newDrawer)
        {
            this.Meshs.SetDrawer(newDrawer);
            this.SymbolMeshs.SetDrawer(newDrawer);

        }
        #endregion

        #region symbol editor functions
        public virtual bool AddWithCheckDistance(SupportSymbol symbol)
        {
            return this.Symbols.AddWithCheckDistance(symbol);
        }

        public virtual void AddPoint(SupportSymbol symbol)
        {
            this.Symbols.Add(symbol);
        }
        /// <summary>
        /// Adds the point and builds its marker mesh in one step; the add event carries the new
        /// marker, which is also returned.
        /// </summary>
        public virtual SupportModel AddMark(SupportSymbol symbol)
        {
            EditorType = PointEditModeCode.User;
            this.Symbols.Add(symbol);
            SupportModel mark = this.SymbolMeshs.AddMark(symbol);
            if (SupportModelAddEvent != null)
            {
                this.SupportModelAddEvent(mark);
            }
            EditorType = PointEditModeCode.Normal;
            return mark;
        }

        public virtual void AddSymbols(List<SupportSymbol> points)
        {
            this.Symbols.Add(points);
        }
        /// <summary>
        /// Symbols are always stored. Marker meshes and add events follow only when a caller has
        /// set EditorType to User before this call.
        /// </summary>
        public virtual void Add(List<SupportSymbol> points)
        {
            this.Symbols.Add(points);

            if (this.EditorType == PointEditModeCode.User)
            {
                SupportModel mark = null;
                foreach (SupportSymbol point in points)
                {
                    mark = this.SymbolMeshs.AddMark(point);
                    if (SupportModelAddEvent != null)
                    {
                        this.SupportModelAddEvent(mark);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the point by the centre of the marker's bounding box. The remove event fires even
        /// when no point lies near that centre.
        /// </summary>
        public virtual void RemoveMark(SupportModel supMark)
        {
            EditorType = PointEditModeCode.User;
            this.Remove(supMark.BoundingBox.Center);
            if (SupportModelRemoveEvent != null)
            {
                this.SupportModelRemoveEvent(supMark);
            }
            EditorType = PointEditModeCode.Normal;
        }

        /// <summary>
        /// When GetNearby finds nothing, neither the point nor any marker is removed. Otherwise the
        /// marker is deleted by position before the symbol, and only in User mode.
        /// </summary>
        private void Remove(RHVector3 pointIn)
        {
            SupportSymbol symbol = this.Symbols.GetNearby(pointIn);
            if (symbol != null)
            {
                if (EditorType == PointEditModeCode.User)
                {
                    this.SymbolMeshs.RemoveMark(pointIn);
                }
                this.Symbols.Remove(symbol);
            }
        }

        public virtual void Remove(SupportSymbol symbol)
        {
            this.Symbols.Remove(symbol);
        }

        /// <summary>
        /// Each mesh gets its remove event before its own Clear, so listeners receive the
        /// SupportModel while it still holds its data; each collection is emptied only after its
        /// loop.
        /// </summary>
        public virtual void Clear()
        {
            this.Symbols.Clear();
            foreach (SupportModel supMark in this.Meshs)
            {
                if (this.SupportModelRemoveEvent != null)
                {
                    this.SupportModelRemoveEvent(supMark);
                }
                supMark.Clear();
            }
            this.Meshs.Clear();
            foreach (SupportModel supMark in this.SymbolMeshs)
            {
                if (this.SupportModelRemoveEvent != null)
                {
                    this.SupportModelRemoveEvent(supMark);
                }
                supMark.Clear();
            }
            this.SymbolMeshs.Clear();
        }

        public virtual void ClearSymbols()
        {
            this.Symbols.Clear();
        }
        /// <summary>
        /// Same pattern as Clear, but points and marker meshes stay in place.
        /// </summary>
        public virtual void ClearMeshs()
        {
            foreach (SupportModel supMark in this.Meshs)
            {
                if (this.SupportModelRemoveEvent != null)
                {
                    this.SupportModelRemoveEvent(supMark);
                }
                supMark.Clear();
            }
            this.Meshs.Clear();
        }
        /// <summary>
        /// Removes marker meshes only; points and support meshes stay.
        /// </summary>
        public virtual void ClearMarks()
        {
            foreach (SupportModel supMark in this.SymbolMeshs)
            {
                if (this.SupportModelRemoveEvent != null)
                {
                    this.SupportModelRemoveEvent(supMark);
                }
                supMark.Clear();
            }
            this.SymbolMeshs.Clear();
        }
        #endregion

        /// <summary>
        /// Reads Symbols.Status as soon as GenerateAuto returns. Progress and completion from
        /// Symbols reach ProcessRateUpdate and GenerateSupportDone only while subscribed here.
        /// Removing with a new delegate works because delegates compare equal by target and method;
        /// without the removal a second run would forward every event twice.
        /// </summary>
        public virtual List<SupportSymbol> GenerateSymbolsAuto()
        {
            this.Status = STATUS.GenPoint;
            this.Symbols.GenerateAutoProcessRateUpdate += new ProcessRateEventHandler(OnProcessRateUpdate);
            this.Symbols.GenerateAutoDone += new GenerateDoneEventHandler(OnGenerateDone);
            this.AbortTask += new EventHandler(Symbols.TaskAbort);
            Symbols.GenerateAuto();
            if (Symbols.Status == PELVILIA.model.SupportBase.STATUS.Done)
            {
                this.Status = STATUS.GenPointDone;
            }
            else if (Symbols.Status == PELVILIA.model.SupportBase.STATUS.UserAbort)
            {
                this.Status = STATUS.UserAbort;
            }
            this.Symbols.GenerateAutoProcessRateUpdate -= new ProcessRateEventHandler(OnProcessRateUpdate);
            this.Symbols.GenerateAutoDone -= new GenerateDoneEventHandler(OnGenerateDone);
            this.AbortTask -= new EventHandler(Symbols.TaskAbort);
            return this.Symbols.ToList;

        }

        /// <summary>
        /// Add events are raised for the returned models only when the run reports Done, so an
        /// aborted run's result reaches no listener, though it is still returned.
        /// </summary>
        public virtual List<SupportModel> GenerateMeshs(List<PrintModel> modelsList)
        {
            this.Status = STATUS.GenMesh;
            this.Meshs.GenerateMeshsProcessRateUpdate += OnProcessRateUpdate;
            this.Meshs.GenerateMeshsDone += OnGenerateDone;
            this.AbortTask += new EventHandler(Meshs.TaskAbort);

            List<SupportModel> supModel = this.Meshs.Generate(modelsList);
            if (Meshs.Status == PELVILIA.model.SupportBase.STATUS.Done)
            {
                Status = STATUS.GenMeshDone;
                if (this.SupportModelAddEvent != null)
                {
                    foreach (SupportModel item in supModel)
                    {
                        this.SupportModelAddEvent(item);
                    }
                }
            }
            else if (Meshs.Status == PELVILIA.model.SupportBase.STATUS.UserAbort)
            {
                this.Status = STATUS.UserAbort;
            }

            this.Meshs.GenerateMeshsProcessRateUpdate -= OnProcessRateUpdate;
            this.Meshs.GenerateMeshsDone -= OnGenerateDone;
            this.AbortTask -= new EventHandler(Meshs.TaskAbort);
            return supModel;
        }
        /// <summary>
        /// Same sequence as GenerateMeshs, but builds marker meshes through
        /// SymbolMeshs.GenerateMarks, which takes no model list.
        /// </summary>
        public virtual List<SupportModel> GenerateMarkMeshs()
        {
            this.Status = STATUS.GenMesh;
            this.SymbolMeshs.GenerateMeshsProcessRateUpdate += OnProcessRateUpdate;
            this.SymbolMeshs.GenerateMeshsDone += OnGenerateDone;
            this.AbortTask += new EventHandler(SymbolMeshs.TaskAbort);

            List<SupportModel> supModel = this.SymbolMeshs.GenerateMarks();
            if (SymbolMeshs.Status == PELVILIA.model.SupportBase.STATUS.Done)
            {
                Status = STATUS.GenMeshDone;
                if (this.SupportModelAddEvent != null)
                {
                    foreach (SupportModel item in supModel)
                    {
                        this.SupportModelAddEvent(item);
                    }
                }
            }
            else if (SymbolMeshs.Status == PELVILIA.model.SupportBase.STATUS.UserAbort)
            {
                this.Status = STATUS.UserAbort;
            }

            this.SymbolMeshs.GenerateMeshsProcessRateUpdate -= OnProcessRateUpdate;
            this.SymbolMeshs.GenerateMeshsDone -= OnGenerateDone;
            this.AbortTask -= new EventHandler(SymbolMeshs.TaskAbort);
            return supModel;
        }

        #region Transformation functions
        /// <summary>
        /// Moves points, support meshes and markers by the same offset so they stay aligned.
        /// </summary>
        public virtual void Translate(double moveX, double moveY, double moveZ)
        {
            this.Symbols.Translate(moveX, moveY, moveZ);
            this.Meshs.Translate(moveX, moveY, moveZ);
            this.SymbolMeshs.Translate(moveX, moveY, moveZ);
        }
        /// <summary>
        /// Only the Z angle is passed on, applied to points, support meshes and markers alike.
        /// </summary>
        public virtual void Rotate(double xRot, double yRot, double zRot)
        {
            this.Symbols.RotateZ(zRot);

            this.Meshs.RotateZ(zRot);

            this.SymbolMeshs.RotateZ(zRot);
        }
        #endregion

        #region file function
        /// <summary>
        /// Only the points are written here; neither mesh set is saved.
        /// </summary>
        public virtual void Write(BinaryWriter w)
        {
            Symbols.Write(w);
        }

        /// <summary>
        /// Returns whatever Symbols.Read returns for the given symbol type and data length.
        /// </summary>
        public virtual int Read(BinaryReader r, SupportSymbol.SymbolType type, UInt32 dataLength)
        {
            return Symbols.Read(r, type, dataLength);
        }
        #endregion
        /// <summary>
        /// Attached to a component's progress event during generation; passes the original sender
        /// through so listeners see which component reported.
        /// </summary>
        public virtual void OnProcessRateUpdate(object sender, ProcessRateEventArgs e)
        {
            if (this.ProcessRateUpdate != null)
            {
                this.ProcessRateUpdate(sender, e);
            }
        }
        public virtual void OnGenerateDone(object sender, GenerateDoneEventArgs e)
        {
            if (this.GenerateSupportDone != null)
            {
                this.GenerateSupportDone(sender, e);
            }
        }

        protected virtual void OnSupportModelAddEvent(SupportModel supModel)
        {
            if (this.SupportModelAddEvent != null)
            {
                this.SupportModelAddEvent(supModel);
            }
        }

        protected virtual void OnSupportModelRemoveEvent(SupportModel supModel)
        {
            if (this.SupportModelRemoveEvent != null)
            {
                this.SupportModelRemoveEvent(supModel);
            }
        }
        /// <summary>
        /// Sets Command to Abort and raises AbortTask; during a Generate call that reaches the
        /// running component's TaskAbort. Nothing in this class sets Command back.
        /// </summary>
        public virtual void OnAutoGenerateAbort(object sender, EventArgs e)
        {
            Command = COMMAND.Abort;
            if (AbortTask != null)
            {
                AbortTask(sender, e);
            }
        }

    }
}
