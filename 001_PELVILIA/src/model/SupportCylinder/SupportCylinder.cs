using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCylinder
{
    /// <summary>
    /// Cylinder supports for one print model: the support points (Symbols), found automatically or
    /// placed by hand, and the head, body, foot, tail and branch meshes built from them (Meshs).
    /// </summary>
    public class SupportCylinder : Support
    {
        public SupportCylinder(PrintModel parent)
            : base(parent)
        {
            BelongModel = parent;
            Symbols = new SupportPointsList(parent);
            Meshs = new SupportMeshsCylinder(parent, Symbols);
            Meshs.MeshType = PELVILIA.model.SupportBase.MeshTypeCode.Normal;
            Meshs.SetDrawer(parent.Drawer);
            ContactPointDiameterAuto = Diameter.MED;
            DensitySetting = Density.MED;
        }

        /// <summary>
        /// With normal editing and internal support disabled, bodies blocked by the model are not
        /// built.
        /// </summary>
        public InternalSupportMode InternalSupport { get; set; }

        /// <summary>
        /// Contact size class of automatically generated points.
        /// </summary>
        public Diameter ContactPointDiameterAuto { get; set; }

        /// <summary>
        /// Touch diameter of automatically generated points: 1.0 (SMALL), 2.0 (MED) or 2.5
        /// (LARGE), which pick the small, medium or large head and tail.
        /// </summary>
        public double ContactSizeAuto
        {
            get { return (int)ContactPointDiameterAuto / 2.0; }
        }

        /// <summary>
        /// Spacing in mm of the automatic edge and grid points.
        /// </summary>
        public Density DensitySetting { get; set; }
    }
}
