/*
 * Specialises Support for tree-shaped supports: the base constructor's collections are replaced
 * with tree versions, and a separate branch-point list with its own marker meshes is added. Tree
 * symbols pass through Symbols, SupportMeshsTree and SupportMeshsMark as in the base class, while
 * branch points live in Branchpoint and are drawn by PointMesh. The overrides keep the base
 * pattern of subscribing to a component's events for one call, but raise add and remove events
 * through the protected On methods and never touch Status. StartGenerateProcessUpdate and
 * EndGenerateProcessUpdate split that subscription so marker generation can span several calls.
 */
using System;
using System.Collections.Generic;

using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportTree
{
    public class SupportTree : Support
    {
        /// <summary>
        /// Total number of symbols expected in a multi-call marker run; read only by
        /// StartGenerateProcessUpdate, which copies it into SymbolMeshs, so it must be set before
        /// that call.
        /// </summary>
        public int symbolCreateCount;
        public InternalSupportMode InternalSupport { get; set; }
        public SupportPointTreeList Branchpoint { get; set; }
        public SupportPointTreeList Trunkpoint { get; set; }
        /// <summary>
        /// Marker meshes for Branchpoint, kept apart from SymbolMeshs so branch points and tree
        /// symbols can be cleared separately.
        /// </summary>
        public SupportMeshsSymbolBase PointMesh { get; set; }

        /// <summary>
        /// The base constructor has already built plain collections and set their drawers; these
        /// lines replace them, so every later call works on the tree types. Meshs and SymbolMeshs
        /// are again built over the one new Symbols list.
        /// </summary>
        public SupportTree(PrintModel parent)
            : base(parent)
        {
            BelongModel = parent;
            Symbols = new SupportSymbolTreeList(parent);
            Meshs = new SupportMeshsTree(parent, Symbols);
            Meshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Normal;
            Meshs.SetDrawer(parent.Drawer);
            SymbolMeshs = new SupportMeshsMark(parent, Symbols);
            SymbolMeshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Mark;
            SymbolMeshs.SetDrawer(parent.Drawer);

            Branchpoint = new SupportPointTreeList(parent);
            Trunkpoint = new SupportPointTreeList(parent);
            PointMesh = new SupportMeshsMark(parent, Branchpoint);
            PointMesh.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Mark;
            PointMesh.SetDrawer(parent.Drawer);
        }

        #region symbol editor functions
        /// <summary>
        /// Casts to SupportSymbolTree, so any other symbol type throws InvalidCastException, and
        /// stores a new SupportSymbolTree built from the argument rather than the caller's object.
        /// </summary>
        public override bool AddWithCheckDistance(SupportSymbol symbol)
        {
            SupportSymbolTree tree = (SupportSymbolTree)symbol;
            return Symbols.AddWithCheckDistance(new SupportSymbolTree(tree));
        }
        /// <summary>
        /// Hides the base AddPoint rather than overriding it: through a Support reference the base
        /// version runs and adds to Symbols instead. This one sets the caller's object to
        /// NormalPoint, keeps it in Branchpoint and returns its marker from PointMesh. EditorType
        /// is set to Normal at the end although it is not changed first.
        /// </summary>
        public SupportModel AddPoint(SupportSymbol symbol)
        {
            SupportPointTree cptTree = (SupportPointTree)symbol;
            cptTree.Type = SupportSymbol.SymbolType.NormalPoint;
            Branchpoint.Add(cptTree);
            PointMesh.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Mark;
            SupportModel mark = PointMesh.AddMark(symbol);
            OnSupportModelAddEvent(mark);
            EditorType = PointEditModeCode.Normal;
            return mark;
        }

        /// <summary>
        /// The stored symbol is a new SupportSymbolTree built from the argument, while the marker
        /// is built from the argument itself, so the two are different objects.
        /// </summary>
        public SupportModel AddTreeSymbol(SupportSymbol symbol)
        {
            EditorType = PointEditModeCode.User;
            SupportSymbolTree treeSymbol = (SupportSymbolTree)symbol;
            Symbols.Add(new SupportSymbolTree(treeSymbol));
            SymbolMeshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Mark;
            SupportModel mark = SymbolMeshs.AddMark(symbol);
            OnSupportModelAddEvent(mark);
            EditorType = PointEditModeCode.Normal;
            return mark;
        }
        public override void AddSymbols(List<SupportSymbol> symbols)
        {
            this.Symbols.Add(symbols);
        }
        /// <summary>
        /// As in the base class, markers and add events follow only when EditorType is already
        /// User.
        /// </summary>
        public override void Add(List<SupportSymbol> symbols)
        {
            this.Symbols.Add(symbols);

            if (this.EditorType == PointEditModeCode.User)
            {
                SupportModel mark = null;
                foreach (SupportSymbol symbol in symbols)
                {
                    mark = this.SymbolMeshs.AddMark(symbol);
                    OnSupportModelAddEvent(mark);
                }
            }
        }
        /// <summary>
        /// Overload with an extra argument, so it does not replace the base
        /// RemoveMark(SupportModel). The given symbol is removed directly, the marker is removed as
        /// an object, then any branch point near the marker's centre is dropped; the remove event
        /// fires in every case.
        /// </summary>
        public virtual void RemoveMark(SupportModel supMark, SupportSymbol sel_symbol)
        {
            EditorType = PointEditModeCode.User;
            if (sel_symbol != null)
            {
                this.Symbols.Remove(sel_symbol);
            }
            this.SymbolMeshs.RemoveMark(supMark);
            this.Remove(supMark.BoundingBox.Center);
            OnSupportModelRemoveEvent(supMark);
            EditorType = PointEditModeCode.Normal;
        }
        /// <summary>
        /// Drops at most one branch point within 0.01 of pointIn. For example a centre at (10, 5,
        /// 0) and a point at (10.005, 5, 0) are 0.005 apart, so that point goes, and in User mode
        /// its PointMesh marker too. The break right after the removal ends the foreach before it
        /// steps on over the changed list; any exception is swallowed.
        /// </summary>
        private void Remove(RHVector3 pointIn)
        {
            double tolerance = 0.01;
            try
            {
                foreach (SupportPointTree item in this.Branchpoint)
                {
                    if (pointIn.Subtract(item.Position).Length < tolerance)
                    {
                        Branchpoint.Remove(item);
                        if (this.EditorType == PointEditModeCode.User)
                        {
                            PointMesh.RemoveMark(item.Position);
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// A symbol that is not a SupportSymbolTree fails the cast before anything is removed, and
        /// the swallowed exception makes the call do nothing. In User mode the marker is found by
        /// the tree's RootPosition.
        /// </summary>
        public override void Remove(SupportSymbol symbol)
        {
            try
            {
                SupportSymbolTree tempSymbol = (SupportSymbolTree)symbol;
                this.Symbols.Remove(symbol);
                if (this.EditorType == PointEditModeCode.User)
                {
                    this.SymbolMeshs.RemoveMark(tempSymbol.RootPosition);
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Empties tree symbols, their markers, support meshes, branch points and branch markers,
        /// raising the remove event for each mesh before it is cleared.
        /// </summary>
        public override void Clear()
        {
            this.Symbols.Clear();
            foreach (SupportModel supMark in this.SymbolMeshs)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.SymbolMeshs.Clear();
            foreach (SupportModel supMark in this.Meshs)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.Meshs.Clear();
            this.Branchpoint.Clear();
            foreach (SupportModel supMark in this.PointMesh)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.PointMesh.Clear();
        }
        /// <summary>
        /// Unlike the base version, also drops branch points and their markers, but keeps the tree
        /// symbol markers in SymbolMeshs.
        /// </summary>
        public override void ClearSymbols()
        {
            this.Symbols.Clear();
            this.Branchpoint.Clear();
            foreach (SupportModel supMark in this.PointMesh)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.PointMesh.Clear();
        }
        /// <summary>
        /// Clears only branch points and their markers.
        /// </summary>
        public void ClearPoints()
        {
            this.Branchpoint.Clear();
            foreach (SupportModel supMark in this.PointMesh)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.PointMesh.Clear();
        }
        public override void ClearMeshs()
        {
            foreach (SupportModel supMark in this.Meshs)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.Meshs.Clear();
        }
        /// <summary>
        /// Resolves the given part through Meshs.VerifySupPart to the SupportModel to remove; when
        /// that yields null nothing changes.
        /// </summary>
        public void RemoveMesh(SupportModel supPart)
        {
            SupportModel supModel = this.Meshs.VerifySupPart(supPart);
            if (supModel != null)
            {
                OnSupportModelRemoveEvent(supModel);
                supModel.Clear();
                this.Meshs.Remove(supModel);
            }
        }
        /// <summary>
        /// Also clears branch points, so after this call no marker of either kind remains.
        /// </summary>
        public override void ClearMarks()
        {
            foreach (SupportModel supMark in this.SymbolMeshs)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.SymbolMeshs.Clear();
            this.Branchpoint.Clear();
            foreach (SupportModel supMark in this.PointMesh)
            {
                OnSupportModelRemoveEvent(supMark);
                supMark.Clear();
            }
            this.PointMesh.Clear();
        }
        #endregion
        /// <summary>
        /// Unlike the base version Status is not updated; the outcome is only in Symbols.Status.
        /// </summary>
        public override List<SupportSymbol> GenerateSymbolsAuto()
        {
            this.Symbols.GenerateAutoProcessRateUpdate += new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            this.Symbols.GenerateAutoDone += new GenerateDoneEventHandler(OnGenerateDone);
            this.AbortTask += new EventHandler(Symbols.TaskAbort);
            Symbols.GenerateAuto();
            this.Symbols.GenerateAutoProcessRateUpdate -= new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            this.Symbols.GenerateAutoDone -= new GenerateDoneEventHandler(OnGenerateDone);
            this.AbortTask -= new EventHandler(Symbols.TaskAbort);
            return this.Symbols.ToList;

        }
        /// <summary>
        /// Raises the add event for every returned model whatever the run's outcome, unlike the
        /// base version, which does so only on Done.
        /// </summary>
        public override List<SupportModel> GenerateMeshs(List<PrintModel> modelsList)
        {
            this.Meshs.GenerateMeshsProcessRateUpdate += OnProcessRateUpdate;
            this.Meshs.GenerateMeshsDone += OnGenerateDone;
            this.AbortTask += new EventHandler(Meshs.TaskAbort);

            List<SupportModel> supModel = this.Meshs.Generate(modelsList);
            foreach (SupportModel item in supModel)
            {
                OnSupportModelAddEvent(item);
            }
            this.Meshs.GenerateMeshsProcessRateUpdate -= OnProcessRateUpdate;
            this.Meshs.GenerateMeshsDone -= OnGenerateDone;
            this.AbortTask -= new EventHandler(Meshs.TaskAbort);
            return supModel;
        }
        /// <summary>
        /// Regenerates meshes around one symbol with no progress forwarding. Only the first
        /// returned model whose tree holds a symbol identical to the given one is announced; the
        /// two breaks stop both loops once it is found. The generated list is not returned.
        /// </summary>
        public void OnAdjustGenerateTreeMesh(List<PrintModel> modelsList, SupportSymbol symbol)
        {
            bool findMesh = false;
            this.Meshs.GenerateMeshsDone += OnGenerateDone;
            this.AbortTask += new EventHandler(Meshs.TaskAbort);

            List<SupportModel> supModel = this.Meshs.OnAdjustGenerate(modelsList, symbol);
            foreach (SupportModel item in supModel)
            {
                foreach (SupportSymbolTree modSymbol in item.SupportTree.Symbols)
                {
                    if (modSymbol.IsIdentical(symbol))
                    {
                        OnSupportModelAddEvent(item);
                        findMesh = true;
                        break;
                    }
                }
                if (findMesh)
                {
                    break;
                }
            }
            this.Meshs.GenerateMeshsDone -= OnGenerateDone;
            this.AbortTask -= new EventHandler(Meshs.TaskAbort);
        }
        /// <summary>
        /// Raises the add event for every returned marker whatever the outcome, and leaves Status
        /// unchanged.
        /// </summary>
        public override List<SupportModel> GenerateMarkMeshs()
        {
            this.SymbolMeshs.GenerateMeshsProcessRateUpdate += OnProcessRateUpdate;
            this.SymbolMeshs.GenerateMeshsDone += OnGenerateDone;
            this.AbortTask += new EventHandler(SymbolMeshs.TaskAbort);

            List<SupportModel> supModel = this.SymbolMeshs.GenerateMarks();
            foreach (SupportModel item in supModel)
            {
                OnSupportModelAddEvent(item);
            }
            this.SymbolMeshs.GenerateMeshsProcessRateUpdate -= OnProcessRateUpdate;
            this.SymbolMeshs.GenerateMeshsDone -= OnGenerateDone;
            this.AbortTask -= new EventHandler(SymbolMeshs.TaskAbort);
            return supModel;
        }

        /// <summary>
        /// Opens a marker run that may span several calls; EndGenerateProcessUpdate must follow, or
        /// the handlers stay attached and a later Start adds them a second time. The step is an
        /// eighth of the total, at least 1: with symbolCreateCount 20 it is 20 / 8 = 2 by integer
        /// division, with 5 it is 1.
        /// </summary>
        public void StartGenerateProcessUpdate()
        {
            this.SymbolMeshs.GenerateMeshsProcessRateUpdate += OnProcessRateUpdate;
            this.SymbolMeshs.GenerateMeshsDone += OnGenerateDone;
            this.AbortTask += new EventHandler(SymbolMeshs.TaskAbort);
            SymbolMeshs.multiBranchIdx = 0;
            SymbolMeshs.multiBranchCountTotal = symbolCreateCount;
            SymbolMeshs.multiBranchProcessStep = (SymbolMeshs.multiBranchCountTotal >= 8) ? SymbolMeshs.multiBranchCountTotal / 8 : 1;
        }
        /// <summary>
        /// Detaches exactly the three handlers that StartGenerateProcessUpdate attached.
        /// </summary>
        public void EndGenerateProcessUpdate()
        {
            this.SymbolMeshs.GenerateMeshsProcessRateUpdate -= OnProcessRateUpdate;
            this.SymbolMeshs.GenerateMeshsDone -= OnGenerateDone;
            this.AbortTask -= new EventHandler(SymbolMeshs.TaskAbort);
        }
    }
}
