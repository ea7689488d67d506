/*
 * Builds the small marker meshes shown at cone support points. Each mark is a SupportModel tied to
 * the Mark reference mesh, placed at the symbol position and scaled by 0.08. A mark is kept only
 * when its bounding box stays at or above z = 0. GenerateMarks walks the shared symbol list,
 * reports progress about every sixteenth of it and stops on an abort. RemoveMark finds marks by
 * their bounding-box centre or by the mark object.
 */
using System.Collections.Generic;
using System.Linq;

using GLNKG;

using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCone
{
    public class SupportMeshsMark : SupportMeshsSymbolBase
    {
        private static int MODEL_SCALE = 15;
        private static int SUP_DIAMETER_DEFAULT = 4;
        private static double SCALE_FACTOR_DEFAULT = (double)SUP_DIAMETER_DEFAULT / (double)MODEL_SCALE;

        public SupportMeshsMark(PrintModel model, ISupportSymbols points) 
            : base(model, points)
        {
            MeshType = MeshTypeCode.Normal;
            BelongModel = model;
            Symbols = points;
        }

        // Add geometry to the parts list if it is not a duplicate
        //
        public override void Add(geom.SupportModel item)
        {
            var supPartList = from data in this
                              where data.IsIdentical(item) == true
                              select data;
            var supPart = supPartList.FirstOrDefault();

            if (supPart == null)
            {
                _items.Add(item);
            }
        }

        public override List<SupportModel> GenerateMarks()
        {
            int symCount = 0;   // To track symbol being created
            int totalCount = Symbols.Count;
            // With 40 symbols the divider is 2, so updates follow symbols 1, 3, 5 and so on, the
            // first reporting 1/40, truncated to 2 percent. Below 16 symbols every symbol reports.
            int divider = totalCount >= 16 ? totalCount / 16 : 1;   // To send progress updates after every 1/16th of symbols are created
            foreach (SupportSymbolCone tmp in Symbols)
            {
                AddMark(tmp);
                // An abort ends the run after AddMark has reported it, and is cleared for the next.
                if (Command == COMMAND.Abort) { Command = COMMAND.None; break; }
                if (symCount++ % divider == 0)
                {
                    OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)(((double)symCount / totalCount) * 100)));
                }
            }
            return _items;
        }

        public override geom.SupportModel GenerateSymbolMesh(SupportSymbol symbol)
        {
            // Returns a new mark mesh tied to the Mark reference mesh without placing it or adding
            // it to _items.
            return new geom.SupportModel(drawer) { originalModel = geom.SupportModel.ReferenceMesh.Mark };
        }

        public override geom.SupportModel AddMark(SupportSymbol symbol)
        {
            SupportSymbolCone tmp = (SupportSymbolCone)symbol;
            // With SupportSymbolConeList as the shared list, a symbol already stored at the same
            // Position is not added again. That keeps GenerateMarks' foreach over the same list
            // from seeing it change.
            Symbols.Add(tmp);

            
            return AddMark(BelongModel, tmp.Position);
        }

        private geom.SupportModel AddMark(PrintModel nearModel, RHVector3 supTouchWor)
        {
            geom.SupportModel sMark = new geom.SupportModel(drawer);
            sMark.originalModel = geom.SupportModel.ReferenceMesh.Mark;
            // On an abort no mark is kept: the done event reports UserAbort and null comes back,
            // and Command is left for the caller to reset.
            if (Command == COMMAND.Abort)
            {
                sMark.Clear();
                Status = STATUS.UserAbort;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return null;
            }

            sMark.parentModel = BelongModel;
            sMark.supType = (int)SupportType.MARK;
            // World coordinates are narrowed to float for Coord3D.
            sMark.Position = new Coord3D((float)supTouchWor.x, (float)supTouchWor.y, (float)supTouchWor.z);
            sMark.Scale = new Coord3D((float)0.08, (float)0.08, (float)0.08);
            sMark.UpdateBoundingBox();
            // A mark whose box reaches below z = 0 is cleared and dropped; null is returned and
            // nothing is stored.
            if (sMark.zMin < 0)
            {
                sMark.Clear();
                return null;
            }
            _items.Add(sMark);
            return sMark;
        }

        /// <summary>
        /// Remove a mark by RHVector3 clicked
        /// </summary>
        /// <param name="pointIn">The clicked point</param>
        public override void RemoveMark(RHVector3 pointIn)
        {
            // Only the first mark whose bounding-box centre lies within 0.01 of the point is
            // removed. The break stops the foreach right after _items has changed.
            double rmDist = 0.01;

            foreach (var item in _items)
            {
                if (pointIn.Subtract(item.BoundingBox.Center).Length < rmDist)
                {
                    _items.Remove(item);
                    break;
                }
            }
        }

        public override void RemoveMark(geom.SupportModel mark)
        {
            // Takes the mark object itself rather than a point.
            _items.Remove(mark);

        }
    }
}
