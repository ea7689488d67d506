using System.Collections.Generic;
using System.Linq.Expressions;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model
{
    /// <summary>
    /// 模型显示状态发生变化Delegate
    /// </summary>
    public delegate void PrintModelChangedEvent(PrintModel model);

    /// <summary>
    /// This delegate has the same name and signature as the one in SupportBase, so code that
    /// imports both namespaces must qualify which one it means.
    /// </summary>
    public delegate void ProcessRateEventHandler(object sender, PELVILIA.model.SupportBase.ProcessRateEventArgs e);

    /// <summary>
    /// 支撑数据增加的事件
    /// </summary>
    /// <param name="supportModel">增加的支撑网格数据</param>
    public delegate void SupportModelAddEvent(SupportModel supportModel);

    /// <summary>
    /// 支撑数据删除的事件
    /// </summary>
    /// <param name="supportModel">删除的支撑网格数据</param>
    public delegate void SupportModelRemoveEvent(SupportModel supportModel);

    /// <summary>
    /// 获取模型列表委托
    /// </summary>
    /// <param name="selected">是否只获取选中模型列表</param>
    /// <returns>链式列表</returns>
    public delegate LinkedList<PrintModel> ListviewGetModelsDelegate(bool selected);
    /// <summary>
    /// A model in the scene: the loaded mesh (originalModel, in mesh coordinates) placed by
    /// Position and Scale, with the cylinder, cone and tree supports built for it.
    /// </summary>
    public class PrintModel : ThreeDModel
    {
        private TopoModel _originalModel;
        private TopoModel _activeModel = new TopoModel();
        private Coord3D _position = new Coord3D(0, 0, 0);
        private Coord3D _scale = new Coord3D(1, 1, 1);

        /// <summary>
        /// World positions of the originalModel vertices, indexed by vertex id; filled by
        /// BuildUniformGridSpaceStructure.
        /// </summary>
        public RHVector3[] vtxPosWorldCor;

        /// <summary>
        /// Spatial cubes for picking. No index is kept, so it stays null and picking tests every
        /// triangle of Model.
        /// </summary>
        public List<Cube> cubeSpace;

        public PrintModel(IDraw drawer)
        {
            Drawer = drawer;
            trans = GLNKG.Matrix4.Identity;
            BoundingBox = new RHBoundingBox();
            BoundingBoxWOSupport = new RHBoundingBox();
            SupportCylinder = new SupportCylinder.SupportCylinder(this);
            SupportCone = new SupportCone.SupportCone(this);
            SupportTree = new SupportTree.SupportTree(this);
        }

        public IDraw Drawer { get; private set; }

        /// <summary>
        /// The mesh in mesh coordinates; null means no model is loaded.
        /// </summary>
        public TopoModel originalModel
        {
            get { return _originalModel; }
            set { _originalModel = value; UpdateBoundingBox(); }
        }

        /// <summary>
        /// The mesh used and drawn: originalModel when set, else the model's own mesh (which
        /// support generators fill in place).
        /// </summary>
        public TopoModel ActiveModel
        {
            get { return _originalModel ?? _activeModel; }
        }

        public TopoModel Model
        {
            get { return ActiveModel; }
        }

        /// <summary>
        /// Mesh to world transform (row vectors: world = mesh * trans).
        /// </summary>
        public GLNKG.Matrix4 trans { get; protected set; }

        public Coord3D Position
        {
            get { return _position; }
            set { _position = value; UpdateMatrix(); }
        }

        public Coord3D Scale
        {
            get { return _scale; }
            set { _scale = value; UpdateMatrix(); }
        }

        /// <summary>
        /// World box of the model with its support meshes.
        /// </summary>
        public RHBoundingBox BoundingBox { get; private set; }

        /// <summary>
        /// World box of the model's own mesh.
        /// </summary>
        public RHBoundingBox BoundingBoxWOSupport { get; private set; }

        public bool Selected { get; set; }

        public SupportCylinder.SupportCylinder SupportCylinder { get; private set; }
        public SupportCone.SupportCone SupportCone { get; private set; }
        public SupportTree.SupportTree SupportTree { get; private set; }

        /// <summary>
        /// Rebuilds trans from Scale and Position, then the bounding boxes.
        /// </summary>
        public virtual void UpdateMatrix()
        {
            trans = GLNKG.Matrix4.CreateScale(_scale.x, _scale.y, _scale.z) * Rotation() * GLNKG.Matrix4.CreateTranslation(_position.x, _position.y, _position.z);
            UpdateBoundingBox();
        }

        /// <summary>
        /// Rotation applied between scale and translation; a print model is not rotated.
        /// </summary>
        protected virtual GLNKG.Matrix4 Rotation()
        {
            return GLNKG.Matrix4.Identity;
        }

        public void UpdateBoundingBox()
        {
            BoundingBoxWOSupport = WorldBox();
            RHBoundingBox total = new RHBoundingBox();
            AddBox(total, BoundingBoxWOSupport);
            if (SupportCylinder != null)
            {
                foreach (Support sup in new Support[] { SupportCylinder, SupportCone, SupportTree })
                {
                    foreach (SupportModel supModel in sup.Meshs)
                    {
                        supModel.UpdateBoundingBox();
                        AddBox(total, supModel.BoundingBox);
                    }
                }
            }
            BoundingBox = total;
        }

        /// <summary>
        /// Grows total to hold box, unless box is empty.
        /// </summary>
        private static void AddBox(RHBoundingBox total, RHBoundingBox box)
        {
            if (box.minPoint.x <= box.maxPoint.x)
            {
                total.Add(box.minPoint.x, box.minPoint.y, box.minPoint.z);
                total.Add(box.maxPoint.x, box.maxPoint.y, box.maxPoint.z);
            }
        }

        private RHBoundingBox WorldBox()
        {
            RHBoundingBox box = new RHBoundingBox();
            RHVector3 p = new RHVector3(0, 0, 0);
            foreach (TopoVertex v in ActiveModel.vertices)
            {
                TransformPoint(v.pos, p);
                box.Add(p.x, p.y, p.z);
            }
            return box;
        }

        /// <summary>
        /// Writes trans applied to meshPoint into worldOut.
        /// </summary>
        public void TransformPoint(RHVector3 meshPoint, RHVector3 worldOut)
        {
            GLNKG.Vector4 p = GLNKG.Vector4.Transform(new GLNKG.Vector4((float)meshPoint.x, (float)meshPoint.y, (float)meshPoint.z, 1), trans);
            worldOut.x = p.X;
            worldOut.y = p.Y;
            worldOut.z = p.Z;
        }

        /// <summary>
        /// World-space copy of the originalModel triangle at meshTriangleIndex.
        /// </summary>
        public TopoTriangle getTriWorByMesh(int meshTriangleIndex)
        {
            TopoTriangle world;
            originalModel.getTriInWorld(trans, originalModel.triangles.triangles[meshTriangleIndex], out world);
            return world;
        }

        /// <summary>
        /// Divides the world box of the model into cubes of edge span, with layer 0 at the bottom,
        /// and lists in each cube the vertices (index in triangle, triangle index) of the
        /// triangles whose world normal.z is below overhangThreshold. Also fills vtxPosWorldCor.
        /// </summary>
        public void BuildUniformGridSpaceStructure(float span, double overhangThreshold, out CubeMatrix cubeMatrix)
        {
            UpdateMatrix();
            vtxPosWorldCor = new RHVector3[originalModel.vertices.Count];
            foreach (TopoVertex v in originalModel.vertices)
            {
                vtxPosWorldCor[v.id] = new RHVector3(0, 0, 0);
                TransformPoint(v.pos, vtxPosWorldCor[v.id]);
            }
            RHVector3 min = BoundingBoxWOSupport.minPoint;
            RHVector3 size = BoundingBoxWOSupport.maxPoint.Subtract(min);
            cubeMatrix = new CubeMatrix(min, span, (int)(size.x / span) + 1, (int)(size.y / span) + 1, (int)(size.z / span) + 1);
            for (int i = 0; i < originalModel.triangles.Count; i++)
            {
                TopoTriangle tri = getTriWorByMesh(i);
                if (tri.normal.z >= overhangThreshold)
                {
                    continue;
                }
                for (int k = 0; k < 3; k++)
                {
                    RHVector3 d = tri.vertices[k].pos.Subtract(min);
                    cubeMatrix.Add((int)(d.x / span), (int)(d.y / span), (int)(d.z / span), new Tuple<int, int>(k, i));
                }
            }
        }
    }
}
