/*
 * Builds the display meshes for tree supports and single support points, and keeps them in the
 * inherited _items list. GenerateMarks walks Symbols and hands each symbol to AddMark, which
 * switches on its type. A NormalPoint becomes a scaled, oriented mesh that uses the shared Mark
 * reference shape. A trunk or branch is built triangle by triangle from a top hemisphere, a
 * tapered side wall and, for a branch, a lower hemisphere. Each builder checks the shared Command
 * field first; on Abort it sets Status to UserAbort, raises the done event and returns null, and
 * GenerateMarks then clears Command and leaves its loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model.SupportBase;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportTree
{
    using GLNKG;
    using Mesh = PELVILIA.model.geom.SupportModel;
    public class SupportMeshsMark : SupportMeshsSymbolBase
    {
        private static int MODEL_SCALE = 15;
        private static int SUP_DIAMETER_DEFAULT = 5;
        // define the prism
        const int num_phi = 24;       // how many planes on the prism (iterations in phi)
        /// <summary>
        /// In the sphere builders, num_phi splits the half turn from pole to pole into 24 bands of
        /// 7.5 degrees. num_theta splits each band into 48 wedges of 7.5 degrees around the Z axis.
        /// </summary>
        const int num_theta = 48;     // how many slices per plane (iterations in theta)
        /// <summary>
        /// This is the number of segments around the side wall of a trunk or branch. A full turn
        /// divided into 48 gives a step of 2π/48, about 0.1309 rad.
        /// </summary>
        const int num_sides = 48;


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model"></param>
        public SupportMeshsMark(PrintModel model, ISupportSymbols points)
            : base(model, points)
        {
            MeshType = MeshTypeCode.Normal;
            BelongModel = model;
            Symbols = points;
        }

        /// <summary>
        /// 新增支撑块
        /// </summary>
        /// <param name="item"></param>
        public override void Add(Mesh item)
        {
            // The item is added only when no mesh already in the list reports IsIdentical with it,
            // so a duplicate is dropped without notice. Each call scans the whole list once.
            IEnumerable<Mesh> q = from data in this
                                  where data.IsIdentical(item)
                                  select data;
            Mesh sup_tmp = q.FirstOrDefault();
            if (sup_tmp == null)
            {
                _items.Add(item);
            }
        }

        /// <summary>
        /// 自动生成支撑
        /// </summary>
        public override List<PELVILIA.model.geom.SupportModel> GenerateMarks()
        {
            int index = 0;
            int iTotal = Symbols.Count;
            // Progress is reported about once per sixteenth of the symbols. With 100 symbols iStep
            // is 100/16 = 6; with fewer than 16 symbols it is 1, so every symbol reports.
            int iStep = (iTotal >= 16) ? iTotal / 16 : 1;

            foreach (SupportSymbolTree p in Symbols)
            {
                AddMark(p);
                // An abort ends the run after AddMark has reported it, and is cleared for the next.
                if (Command == COMMAND.Abort) { Command = COMMAND.None; break; }
                // index is tested before it is incremented, so the first symbol always reports.
                // The reported percentage uses the incremented value: with 100 symbols the first
                // report is 1 and the next, at the seventh symbol, is 7.
                if ((index++) % iStep == 0)
                {
                    // The cast to uint drops the fraction, so 6.9 percent is sent as 6.
                    OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)(((double)index / (double)iTotal) * 100)));
                }
            }

            // The internal list itself is returned, not a copy, so callers hold the same list that
            // later AddMark or RemoveMark calls change.
            return _items;
        }

        /// <summary>
        /// 生成树相关支撑块
        /// </summary>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public override Mesh GenerateSymbolMesh(SupportSymbol symbol)
        {
            // The symbol argument is not read. Every call gives a fresh mesh whose originalModel
            // is the shared Mark reference mesh, which is why AddPoint can pass null.
            return new Mesh(drawer) { originalModel = Mesh.ReferenceMesh.Mark };
        }

        public override Mesh AddMark(SupportSymbol symbol)
        {
            // A NormalPoint is registered in Symbols and turned into a point mesh at its own
            // position and direction. Every other type goes down the tree path.
            if(symbol.Type == SupportSymbol.SymbolType.NormalPoint)
            {
                SupportPointTree p = (SupportPointTree)symbol;
                p.Type = SupportSymbol.SymbolType.NormalPoint;
                Symbols.Add(p);
                return AddPoint(BelongModel, p.Position, p.Direction, p);
            }

            // A symbol that is neither a NormalPoint nor a SupportSymbolTree makes this cast throw
            // InvalidCastException.
            SupportSymbolTree tree = (SupportSymbolTree)symbol;
            Symbols.Add(tree);
            return AddMark(BelongModel, tree);
        }

        /// <summary>
        /// 加载树干树枝标记
        /// </summary>
        /// <param name="nearModel">支撑块所属实体</param>
        /// <param name="tree">树结构</param>
        /// <returns>返回模型mesh对象</returns>
        private Mesh AddMark(PrintModel nearModel, SupportSymbolTree tree)
        {
            // 0.7854 rad is about π/4, or 45 degrees. It is the widest tilt a branch may have
            // before it is flagged as an error.
            double AngleLimit = 0.7854;
            RHVector3 cen = new RHVector3(0, 0, 0);    //中心
            // A branch is modelled in local space along +Z, from the origin up to its length. It
            // is moved and turned into place only after its triangles exist.
            RHVector3 tip_point = new RHVector3(0, 0, tree.Length);    //树干或树枝顶部球心

            Mesh newsupportModel = new Mesh(drawer);    //创建一个竖直的树状支撑
            // The abort check comes before any geometry is built or stored. The returned null and
            // the still-set Command let GenerateMarks stop.
            if (Command == COMMAND.Abort)
            {
                newsupportModel.Clear();
                Status = STATUS.UserAbort;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return null;
            }

            newsupportModel.parentModel = BelongModel;
            newsupportModel.SupportTree.Symbols.Add(tree);
            // A trunk is built on the local Z axis, with its top sphere at the height of
            // TopPosition and its wall running down to z = 0. Setting Position to the top's x and
            // y with z 0 then stands it on the plate beneath its top. supType is set first because
            // AddTreeSymbol picks its base centre from it.
            if (tree.Type == SupportSymbol.SymbolType.TreeTrunk)
            {   //生成树干支撑
                newsupportModel.supType = 11;
                //加上顶部球体
                AddTopSphere(newsupportModel, new RHVector3(0, 0, tree.TopPosition.z), 0.5);
                AddTreeSymbol(newsupportModel, new RHVector3(0, 0, tree.TopPosition.z), 0.5, 0.5);
                // The snapshot is taken after all triangles are added, so originalModel holds the
                // finished shape.
                newsupportModel.originalModel = newsupportModel.ActiveModel.Copy();

                newsupportModel.Position = new Coord3D((float)tree.TopPosition.x, (float)tree.TopPosition.y, 0);
            }
            else if (tree.Type == SupportSymbol.SymbolType.TreeBranch)
            {   //生成树枝支撑
                // A branch gets a 0.2 top sphere and a wall that widens from 0.2 at the tip to 0.3
                // at the base. A 0.3 sphere at the origin closes its lower end.
                newsupportModel.supType = 13;
                //加上顶部球体 底部球体 
                AddTopSphere(newsupportModel, tip_point, 0.2);
                AddTreeSymbol(newsupportModel, tip_point, 0.2, 0.3);
                AddBtmSphere(newsupportModel, cen, 0.3);
                newsupportModel.originalModel = newsupportModel.ActiveModel.Copy();
                newsupportModel.Position = new Coord3D((float)tree.Position.x, (float)tree.Position.y, (float)tree.Position.z);
                newsupportModel.orientation = tree.Direction;
                // rotateModel turns the mesh toward tree.Direction and returns an angle. The angle
                // must fall within [0, AngleLimit] or the branch is marked with branchSupError.
                double angle = newsupportModel.rotateModel();
                if (angle >= 0 && angle <= AngleLimit)
                {
                    newsupportModel.ActiveModel.branchSupError = false;
                }
                else
                {
                    newsupportModel.ActiveModel.branchSupError = true;
                }
            }
            // The bounding box is refreshed after positioning. The mesh goes straight into _items
            // without the duplicate check in Add.
            newsupportModel.UpdateBoundingBox();
            _items.Add(newsupportModel);

            if (tree.Type == SupportSymbol.SymbolType.TreeBranch)
            {
                // Branch progress uses counters from the base class that persist across calls, so
                // it counts branches over the whole run. It uses the same test-then-increment
                // pattern as GenerateMarks.
                if ((multiBranchIdx++) % multiBranchProcessStep == 0)
                {
                    OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)(((double)multiBranchIdx / (double)multiBranchCountTotal) * 100)));
                }
            }

            return newsupportModel;
        }

        /// <summary>
        /// 加载支撑点标记
        /// </summary>
        /// <param name="nearModel">支撑块所属实体</param>
        /// <param name="supTouchWor">支撑点坐标</param>
        /// <param name="supTouchNor">支撑点方向</param>
        /// <param name="point">支撑点参数</param>
        /// <returns>返回模型中的一个支撑块</returns>

        private Mesh AddPoint(PrintModel nearModel, PELVILIA.model.geom.RHVector3 supTouchWor, PELVILIA.model.geom.RHVector3 supTouchNor, SupportPointTree point)
        {
            Mesh newsupportModel = GenerateSymbolMesh(null);
            if (Command == COMMAND.Abort)
            {
                newsupportModel.Clear();
                Status = STATUS.UserAbort;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return null;
            }

            newsupportModel.parentModel = BelongModel;
            newsupportModel.supType = 10;
            newsupportModel.Position = new Coord3D((float)supTouchWor.x, (float)supTouchWor.y, (float)supTouchWor.z);
            // The shared Mark shape is drawn at 0.07 of its size, placed at the touch point and
            // turned to the touch normal.
            newsupportModel.Scale = new Coord3D(0.07f, 0.07f, 0.07f);
            newsupportModel.orientation = supTouchNor;

            newsupportModel.SupportTree.Branchpoint.Add(point);
            newsupportModel.UpdateBoundingBox();

            // A point mesh that reaches below z = 0 after placement is cleared and returns null,
            // so it is never stored.
            if (newsupportModel.zMin < 0)
            {
                /*加载支撑块过程中发生错误停止支撑块加载*/
                newsupportModel.Clear();
                return null;
            }
            else
            {
                _items.Add(newsupportModel);
                return newsupportModel;
            }
        }

        /// <summary>
        /// 删除和pointIn点最近的支撑块
        /// </summary>
        /// <param name="pointIn"></param>
        public override void RemoveMark(RHVector3 pointIn)
        {
            // Only the first mesh whose bounding-box centre lies within 0.01 of pointIn is
            // removed.
            double limit = 0.01;
            foreach (Mesh model in _items)
            {
                if ((pointIn.Subtract(model.BoundingBox.Center)).Length < limit)
                {
                    _items.Remove(model);
                    // The break is needed because a List changed during foreach throws on the next
                    // iteration.
                    break;
                }
            }
        }

        /// <summary>
        /// 删除指定支撑块
        /// </summary>
        /// <param name="mark"></param>
        public override void RemoveMark(Mesh mark)
        {
            // Removal goes through List.Remove, so nothing happens if mark is not in the list.
            _items.Remove(mark);
        }

        /// <summary>
        /// 增加树干，树枝和底部支撑
        /// </summary>
        /// <param name="treesupportmodel">树形支撑块</param>
        /// <param name="end_point">底部或树枝顶部</param>
        /// <param name="radius1">顶部半径</param>
        /// <param name="radius2">底部半径</param>
        private void AddTreeSymbol(Mesh treesupportmodel, RHVector3 end_point, double radius1, double radius2)
        {
            RHVector3 p1 = null;		//保存当前角度和下一个角度对应的两个点
            RHVector3 p2 = null;		//保存当前角度和下一个角度对应的两个点
            RHVector3 p3 = null;		//保存当前角度和下一个角度对应的两个点
            RHVector3 p4 = null;		//保存当前角度和下一个角度对应的两个点
            TopoVertex vertex_1, vertex_2, vertex_3;		//保存三角形的三个顶点
            TopoTriangle new_triangle;		//保存新加载的三角形

            double theta = 0;		//从0变到2π
            double convert2Radian = 2 * Math.PI;		//将角度转换为弧度制
            /*分成num_sides份需要旋转多少弧度*/
            double step = convert2Radian / num_sides;

            double x, y, z;
            /*生成尖头部分的圆锥体着地部*/
            for (int i_sides = 0; i_sides < num_sides; i_sides++)
            {
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                p1 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
                theta += step;
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                p2 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
            }

            // supType must already be 11 or 13. A trunk's base centre sits at z = 0 under
            // end_point, and a branch's sits at the local origin; any other supType leaves
            // base_center null and the loops below throw.
            RHVector3 base_center = null;
            /*创建支撑点*/
            if (treesupportmodel.supType == 11)
            {
                base_center = new RHVector3(end_point.x, end_point.y,0);	//底部中心
            }
            else if (treesupportmodel.supType == 13)
            {
                base_center = new RHVector3(0, 0, 0);	//底部中心
            }

            /*画接触着地部分的圆柱支撑*/
            theta = 0;
            // The base disk is a fan of num_sides triangles from the centre to each rim segment.
            // The order (centre, p4, p3) runs clockwise seen from above, so the face points down.
            for (int i_sides = 0; i_sides < num_sides; i_sides++)
            {
                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                p3 = new RHVector3(base_center.x + x, base_center.y + y, base_center.z);
                theta += step;
                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                p4 = new RHVector3(base_center.x + x, base_center.y + y, base_center.z);
                //底部面
                vertex_1 = treesupportmodel.ActiveModel.addVertex(base_center);
                vertex_2 = treesupportmodel.ActiveModel.addVertex(p4);
                vertex_3 = treesupportmodel.ActiveModel.addVertex(p3);
                new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                treesupportmodel.ActiveModel.AddTriangle(new_triangle);
            }

            // The side wall is made of quads between angle theta and theta + step, each split into
            // two triangles. The top ring uses radius1 around end_point and the bottom ring uses
            // radius2 around base_center, which gives the taper.
            theta = 0;
            /*生成圆锥体外部表面*/
            /*通过每次循环生成两个三角面片，每次循环类似于北回归线，最终合并生成圆锥表面（侧面）*/
            for (int i_sides = 0; i_sides < num_sides; i_sides++)
            {
                /*判断p1,p2所在塔侧面的哪一边*/
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                p1 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                p3 = new RHVector3(base_center.x + x, base_center.y + y, base_center.z);
                theta += step;
                x = radius1 * Math.Cos(theta);
                y = radius1 * Math.Sin(theta);
                p2 = new RHVector3(end_point.x + x, end_point.y + y, end_point.z);
                x = radius2 * Math.Cos(theta);
                y = radius2 * Math.Sin(theta);
                p4 = new RHVector3(base_center.x + x, base_center.y + y, base_center.z);
                //一个三角形
                vertex_1 = treesupportmodel.ActiveModel.addVertex(p1);
                vertex_2 = treesupportmodel.ActiveModel.addVertex(p3);
                vertex_3 = treesupportmodel.ActiveModel.addVertex(p2);
                //首先添加顶点定义好三角面片，然后通过切片的数据循环生成
                new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                //添加三角面片
                treesupportmodel.ActiveModel.AddTriangle(new_triangle);

                //另一个三角形
                vertex_1 = treesupportmodel.ActiveModel.addVertex(p2);
                vertex_2 = treesupportmodel.ActiveModel.addVertex(p3);
                vertex_3 = treesupportmodel.ActiveModel.addVertex(p4);
                new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                //添加三角面片
                treesupportmodel.ActiveModel.AddTriangle(new_triangle);

            }
        }
        /// <summary>
        /// 天加顶部一般为树枝顶部
        /// </summary>
        /// <param name="treesupportmodel"></param>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        private void AddTopSphere(Mesh treesupportmodel, RHVector3 center, double radius)
        {
            // The sphere starts at theta0 = 0, which is the pole at (0, 0, radius) above center.
            // Each band moves down by incPhi.
            double theta0, theta1, phi0, phi1;
            //生成球的顶部
            double incTheta = Math.PI * 2 / num_theta;
            double incPhi = Math.PI / num_phi;

            theta0 = 0;
            double x0 = radius * Math.Sin(theta0);
            double z0 = radius * Math.Cos(theta0);
            // Only num_phi / 2 = 12 bands are built, ending at 90 degrees on the equator, so this
            // makes the upper hemisphere. For radius 0.5, the first band's lower ring has x =
            // 0.5·sin 7.5° ≈ 0.065 and z ≈ 0.496.
            for (int i_phi = 0; i_phi < num_phi / 2; i_phi++)
            {
                theta1 = theta0 + incPhi;
                double x1 = radius * Math.Sin(theta1);
                double z1 = radius * Math.Cos(theta1);
                phi0 = 0;
                RHVector3 p00 = new RHVector3(center.x + x0 * Math.Cos(phi0), center.y + x0 * Math.Sin(phi0), center.z + z0);
                RHVector3 p10 = new RHVector3(center.x + x1 * Math.Cos(phi0), center.y + x1 * Math.Sin(phi0), center.z + z1);
                for (int i_theta = 0; i_theta < num_theta; i_theta++)
                {
                    phi1 = phi0 + incTheta;
                    RHVector3 p01 = new RHVector3(center.x + x0 * Math.Cos(phi1), center.y + x0 * Math.Sin(phi1), center.z + z0);
                    RHVector3 p11 = new RHVector3(center.x + x1 * Math.Cos(phi1), center.y + x1 * Math.Sin(phi1), center.z + z1);

                    // Each wedge between the two rings becomes two triangles, (p00, p10, p11) and
                    // (p00, p11, p01).
                    TopoVertex vertex_1 = treesupportmodel.ActiveModel.addVertex(p00);
                    TopoVertex vertex_2 = treesupportmodel.ActiveModel.addVertex(p10);
                    TopoVertex vertex_3 = treesupportmodel.ActiveModel.addVertex(p11);
                    TopoTriangle new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                    //添加三角面片					
                    treesupportmodel.ActiveModel.AddTriangle(new_triangle);

                    vertex_1 = treesupportmodel.ActiveModel.addVertex(p00);
                    vertex_2 = treesupportmodel.ActiveModel.addVertex(p11);
                    vertex_3 = treesupportmodel.ActiveModel.addVertex(p01);
                    new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                    //添加三角面片					
                    treesupportmodel.ActiveModel.AddTriangle(new_triangle);

                    phi0 = phi1;
                    // The next wedge reuses the far edge of this one, and the next band reuses
                    // this band's lower ring. This keeps adjacent triangles on exactly the same
                    // points.
                    p00 = p01; p10 = p11;
                }
                theta0 = theta1;
                x0 = x1; z0 = z1;
            }
        }
        /// <summary>
        /// This builds the lower hemisphere, from the equator down to the pole at (0, 0, -radius)
        /// below center.
        /// </summary>
        private void AddBtmSphere(Mesh treesupportmodel, RHVector3 center, double radius)
        {
            double theta0, theta1, phi0, phi1;
            //生成球的底部
            double incTheta = Math.PI * 2 / num_theta;
            double incPhi = Math.PI / num_phi;

            theta0 = 0;
            double x0 = radius * Math.Sin(theta0);
            double z0 = radius * Math.Cos(theta0);
            // All 24 bands are walked so that theta0, x0 and z0 advance through the upper half.
            // Triangles are emitted only from band 12 onward, so the lower half starts at the
            // equator.
            for (int i_phi = 0; i_phi < num_phi; i_phi++)
            {
                theta1 = theta0 + incPhi;
                double x1 = radius * Math.Sin(theta1);
                double z1 = radius * Math.Cos(theta1);
                phi0 = 0;
                RHVector3 p00 = new RHVector3(center.x + x0 * Math.Cos(phi0), center.y + x0 * Math.Sin(phi0), center.z + z0);
                RHVector3 p10 = new RHVector3(center.x + x1 * Math.Cos(phi0), center.y + x1 * Math.Sin(phi0), center.z + z1);
                for (int i_theta = 0; i_theta < num_theta; i_theta++)
                {
                    phi1 = phi0 + incTheta;
                    RHVector3 p01 = new RHVector3(center.x + x0 * Math.Cos(phi1), center.y + x0 * Math.Sin(phi1), center.z + z0);
                    RHVector3 p11 = new RHVector3(center.x + x1 * Math.Cos(phi1), center.y + x1 * Math.Sin(phi1), center.z + z1);
                    if (i_phi >= num_phi / 2)
                    {
                        TopoVertex vertex_1 = treesupportmodel.ActiveModel.addVertex(p00);
                        TopoVertex vertex_2 = treesupportmodel.ActiveModel.addVertex(p10);
                        TopoVertex vertex_3 = treesupportmodel.ActiveModel.addVertex(p11);
                        TopoTriangle new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                        //添加三角面片	               				
                        treesupportmodel.ActiveModel.AddTriangle(new_triangle);

                        vertex_1 = treesupportmodel.ActiveModel.addVertex(p00);
                        vertex_2 = treesupportmodel.ActiveModel.addVertex(p11);
                        vertex_3 = treesupportmodel.ActiveModel.addVertex(p01);
                        new_triangle = new TopoTriangle(vertex_1, vertex_2, vertex_3);
                        //添加三角面片	             				
                        treesupportmodel.ActiveModel.AddTriangle(new_triangle);
                    }
                    phi0 = phi1;
                    p00 = p01; p10 = p11;
                }
                theta0 = theta1;
                x0 = x1; z0 = z1;
            }
        }
    }
}
