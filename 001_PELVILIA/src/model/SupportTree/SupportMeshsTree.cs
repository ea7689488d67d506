/*
 * Builds triangle meshes for tree-style supports. Each support symbol becomes one SupportModel
 * whose mesh is made in local coordinates along +z and then placed by Position; branches are also
 * turned by orientation. Generate runs generateTreeMesh over the model's symbols, while
 * OnAdjustGenerate rebuilds a single branch after OnAdjustSupportTouchNormal has moved its root
 * along a depth-adjust normal. Every shape is assembled from AddTopSphere (upper hemisphere),
 * AddTree (tapered wall plus base disc) and, for branches, AddBtmSphere (lower hemisphere), all
 * writing into the model's ActiveModel. Results accumulate in the inherited _items list, and
 * Status plus the base-class events report progress, abort and completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model;
using PELVILIA.model.geom;
using PELVILIA.model.SupportTree;
using PELVILIA.model.SupportBase;
using ModelLib.Common;


namespace PELVILIA.model.SupportTree
{
    public class SupportMeshsTree : SupportMeshsBase
    {
        /// <summary>
        /// Gives dphi = π/24, that is 7.5° bands; the top hemisphere uses 12 of these bands, and
        /// the bottom loop runs all 24 but emits triangles only in the last 12.
        /// </summary>
        private const int num_phi = 24;      /** Number of latitude divisions. */
        /// <summary>
        /// Used only as the ring loop count in AddBtmSphere, whose step comes from num_sides; both
        /// are 48, so 48 steps of 7.5° close the ring at 2π.
        /// </summary>
        private const int num_theta = 48;    /** Number of longitude divisions. */

        /// <summary>
        /// Sets the sector count of every ring, so each cylinder from AddTree gets 48 base-disc
        /// triangles and 96 wall triangles.
        /// </summary>
        private const int num_sides = 48;

        /// <summary>
        /// This is π/4 radians, or 45°, the largest angle from rotateModel for which a branch is
        /// not flagged.
        /// </summary>
        private const double refAngle45 = 0.7854;
        #region
        /// <summary>
        /// Besides handing model and symbols to the base constructor, it assigns BelongModel and
        /// Symbols here as well and marks the mesh type as Normal.
        /// </summary>
        public SupportMeshsTree(PrintModel model, ISupportSymbols symbols) : base(model, symbols)
        {
            MeshType = MeshTypeCode.Normal;
            BelongModel = model;
            Symbols = symbols;
        }
        #endregion
        /// <summary>
        /// An item is dropped without notice when an entry already matches it on Position,
        /// originalModel and trans as compared by ==. The generators in this class call _items.Add
        /// directly, so their models skip this check.
        /// </summary>
        public override void Add(SupportModel item)
        {
            var query = from data in this where (data.Position == item.Position && data.originalModel == item.originalModel && data.trans == item.trans) select data;
            var limitData = query.FirstOrDefault();
            if (limitData == null)
                _items.Add(item);
        }
        /// <summary>
        /// Returns the first stored model whose IsIdentical accepts supPart, or null when none
        /// does; the list is left unchanged.
        /// </summary>
        public override SupportModel VerifySupPart(SupportModel supPart)
        {
            var query = from data in this where data.IsIdentical(supPart) select data;
            var limitData = query.FirstOrDefault();
            return limitData;
        }
        public RHVector3 ScaleVector(RHVector3 vector, double length)
        {
            // The factor is length divided by the current length, so (3, 0, 4) with length 10
            // gives a factor of 2 and returns (6, 0, 8) as a new vector.
            double Sca_fac = length / (vector.Length);
            return new RHVector3((vector.x * Sca_fac), (vector.y * Sca_fac), (vector.z * Sca_fac));
        }
        /// <summary>
        /// Returns a new branch symbol whose root is pushed along DepthAdjustNor by RadiusTop ×
        /// DepthAdjust, with the tip kept in place. The radii and DepthAdjust are copied over; the
        /// symbol passed in is not modified here.
        /// </summary>
        public SupportSymbolTree OnAdjustSupportTouchNormal(SupportSymbolTree origSymbol)
        {
            SupportSymbolTree TreeSymbol = null;
            // Example: RadiusTop 0.5 and DepthAdjust 2 give a shift of 1, so the root moves one
            // unit along the normal.
            double distance = origSymbol.RadiusTop * origSymbol.DepthAdjust;
            RHVector3 Depthadjustnor = origSymbol.DepthAdjustNor;
            Depthadjustnor = ScaleVector(Depthadjustnor, distance);
            RHVector3 rootAdjustedPosition = origSymbol.RootPosition.Add(Depthadjustnor);
            RHVector3 tip = origSymbol.Position;
            double len = rootAdjustedPosition.Distance(tip);
            // A point straight above the adjusted root, at the same distance as the tip, which
            // serves as a vertical reference for the branch.
            RHVector3 adjRootPosition = new RHVector3(rootAdjustedPosition.Add(new RHVector3(0, 0, len)));
            // Points from the adjusted root to the tip, and len is its length; callers use that
            // length as the mesh height.
            RHVector3 dir = new RHVector3(tip.Subtract(rootAdjustedPosition));
            double topRadius = origSymbol.RadiusTop;
            double baseRadius = origSymbol.RadiusBase;
            TreeSymbol = new SupportSymbolTree(rootAdjustedPosition, adjRootPosition, tip, dir
                , topRadius, baseRadius, len);
            // The type is always set to TreeBranch, so the TreeBranch checks in the callers always
            // pass for symbols made here.
            TreeSymbol.Type = SupportSymbol.SymbolType.TreeBranch;
            TreeSymbol.DepthAdjust = origSymbol.DepthAdjust;
            return TreeSymbol;
        }
        /// <summary>
        /// Regenerates one branch from an adjusted symbol and appends it to _items, returning the
        /// whole list rather than just the new model. symbol must be a SupportSymbolTree, or the
        /// casts throw InvalidCastException.
        /// </summary>
        public override List<SupportModel> OnAdjustGenerate(List<PrintModel> modelsList, SupportSymbol symbol)
        {
            SupportModel treeSupModel = new SupportModel(drawer);
            SupportSymbolTree TreeSymbol = OnAdjustSupportTouchNormal((SupportSymbolTree)symbol);
            
            // The mesh is built with its base at the origin and its top at (0, 0, Length). Per
            // branch this gives 1152 triangles for each hemisphere and 144 for the wall and disc.
            RHVector3 vBtm = new RHVector3(0, 0, 0);
            if (TreeSymbol.Type == SupportSymbol.SymbolType.TreeBranch)
            {
                RHVector3 vTop = new RHVector3(0, 0, TreeSymbol.Length);
                treeSupModel.supType = (ushort)(ModelSupportBitMask.Support | ModelSupportBitMask.TreeBranch);
                AddTopSphere(treeSupModel, vTop, TreeSymbol.RadiusTop);
                AddTree(treeSupModel, vTop, TreeSymbol.RadiusTop, TreeSymbol.RadiusBase);
                AddBtmSphere(treeSupModel, vBtm, TreeSymbol.RadiusBase);
                
                // The mesh's local origin is placed at the adjusted symbol's Position, and
                // orientation then carries the +z axis onto Direction.
                treeSupModel.Position = new Coord3D((float)(TreeSymbol.Position.x), (float)(TreeSymbol.Position.y), (float)(TreeSymbol.Position.z));

                treeSupModel.orientation = TreeSymbol.Direction;
                

                // The angle returned by rotateModel decides the error flag. For example, 0.5 rad
                // (about 29°) clears it, while 1.0 rad or any negative value sets it.
                double angle_l1_lo = treeSupModel.rotateModel();
                if (angle_l1_lo >= 0 && angle_l1_lo <= refAngle45)
                {
                    treeSupModel.ActiveModel.branchSupError = false;
                }
                else
                {
                    treeSupModel.ActiveModel.branchSupError = true;
                }
                // The original symbol, not the adjusted copy, is the one stored on the model. Its
                // DepthAdjustSelected is cleared while the model's selectedDepthAdjust is set.
                SupportSymbolTree origSymbol = (SupportSymbolTree)symbol;
                origSymbol.DepthAdjustSelected = false;
                treeSupModel.SupportTree.Symbols.Add(origSymbol);
                treeSupModel.ActiveModel.selectedDepthAdjust = true;
                _items.Add(treeSupModel);
            }
            // The done event is raised before the owning model's bounding box is updated.
            OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
            BelongModel.UpdateBoundingBox();
            return _items;
        }
        /// <summary>
        /// 计算树形支撑网格
        /// </summary>
        /// <param name="modelsList"></param>
        /// <returns>支撑网格列表</returns>
        public override List<SupportModel> Generate(List<PrintModel> modelsList)
        {
            _modelsList = modelsList;
            if (_modelsList == null) return _items;
            if (BelongModel == null || (BelongModel.originalModel == null))
            {
                return _items;
            }
            generateTreeMesh();
            BelongModel.UpdateBoundingBox();
            return _items;
        }
        /// <summary>
        /// Builds one SupportModel per symbol in Symbols order, then reports progress and
        /// completion. It always returns 0; the outcome is carried by Status and the done event
        /// code.
        /// </summary>
        private int generateTreeMesh()
        {
            RHVector3 vBtm = new RHVector3(0, 0, 0);
            RHVector3 vTop = null;
            // With no symbols, completion is still signalled, so listeners waiting on the done
            // event are not left hanging.
            if ((BelongModel == null) || Symbols.Count == 0)
            {
                Status = STATUS.Done;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
                return 0;
            }
            Status = STATUS.Busy;
            int symbolscnt = 2 * Symbols.Count;
            int i = 0;
            // The foreach casts every symbol to SupportSymbolTree, so any other symbol type throws
            // here.
            foreach (SupportSymbolTree item in Symbols)
            {
                // Abort is checked only at the start of each symbol, and models built before the
                // abort stay in _items.
                if (this.Command == COMMAND.Abort) break;
                SupportModel treeSupModel = new SupportModel(drawer);
                // A trunk gets a top hemisphere and a cylinder from z 0 up to TopPosition.z, with
                // no bottom hemisphere; AddTree's base disc closes it at z 0. It is placed at
                // TopPosition's x and y with z 0 and is not rotated.
                if (item.Type == SupportSymbol.SymbolType.TreeTrunk)
                {
                    treeSupModel.supType = (ushort)(ModelSupportBitMask.Support | ModelSupportBitMask.TreeTrunk);
                    AddTopSphere(treeSupModel, new RHVector3(0, 0, item.TopPosition.z), item.RadiusTop);
                    AddTree(treeSupModel, new RHVector3(0, 0, item.TopPosition.z), item.RadiusTop, item.RadiusBase);
                    treeSupModel.Position = new Coord3D((float)(item.TopPosition.x), (float)(item.TopPosition.y)
                        , (float)(0));
                }
                if (item.Type == SupportSymbol.SymbolType.TreeBranch)
                {
                    // A branch uses the depth-adjusted copy for its geometry, while the unadjusted
                    // symbol is the one stored on the model below.
                    SupportSymbolTree itemTree = OnAdjustSupportTouchNormal(item);
                    vTop = new RHVector3(0, 0, itemTree.Length);

                    treeSupModel.supType = (ushort)(ModelSupportBitMask.Support | ModelSupportBitMask.TreeBranch);
                    AddTopSphere(treeSupModel, vTop, itemTree.RadiusTop);
                    AddTree(treeSupModel, vTop, itemTree.RadiusTop, itemTree.RadiusBase);
                    AddBtmSphere(treeSupModel, vBtm, itemTree.RadiusBase);
                    treeSupModel.Position = new Coord3D((float)(itemTree.Position.x), (float)(itemTree.Position.y)
                        , (float)(itemTree.Position.z));
                    treeSupModel.orientation = itemTree.Direction;
                    double angle_l1_lo = treeSupModel.rotateModel();
                    if (angle_l1_lo >= 0 && angle_l1_lo <= refAngle45)
                    {
                        treeSupModel.ActiveModel.branchSupError = false;
                    }
                    else
                    {
                        treeSupModel.ActiveModel.branchSupError = true;
                    }
               }

                // Every symbol counts two, whatever its type; a symbol that is neither trunk nor
                // branch still yields a model with an empty mesh.
                i += 2;
                treeSupModel.SupportTree.Symbols.Add(item);
                _items.Add(treeSupModel);
            }
            // After an abort, i is smaller. For example, 10 symbols aborted after 4 give 8 × 50 /
            // 20 = 20.
            symbolscnt = 2 * Symbols.Count;
            if (symbolscnt == 0)
            {
                symbolscnt = 1;
            }
            // Progress is i × 50 / (2 × Count), with two parts counted per symbol. After all
            // symbols i equals 2 × Count, so 10 symbols give 20 × 50 / 20 = 50.
            OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)((i * 50) / symbolscnt)));
            if (this.Command == COMMAND.Abort)
            {
                // Command is reset so the next generation is not aborted at once.
                this.Command = COMMAND.None;
                Status = STATUS.UserAbort;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return 0;
            }
            Status = STATUS.Done;
            OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
            return 0;
        }
        /// <summary>
        /// Adds the upper hemisphere centred at center as 12 bands of 48 quads, each quad split
        /// into two triangles. It starts at the pole (center.z + radius) and ends at the equator
        /// ring in the plane of center, where it meets the top ring of AddTree when the radii
        /// match.
        /// </summary>
        private void AddTopSphere(SupportModel treesupportmodel, RHVector3 center, double radius)
        {
            double phi, theta;
            double dphi = Math.PI / num_phi;
            double dtheta = (Math.PI + Math.PI) / num_sides;

            phi = 0;
            /* start location for phi */
            double zOffset = radius * Math.Cos(phi);
            // At phi = 0 the ring is a single point at center.z + radius.
            double ringRadius = radius * Math.Sin(phi);
            /* generate a quad for all theta */
            for (int j = 0; j < num_phi / 2; ++j)
            {
                // Each step lowers the band by π/24; after 12 steps phinext reaches π/2, where
                // zOffsetNext is 0 and ringRadiusNext equals radius.
                double phinext = phi + dphi;
                double zOffsetNext = radius * Math.Cos(phinext);
                double ringRadiusNext = radius * Math.Sin(phinext);
                theta = 0;
                /* start location for theta */
                RHVector3 v0 = new RHVector3(center.x + ringRadius * Math.Cos(theta), center.y + ringRadius * Math.Sin(theta), center.z + zOffset);
                RHVector3 v1 = new RHVector3(center.x + ringRadiusNext * Math.Cos(theta), center.y + ringRadiusNext * Math.Sin(theta), center.z + zOffsetNext);
                // At theta = 0 the points v0 and v1 are repeated as vx1 and vx3 after 48 steps, so
                // the ring closes.
                for (int i = 0; i < num_sides; ++i)
                {
                    double thetanext = theta + dtheta;

                    RHVector3 vx1 = new RHVector3(center.x + ringRadius * Math.Cos(thetanext), center.y + ringRadius * Math.Sin(thetanext), center.z + zOffset);
                    RHVector3 vx3 = new RHVector3(center.x + ringRadiusNext * Math.Cos(thetanext), center.y + ringRadiusNext * Math.Sin(thetanext), center.z + zOffsetNext);
                    // The two triangles (v0, v1, vx3) and (v0, vx3, vx1) share the diagonal
                    // v0–vx3, and both keep the same winding. In the first band v0 and vx1 are
                    // both the pole.
                    TopoVertex topoVertex0 = treesupportmodel.ActiveModel.addVertex(v0);
                    TopoVertex topoxvertex1 = treesupportmodel.ActiveModel.addVertex(v1);
                    TopoVertex topoxvertex3 = treesupportmodel.ActiveModel.addVertex(vx3);
                    TopoTriangle treeTriangle = new TopoTriangle(topoVertex0, topoxvertex1, topoxvertex3);
                    treesupportmodel.ActiveModel.AddTriangle(treeTriangle);
                    topoVertex0 = treesupportmodel.ActiveModel.addVertex(v0);
                    topoxvertex1 = treesupportmodel.ActiveModel.addVertex(vx3);
                    var topoxvertex2 = treesupportmodel.ActiveModel.addVertex(vx1);
                    treeTriangle = new TopoTriangle(topoVertex0, topoxvertex1, topoxvertex2);
                    treesupportmodel.ActiveModel.AddTriangle(treeTriangle);

                    theta = thetanext;
                    v0 = vx1;
                    v1 = vx3;
                }
                phi = phinext;
                zOffset = zOffsetNext;
                ringRadius = ringRadiusNext;
            }
        }
        /*
         * AddBtmSphere(). Generate the lower half of a sphere located at center with given radius, and add it to the given list of faces.
         */
        private void AddBtmSphere(SupportModel treesupportmodel, RHVector3 center, double radius)
        {
            double phi, theta;
            double dphi = Math.PI / num_phi;
            double dtheta = (Math.PI + Math.PI) / num_sides;

            phi = 0;
            /* start location for phi */
            double r = radius * Math.Cos(phi);
            double R = radius * Math.Sin(phi);
            /* generate a quad for all theta */
            for (int j = 0; j < num_phi; ++j)
            {
                double phinext = phi + dphi;
                double nextr = radius * Math.Cos(phinext);
                double nextR = radius * Math.Sin(phinext);
                theta = 0;
                /* start location for theta */
                RHVector3 v0 = new RHVector3(center.x + r * Math.Cos(theta), center.y - r * Math.Sin(theta), center.z - R);
                RHVector3 v1 = new RHVector3(center.x + nextr * Math.Cos(theta), center.y - nextr * Math.Sin(theta), center.z - nextR);
                // Bands below 12 still compute their rings but add nothing, so only the half below
                // center is meshed.
                for (int i = 0; i < num_theta; ++i)
                {
                    double thetanext = theta + dtheta;

                    RHVector3 vx1 = new RHVector3(center.x + r * Math.Cos(thetanext), center.y - r * Math.Sin(thetanext), center.z - R);
                    RHVector3 vx3 = new RHVector3(center.x + nextr * Math.Cos(thetanext), center.y - nextr * Math.Sin(thetanext), center.z - nextR);
                    // Only bands 12 to 23 emit triangles, which covers phi from 90° to 180°. In
                    // this range the ring radius runs from 0 to minus the radius and the depth
                    // below center from radius back to 0; y is mirrored with z to keep the winding.
                    if (j >= 12)
                    {
                        TopoVertex topoVertex0 = treesupportmodel.ActiveModel.addVertex(v0);
                        TopoVertex topoxvertex1 = treesupportmodel.ActiveModel.addVertex(v1);
                        TopoVertex topoxvertex3 = treesupportmodel.ActiveModel.addVertex(vx3);
                        TopoTriangle treeTriangle = new TopoTriangle(topoVertex0, topoxvertex1, topoxvertex3);
                        treesupportmodel.ActiveModel.AddTriangle(treeTriangle);

                        topoVertex0 = treesupportmodel.ActiveModel.addVertex(v0);
                        topoxvertex1 = treesupportmodel.ActiveModel.addVertex(vx3);
                        topoxvertex3 = treesupportmodel.ActiveModel.addVertex(vx1);
                        treeTriangle = new TopoTriangle(topoVertex0, topoxvertex1, topoxvertex3);
                        treesupportmodel.ActiveModel.AddTriangle(treeTriangle);
                    }
                    theta = thetanext;
                    v0 = vx1;
                    v1 = vx3;
                }
                phi = phinext;
                r = nextr;
                R = nextR;
            }
        }
        /// <summary>
        /// Adds a tapered cylinder whose top ring of radius1 lies at end_point and whose base ring
        /// of radius2 lies at center, together with a flat disc filling the base ring. The top ring
        /// is left open for AddTopSphere to close.
        /// </summary>
        private void AddTree(SupportModel treesupportmodel, RHVector3 end_point, double radius1, double radius2)
        {
            RHVector3 p1, p2, q1, q2;
            RHVector3 center = null;                             ///* Calc the theta start and step resolution */
            TopoVertex vstart0, vstart2, vstart1;
            TopoTriangle surface0;
            double theta = 0;
            double dtheta = (Math.PI + Math.PI) / num_sides;

            /* location at theta = 0  */
            for (int i = 0; i < num_sides; ++i)
            {
                /* generate the two vertexes at location and rotate through theta */
                double x = radius1 * Math.Cos(theta);
                double y = radius1 * Math.Sin(theta);

                p1 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
                theta += dtheta;
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                p2 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
            }
            // center depends on supType, so callers must set supType to the trunk or branch mask
            // first; any other value leaves center null for the loops below.
            if (treesupportmodel.supType == (ushort)(ModelSupportBitMask.Support | ModelSupportBitMask.TreeTrunk))
            {
                center = new RHVector3(end_point.x, end_point.y, 0);
            }
            else if (treesupportmodel.supType == (ushort)(ModelSupportBitMask.Support | ModelSupportBitMask.TreeBranch))
            {
                center = new RHVector3(0, 0, 0);
            }
            // The base disc is a fan of 48 triangles around center, with vertices in the order
            // center, q2, q1.
            theta = 0;
            /* location at theta = 0  */
            for (int i = 0; i < num_sides; ++i)
            {
                /* generate the two vertexes at location and rotate through theta */
                double x = radius2 * Math.Cos(theta);
                double y = radius2 * Math.Sin(theta);

                q1 = new RHVector3(center.x + x, center.y + y, center.z);
                theta += dtheta;
                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                q2 = new RHVector3(center.x + x, center.y + y, center.z);
                /* make a triangle for the surface */
                vstart0 = treesupportmodel.ActiveModel.addVertex(center);
                vstart2 = treesupportmodel.ActiveModel.addVertex(q2);
                vstart1 = treesupportmodel.ActiveModel.addVertex(q1);
                surface0 = new TopoTriangle(vstart0, vstart2, vstart1);
                treesupportmodel.ActiveModel.AddTriangle(surface0);
            }
            // Each sector joins p1–p2 on the top ring with q1–q2 on the base ring, and both rings
            // use the same theta, so the wall has no twist.
            theta = 0;
            /* Generate the quad surface */
            for (int i = 0; i < num_sides; ++i)
            {
                double x = radius1 * Math.Cos(theta);
                double y = radius1 * Math.Sin(theta);

                p1 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);

                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);

                q1 = new RHVector3(center.x + x, center.y + y, center.z);
                theta += dtheta;
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                p2 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);

                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                q2 = new RHVector3(center.x + x, center.y + y, center.z);

                // The quad p1, p2, q2, q1 is split along the diagonal p2–q1 into two triangles.
                vstart0 = treesupportmodel.ActiveModel.addVertex(p1);
                vstart2 = treesupportmodel.ActiveModel.addVertex(q1);
                vstart1 = treesupportmodel.ActiveModel.addVertex(p2);
                surface0 = new TopoTriangle(vstart0, vstart2, vstart1);
                treesupportmodel.ActiveModel.AddTriangle(surface0);

                vstart0 = treesupportmodel.ActiveModel.addVertex(p2);
                vstart2 = treesupportmodel.ActiveModel.addVertex(q1);
                vstart1 = treesupportmodel.ActiveModel.addVertex(q2);
                surface0 = new TopoTriangle(vstart0, vstart2, vstart1);
                treesupportmodel.ActiveModel.AddTriangle(surface0);
            }
        }
    }
}
