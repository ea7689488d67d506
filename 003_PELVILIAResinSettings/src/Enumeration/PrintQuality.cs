/*
 * Names the three print quality levels that the per-material quality tables assign.
 */
namespace PELVILIA.ResinSettings.Enumeration
{
    public enum PrintQuality
    {
      QUALITY_STANDARD,
      QUALITY_FINE,
      QUALITY_SUPERFINE,
    }
}
