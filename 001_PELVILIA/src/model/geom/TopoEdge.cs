namespace PELVILIA.model.geom
{
    /// <summary>
    /// Mesh edge. A TopoModel keeps one edge per vertex pair, shared by the triangles on it,
    /// with a dense id.
    /// </summary>
    public class TopoEdge
    {
        public int id;
        public TopoVertex v1;
        public TopoVertex v2;

        public TopoEdge(TopoVertex v1, TopoVertex v2)
        {
            this.v1 = v1;
            this.v2 = v2;
        }
    }
}
