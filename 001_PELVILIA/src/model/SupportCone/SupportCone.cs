/*
 * Manages the cone supports of one print model. It keeps a list of cone symbols, which are contact
 * points with radii, the cone meshes built from them, and small marker meshes shown at each point.
 * The constructor gives the same symbol list to both mesh collections, so what is added or removed
 * here is what later generation reads. User edits switch EditorType to User for the length of a
 * call, and that mode makes Add and Remove also create or drop marker meshes. Each generation
 * method routes its collection's progress, done and abort events to this support only during the
 * call, then reports each returned mesh through OnSupportModelAddEvent.
 */
using System.Collections.Generic;
using System.Linq;

using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCone
{
    public class SupportCone : Support
    {
        public InternalSupportMode InternalSupport { get; set; }

        #region constructors and it's helper methods

        /// <summary>
        /// Both mesh collections receive the parent and the symbol list created just before them,
        /// so Symbols must be built first.
        /// </summary>
        public SupportCone(PrintModel parent)
            : base(parent)
        {
            BelongModel = parent;
            Symbols = new SupportSymbolConeList(parent);
            Meshs = new SupportMeshsCone(parent, Symbols);
            Meshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Normal;
            Meshs.SetDrawer(parent.Drawer);

            SymbolMeshs = new SupportMeshsMark(parent, Symbols);
            // SupportMeshsMark's constructor sets MeshType to Normal, so this assignment must come
            // after construction for the marks to be typed as Mark.
            SymbolMeshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Mark;
            SymbolMeshs.SetDrawer(parent.Drawer);
        }
        #endregion

        #region auto or user generate

        public override bool AddWithCheckDistance(SupportSymbol symbol)
        {
            SupportSymbolCone tmp = (SupportSymbolCone)symbol;
            return Symbols.AddWithCheckDistance(new SupportSymbolCone(tmp));
        }

        public override void AddPoint(SupportSymbol symbol)
        {
            SupportSymbolCone tmp = (SupportSymbolCone)symbol;
            // A copy is stored, not the caller's object. SupportSymbolConeList.Add drops it when a
            // stored symbol's Position compares equal with ==. The copy also leaves
            // DepthAdjustSelected false.
            Symbols.Add(new SupportSymbolCone(tmp));
        }

        public override geom.SupportModel AddMark(SupportSymbol symbol)
        {
            // User mode lasts only for this call, and afterwards the mode is set to Normal
            // whatever it was before.
            EditorType = PointEditModeCode.User;
            SupportSymbolCone tmp = (SupportSymbolCone)symbol;
            Symbols.Add(new SupportSymbolCone(tmp));
            // The mark is built from the caller's symbol, and SupportMeshsMark.AddMark adds that
            // symbol to the same shared list again. The result is null when the mark builder sees
            // an abort or the mark would reach below z = 0.
            var mark = SymbolMeshs.AddMark(symbol);
            OnSupportModelAddEvent(mark);
            EditorType = PointEditModeCode.Normal;
            return mark;
        }

        public override void AddSymbols(List<SupportSymbol> symbols)
        {
            Symbols.Add(symbols);
        }

        public override void Add(List<SupportSymbol> symbols)
        {
            // Unlike AddPoint, the caller's symbol objects go in without copying.
            Symbols.Add(symbols);

            // Marks are made only when EditorType is already User. In Normal mode symbols are
            // added silently and their marks come from GenerateMarkMeshs.
            if (EditorType == PointEditModeCode.User)
            {
                geom.SupportModel mark = null;
                foreach (var symbol in symbols)
                {
                    mark = SymbolMeshs.AddMark(symbol);
                    OnSupportModelAddEvent(mark);
                }
            }
        }

        public override void RemoveMark(geom.SupportModel supMark)
        {
            EditorType = PointEditModeCode.User;
            // The symbol is found by the mark's bounding-box centre, within 0.01 of the symbol
            // position. User mode makes Remove also delete the matching mark mesh before the
            // removal is announced.
            this.Remove(supMark.BoundingBox.Center);
            OnSupportModelRemoveEvent(supMark);
            EditorType = PointEditModeCode.Normal;
        }

        /// <summary>
        /// Remove a support symbol by RHVector3 clicked
        /// </summary>
        /// <param name="pointIn">The clicked point</param>
        private void Remove(geom.RHVector3 pointIn)
        {
            // Only the first symbol closer than 0.01 model units to the point is removed.
            double rmDist = 0.01;

            foreach (var sym in Symbols)
            {
                var symCon = (SupportSymbolCone)sym;

                if (pointIn.Subtract(symCon.Position).Length < rmDist)
                {
                    Symbols.Remove(sym);
                    if (EditorType == PointEditModeCode.User)
                        SymbolMeshs.RemoveMark(symCon.Position);
                    // Leaving right after the removal keeps the foreach from going on over a list
                    // it has just changed.
                    break;
                }
            }
        }

        public override void Remove(SupportSymbol symbol)
        {
            // The cast throws for any symbol type other than SupportSymbolCone. The mark is
            // removed by the symbol's position, and only in User mode.
            SupportSymbolCone tmp = (SupportSymbolCone)symbol;
            Symbols.Remove(symbol);
            if(EditorType == PointEditModeCode.User)
                SymbolMeshs.RemoveMark(tmp.Position);
        }

        public override void Clear()
        {
            // Clear points
            Symbols.Clear();
            
            // Clear support models
            foreach (var sm in Meshs)
            {
                // Each mesh is announced as removed before its geometry is cleared, and only then
                // is the list emptied; the marks below follow the same order.
                OnSupportModelRemoveEvent(sm);
                sm.Clear();
            }
            Meshs.Clear();
            
            // Clear marks
            foreach (var sm in SymbolMeshs)
            {
                OnSupportModelRemoveEvent(sm);
                sm.Clear();
            }
            SymbolMeshs.Clear();
        }

        public override void ClearSymbols()
        {
            // Only the symbol list is emptied; meshes and marks stay in place and no remove events
            // are raised.
            Symbols.Clear();
        }

        public override void ClearMeshs()
        {
            foreach (var sm in Meshs)
            {
                OnSupportModelRemoveEvent(sm);
                sm.Clear();
            }
            Meshs.Clear();
        }

        /// <summary>
        /// Removes specified support PART from supportParts.
        /// </summary>
        /// <param name="supPart"></param>
        public void RemoveMesh(geom.SupportModel supPart)
        {
            // VerifySupPart returns the stored mesh that IsIdentical to the argument, so the
            // event, Clear and removal act on that stored instance. A mesh with no match is
            // ignored.
            var target = Meshs.VerifySupPart(supPart);
            if (target != null)
            {
                OnSupportModelRemoveEvent(target);
                target.Clear();
                Meshs.Remove(target);
            }
        }

        public override void ClearMarks()
        {
            foreach (var mark in SymbolMeshs)
            {
                OnSupportModelRemoveEvent(mark);
                mark.Clear();
            }
            SymbolMeshs.Clear();
        }

        public override List<SupportSymbol> GenerateSymbolsAuto()
        {
            ((SupportSymbolConeList)Symbols).GenerateAutoProcessRateUpdate += new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            ((SupportSymbolConeList)Symbols).GenerateAutoDone += new GenerateDoneEventHandler(OnGenerateDone);
            // AbortTask reaches the symbol list only while GenerateAuto runs. Removing with new
            // delegate objects works because C# delegates compare by target and method.
            AbortTask += Symbols.TaskAbort;
            ((SupportSymbolConeList)Symbols).GenerateAuto();
            ((SupportSymbolConeList)Symbols).GenerateAutoProcessRateUpdate -= new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            ((SupportSymbolConeList)Symbols).GenerateAutoDone -= new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask -= Symbols.TaskAbort;
            // ToList builds a fresh list over the stored symbols, so changing it does not change
            // Symbols.
            return Symbols.ToList;
        }

        public List<geom.SupportModel> GenerateMeshs(List<PrintModel> modelsList)
        {
            ((SupportMeshsCone)Meshs).GenerateMeshsProcessRateUpdate += new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            ((SupportMeshsCone)Meshs).GenerateMeshsDone += new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask += Meshs.TaskAbort;
            var models =  ((SupportMeshsCone)Meshs).Generate(modelsList);
            // Generate returns the collection's whole item list, so every stored cone mesh is
            // announced, including any from earlier runs, not only new ones.
            foreach (var mod in models)
            {
                OnSupportModelAddEvent(mod);
            }
            ((SupportMeshsCone)Meshs).GenerateMeshsProcessRateUpdate -= new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            ((SupportMeshsCone)Meshs).GenerateMeshsDone -= new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask -= Meshs.TaskAbort;
            return models;
        }

        public void OnAdjustGenerateConeMesh(List<PrintModel> modelsList, SupportSymbol symbol)
        {
            // Builds one cone for the given symbol and announces only the first mesh, in list
            // order, whose own symbols include one IsIdentical to it. Only the done event is
            // forwarded here.
            bool added = false;

            ((SupportMeshsCone)Meshs).GenerateMeshsDone += new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask += Meshs.TaskAbort;
            var supModelList = ((SupportMeshsCone)Meshs).OnAdjustGenerate(modelsList,symbol);
            foreach (var supModel in supModelList)
            {
                // Each symbol in a mesh's SupportCone.Symbols must be a SupportSymbolCone, or the
                // foreach cast throws.
                foreach (SupportSymbolCone circularSymbol in supModel.SupportCone.Symbols)
                {
                    if (circularSymbol.IsIdentical(symbol))
                    {
                        OnSupportModelAddEvent(supModel);
                        added = true;
                        break;
                    }
                    
                }
                // The flag stops the outer loop as soon as the inner loop has found and announced
                // the match.
                if (added)
                    break;
            }
            ((SupportMeshsCone)Meshs).GenerateMeshsDone -= new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask -= Meshs.TaskAbort;
        }

        public override List<geom.SupportModel> GenerateMarkMeshs()
        {
            ((SupportMeshsMark)SymbolMeshs).GenerateMeshsProcessRateUpdate += new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            ((SupportMeshsMark)SymbolMeshs).GenerateMeshsDone += new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask += SymbolMeshs.TaskAbort;
            // GenerateMarks skips symbols whose mark would fall below z = 0, so the result can
            // hold fewer marks than Symbols holds symbols.
            var marks = ((SupportMeshsMark)SymbolMeshs).GenerateMarks();
            foreach (var mark in marks)
            {
                OnSupportModelAddEvent(mark);
            }
            ((SupportMeshsMark)SymbolMeshs).GenerateMeshsProcessRateUpdate -= new PELVILIA.model.SupportBase.ProcessRateEventHandler(OnProcessRateUpdate);
            ((SupportMeshsMark)SymbolMeshs).GenerateMeshsDone -= new GenerateDoneEventHandler(OnGenerateDone);
            AbortTask -= SymbolMeshs.TaskAbort;

            return marks;
        }
   

        #endregion
    }
}
