namespace PELVILIA.Config.Enumeration
{
    /// <summary>
    /// The .3wn file type a printer model takes.
    /// </summary>
    public enum File3wnType
    {
        N10_3wn,
        N10A_3wn,
        NSF_3wn
    }
}
