namespace PELVILIA.model
{
    /// <summary>
    /// Base of every model the host's view lists (RayCollisionDetect.GetAllViewModels); print
    /// models and support meshes derive from it.
    /// </summary>
    public abstract class ThreeDModel
    {
    }
}
