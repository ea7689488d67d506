using System;
using System.Collections.Generic;
using GLNKG;

namespace PELVILIA.model.geom
{
    /// <summary>
    /// The mesh of one support part or mark. A part either takes a shared reference mesh as
    /// originalModel, placed by Position, Scale and orientation, or is built in its own mesh
    /// (ActiveModel) in world coordinates.
    /// </summary>
    public class SupportModel : PrintModel
    {
        private static SupportReferenceMesh _referenceMesh;
        private static readonly RHVector3 Down = new RHVector3(0, 0, -1);

        /// <summary>
        /// Rotation about the world z axis added by RotateZ, in radians.
        /// </summary>
        private double _zRotation;

        /// <summary>
        /// The print model the part belongs to.
        /// </summary>
        public PrintModel parentModel;

        /// <summary>
        /// Kind of part: 3 head, 4 body, 5 branch, 6 tail, 7 foot, 10 tree point mark, 11 trunk,
        /// 13 branch mark, or a SupportType or ModelSupportBitMask value.
        /// </summary>
        public int supType;

        /// <summary>
        /// Direction the mesh's local -z axis is turned to; null or (0, 0, -1) keeps it upright.
        /// Applied when the matrix is rebuilt.
        /// </summary>
        public RHVector3 orientation;

        public SupportModel(IDraw drawer) : base(drawer)
        {
        }

        /// <summary>
        /// The reference meshes of the support parts, loaded once.
        /// </summary>
        public static SupportReferenceMesh ReferenceMesh
        {
            get
            {
                if (_referenceMesh == null)
                {
                    _referenceMesh = new SupportReferenceMesh();
                }
                return _referenceMesh;
            }
        }

        /// <summary>
        /// Lowest world z of the placed mesh.
        /// </summary>
        public double zMin
        {
            get { return BoundingBox.minPoint.z; }
        }

        protected override Matrix4 Rotation()
        {
            Matrix4 tilt = Matrix4.Identity;
            if (orientation != null && orientation.Length > 0)
            {
                RHVector3 dir = new RHVector3(orientation);
                dir.NormalizeSafe();
                RHVector3 axis = Down.CrossProduct(dir);
                double angle = Math.Acos(Math.Max(-1, Math.Min(1, Down.ScalarProduct(dir))));
                if (axis.Length < 1e-9)
                {
                    axis = new RHVector3(1, 0, 0);
                }
                axis.NormalizeSafe();
                tilt = Matrix4.CreateFromAxisAngle(new Vector3((float)axis.x, (float)axis.y, (float)axis.z), (float)angle);
            }
            return tilt * Matrix4.CreateRotationZ((float)_zRotation);
        }

        /// <summary>
        /// Applies orientation and returns the tilt of the part's axis from vertical, in radians
        /// (0 to PI/2).
        /// </summary>
        public double rotateModel()
        {
            UpdateMatrix();
            if (orientation == null || orientation.Length == 0)
            {
                return 0;
            }
            return Math.Acos(Math.Min(1, Math.Abs(orientation.z) / orientation.Length));
        }

        /// <summary>
        /// Applies orientation and tells whether the placed part collides with any of the models.
        /// </summary>
        public bool rotateIntersectModels(List<PrintModel> models)
        {
            // The collision test rebuilds the matrix, orientation included.
            return BBintersectModels(models);
        }

        /// <summary>
        /// Tells whether the placed bounding box of the part's mesh cuts a triangle of any of the
        /// models.
        /// </summary>
        public bool BBintersectModels(List<PrintModel> models)
        {
            Tuple<int, TopoTriangle> hit;
            return BBintersectReturnModels(models, out hit);
        }

        /// <summary>
        /// As BBintersectModels, and also gives the first triangle hit (world coordinates) with its
        /// index in its model's mesh.
        /// </summary>
        public bool BBintersectReturnModels(List<PrintModel> models, out Tuple<int, TopoTriangle> hit)
        {
            hit = new Tuple<int, TopoTriangle>(0, null);
            UpdateMatrix();
            if (models == null || ActiveModel.vertices.Count == 0)
            {
                return false;
            }
            RHBoundingBox local = ActiveModel.boundingBox;
            foreach (PrintModel model in models)
            {
                if (model == null || model == this || model.originalModel == null || !Overlaps(BoundingBox, model.BoundingBoxWOSupport))
                {
                    continue;
                }
                for (int i = 0; i < model.originalModel.triangles.Count; i++)
                {
                    TopoTriangle tri = model.getTriWorByMesh(i);
                    if (TriangleCutsBox(tri, local))
                    {
                        hit = new Tuple<int, TopoTriangle>(i, tri);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tells whether the part's box overlaps the box of another support body of the models.
        /// </summary>
        public bool BBintersectWithSupBody(ref List<PrintModel> models)
        {
            UpdateMatrix();
            foreach (PrintModel model in models)
            {
                foreach (SupportModel body in model.SupportCylinder.Meshs)
                {
                    if (body != this && body.supType == 4 && Overlaps(BoundingBox, body.BoundingBox))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsIdentical(SupportModel other)
        {
            return ReferenceEquals(this, other) ||
                (other != null && ActiveModel == other.ActiveModel && Position == other.Position && Scale == other.Scale && trans == other.trans);
        }

        /// <summary>
        /// Turns the part by -zRot degrees about the vertical axis through belongModel's
        /// position, as the symbols turn.
        /// </summary>
        public void RotateZ(PrintModel belongModel, double zRot)
        {
            float angle = -(float)zRot * (float)Math.PI / 180.0f;
            Vector4 offset = new Vector4(Position.x - belongModel.Position.x, Position.y - belongModel.Position.y, Position.z - belongModel.Position.z, 0);
            Vector4 turned = Vector4.Transform(offset, Matrix4.CreateRotationZ(angle));
            _zRotation += angle;
            Position = new Coord3D(turned.X + belongModel.Position.x, turned.Y + belongModel.Position.y, turned.Z + belongModel.Position.z);
        }

        public void Translate(double moveX, double moveY, double moveZ)
        {
            Position = new Coord3D((float)(Position.x + moveX), (float)(Position.y + moveY), (float)(Position.z + moveZ));
        }

        /// <summary>
        /// Drops the part's mesh; a shared reference mesh is let go, not emptied.
        /// </summary>
        public void Clear()
        {
            originalModel = null;
            ActiveModel.Clear();
        }

        private static bool Overlaps(RHBoundingBox a, RHBoundingBox b)
        {
            return a.minPoint.x <= b.maxPoint.x && b.minPoint.x <= a.maxPoint.x &&
                a.minPoint.y <= b.maxPoint.y && b.minPoint.y <= a.maxPoint.y &&
                a.minPoint.z <= b.maxPoint.z && b.minPoint.z <= a.maxPoint.z;
        }

        /// <summary>
        /// Separating-axis test of a world triangle against the mesh-space box placed by trans:
        /// the triangle is taken back to mesh space and tested on the box axes, its normal and the
        /// nine edge cross products.
        /// </summary>
        private bool TriangleCutsBox(TopoTriangle tri, RHBoundingBox box)
        {
            // The rows of the rotation are the mesh axes in world; dotting with them undoes it.
            Matrix4 rotation = Rotation();
            RHVector3[] rows = new RHVector3[3];
            for (int i = 0; i < 3; i++)
            {
                Vector4 row = Vector4.Transform(new Vector4(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0, 0), rotation);
                rows[i] = new RHVector3(row.X, row.Y, row.Z);
            }
            RHVector3 center = box.Center;
            RHVector3 half = box.maxPoint.Subtract(center);
            RHVector3[] v = new RHVector3[3];
            for (int i = 0; i < 3; i++)
            {
                RHVector3 d = tri.vertices[i].pos.Subtract(new RHVector3(Position.x, Position.y, Position.z));
                v[i] = new RHVector3(d.ScalarProduct(rows[0]) / Scale.x, d.ScalarProduct(rows[1]) / Scale.y, d.ScalarProduct(rows[2]) / Scale.z).Subtract(center);
            }
            List<RHVector3> axes = new List<RHVector3> { new RHVector3(1, 0, 0), new RHVector3(0, 1, 0), new RHVector3(0, 0, 1) };
            RHVector3[] edges = { v[1].Subtract(v[0]), v[2].Subtract(v[1]), v[0].Subtract(v[2]) };
            axes.Add(edges[0].CrossProduct(edges[1]));
            foreach (RHVector3 e in edges)
            {
                axes.Add(new RHVector3(0, -e.z, e.y));
                axes.Add(new RHVector3(e.z, 0, -e.x));
                axes.Add(new RHVector3(-e.y, e.x, 0));
            }
            foreach (RHVector3 a in axes)
            {
                if (a.Length < 1e-12)
                {
                    continue;
                }
                double p0 = v[0].ScalarProduct(a), p1 = v[1].ScalarProduct(a), p2 = v[2].ScalarProduct(a);
                double r = half.x * Math.Abs(a.x) + half.y * Math.Abs(a.y) + half.z * Math.Abs(a.z);
                if (Math.Min(p0, Math.Min(p1, p2)) > r || Math.Max(p0, Math.Max(p1, p2)) < -r)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
