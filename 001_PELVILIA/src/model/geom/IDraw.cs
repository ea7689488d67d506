namespace PELVILIA.model.geom
{
    /// <summary>
    /// The renderer the host program hands in. The library only passes it on to the support
    /// meshes; a model without a drawer (null) works the same.
    /// </summary>
    public interface IDraw
    {
    }
}
