namespace PELVILIA.model
{
    /// <summary>
    /// Kinds of cone support meshes, stored as int in SupportModel.supType. The values stay clear
    /// of the literal kind codes (3 to 7, 10, 11, 13) and of ModelSupportBitMask.
    /// </summary>
    public enum SupportType
    {
        CONE = 8,
        MARK = 9
    }
}
