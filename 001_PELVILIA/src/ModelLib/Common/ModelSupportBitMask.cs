namespace ModelLib.Common
{
    /// <summary>
    /// Flags that make up the supType of tree support meshes (cast to ushort).
    /// </summary>
    [System.Flags]
    public enum ModelSupportBitMask
    {
        Support = 0x0100,
        TreeTrunk = 0x0200,
        TreeBranch = 0x0400
    }
}
