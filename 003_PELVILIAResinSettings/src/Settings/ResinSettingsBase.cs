/*
 * Defines what each resin version class supplies: its Name, the materials it supports and its
 * allowed layer heights.
 */
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.Settings
{
    public abstract class ResinSettingsBase
    {
      public abstract ResinVersion Name { get; }
      public abstract ResinMaterialType[] Materials { get; }
      public abstract double[] LayerHeight { get; }
    }
}
