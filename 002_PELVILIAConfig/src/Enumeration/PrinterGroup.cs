namespace PELVILIA.Config.Enumeration
{
    /// <summary>
    /// The printer group the software serves (see Printer.SupportPrinterType).
    /// </summary>
    public enum PrinterGroup
    {
        SLA,
        VPD
    }
}
