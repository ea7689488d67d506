namespace PELVILIA.model.geom
{
    /// <summary>
    /// Mesh vertex; made by TopoModel.addVertex, which gives it a dense id.
    /// </summary>
    public class TopoVertex
    {
        public readonly int id;
        public readonly RHVector3 pos;

        internal TopoVertex(int id, RHVector3 pos)
        {
            this.id = id;
            this.pos = pos;
        }
    }
}
