using System;
using System.Collections.Generic;
using GLNKG;
using PELVILIA.MeshInOut;

namespace PELVILIA.model.geom
{
    /// <summary>
    /// Triangles of a TopoModel; a triangle's id is its index here.
    /// </summary>
    public class TopoTriangleStorage
    {
        public List<TopoTriangle> triangles = new List<TopoTriangle>();

        public int Count
        {
            get { return triangles.Count; }
        }
    }

    /// <summary>
    /// Edges of a TopoModel; an edge's id is its index in e.
    /// </summary>
    public class TopoEdgeStorage
    {
        public List<TopoEdge> e = new List<TopoEdge>();
    }

    /// <summary>
    /// Triangle mesh in mesh coordinates. Triangles share vertices (one per position) and edges
    /// (one per vertex pair); vertex, edge and triangle ids are their list indices.
    /// </summary>
    public class TopoModel
    {
        public List<TopoVertex> vertices = new List<TopoVertex>();
        public TopoTriangleStorage triangles = new TopoTriangleStorage();
        public TopoEdgeStorage edgeStorage = new TopoEdgeStorage();
        /// <summary>
        /// Grows with every vertex added.
        /// </summary>
        public RHBoundingBox boundingBox = new RHBoundingBox();

        /// <summary>The support part was made from a depth-adjusted point.</summary>
        public bool selectedDepthAdjust;
        /// <summary>The branch tilt is outside the allowed range.</summary>
        public bool branchSupError;
        /// <summary>Attach an StlChecker when loading.</summary>
        public bool STLErrorCheck;
        public StlChecker stlChker;

        private Dictionary<RHVector3, TopoVertex> vertexAt = new Dictionary<RHVector3, TopoVertex>();
        private Dictionary<long, TopoEdge> edgeAt = new Dictionary<long, TopoEdge>();

        /// <summary>
        /// Returns the vertex at exactly pos, adding it with the next id if there is none.
        /// </summary>
        public TopoVertex addVertex(RHVector3 pos)
        {
            TopoVertex v;
            if (!vertexAt.TryGetValue(pos, out v))
            {
                v = new TopoVertex(vertices.Count, new RHVector3(pos));
                vertexAt.Add(new RHVector3(pos), v);
                vertices.Add(v);
                boundingBox.Add(pos.x, pos.y, pos.z);
            }
            return v;
        }

        /// <summary>
        /// Appends t (whose vertices belong to this model), giving it its id and shared edges.
        /// </summary>
        public void AddTriangle(TopoTriangle t)
        {
            t.id = triangles.Count;
            for (int i = 0; i < 3; i++)
            {
                t.edges[i] = getEdge(t.vertices[i], t.vertices[(i + 1) % 3]);
            }
            triangles.triangles.Add(t);
        }

        /// <summary>
        /// Adds a triangle read from a file. The normal follows the winding; the given normal is
        /// kept only for a triangle without area.
        /// </summary>
        public void addTriangle(RHVector3 p1, RHVector3 p2, RHVector3 p3, RHVector3 normal)
        {
            TopoTriangle t = new TopoTriangle(addVertex(p1), addVertex(p2), addVertex(p3));
            if (t.normal.Length == 0)
            {
                t.normal = new RHVector3(normal);
            }
            AddTriangle(t);
        }

        private TopoEdge getEdge(TopoVertex a, TopoVertex b)
        {
            long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
            TopoEdge e;
            if (!edgeAt.TryGetValue(key, out e))
            {
                e = new TopoEdge(a, b);
                e.id = edgeStorage.e.Count;
                edgeStorage.e.Add(e);
                edgeAt.Add(key, e);
            }
            return e;
        }

        /// <summary>
        /// world is a copy of tri with its positions transformed by trans (row vector, w = 1)
        /// and its normal taken from the new positions. Its vertices keep tri's vertex ids but
        /// belong to no model; its edges array is new and empty.
        /// </summary>
        public void getTriInWorld(Matrix4 trans, TopoTriangle tri, out TopoTriangle world)
        {
            TopoVertex[] v = new TopoVertex[3];
            for (int i = 0; i < 3; i++)
            {
                RHVector3 p = tri.vertices[i].pos;
                Vector4 w = Vector4.Transform(new Vector4((float)p.x, (float)p.y, (float)p.z, 1), trans);
                v[i] = new TopoVertex(tri.vertices[i].id, new RHVector3(w.X, w.Y, w.Z));
            }
            world = new TopoTriangle(v[0], v[1], v[2]);
            world.id = tri.id;
        }

        /// <summary>
        /// Appends the triangles of src transformed by trans; progress gets the percent done.
        /// </summary>
        public void Merge(TopoModel src, Matrix4 trans, Action<int> progress)
        {
            int n = src.triangles.Count;
            for (int i = 0; i < n; i++)
            {
                TopoTriangle w;
                getTriInWorld(trans, src.triangles.triangles[i], out w);
                addTriangle(w.vertices[0].pos, w.vertices[1].pos, w.vertices[2].pos, w.normal);
                if (progress != null && i % 4000 == 0)
                {
                    progress(i * 100 / n);
                }
            }
        }

        /// <summary>
        /// Deep copy with the same ids, normals, bounding box and flags.
        /// </summary>
        public TopoModel Copy()
        {
            TopoModel m = new TopoModel();
            foreach (TopoVertex v in vertices)
            {
                m.addVertex(v.pos);
            }
            foreach (TopoTriangle t in triangles.triangles)
            {
                TopoTriangle c = new TopoTriangle(m.vertices[t.vertices[0].id], m.vertices[t.vertices[1].id], m.vertices[t.vertices[2].id]);
                c.normal = new RHVector3(t.normal);
                m.AddTriangle(c);
            }
            m.boundingBox.minPoint = new RHVector3(boundingBox.minPoint);
            m.boundingBox.maxPoint = new RHVector3(boundingBox.maxPoint);
            m.selectedDepthAdjust = selectedDepthAdjust;
            m.branchSupError = branchSupError;
            m.STLErrorCheck = STLErrorCheck;
            m.stlChker = stlChker;
            return m;
        }

        /// <summary>
        /// Removes all vertices, edges and triangles and empties the bounding box.
        /// </summary>
        public void Clear()
        {
            vertices.Clear();
            vertexAt.Clear();
            triangles.triangles.Clear();
            edgeStorage.e.Clear();
            edgeAt.Clear();
            boundingBox = new RHBoundingBox();
        }
    }
}
