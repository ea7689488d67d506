namespace PELVILIA.Config.Enumeration
{
    /// <summary>
    /// Status of the connected printer. No status is named yet.
    /// </summary>
    public enum PrinterStatus
    {
    }
}
