/*
 * Adds no power table rows: its InnerCreateTable override has an empty body.
 */
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    public class PowerTableN10 : PowerTableBase
    {
        protected override void InnerCreateTable()
        {
        }
    }
}
