using System.IO;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportBase
{
    /// <summary>
    /// One support symbol (a point, a cone or a tree trunk or branch) of a print model.
    /// </summary>
    public abstract class SupportSymbol
    {
        /// <summary>
        /// Kind of symbol. The values are written to .3ws tree records, so they must not change.
        /// </summary>
        public enum SymbolType
        {
            UnKnown = 0,
            NormalPoint = 1,
            ConePoint = 2,
            TreeTrunk = 3,
            TreeBranch = 4
        }

        public SymbolType Type { get; set; }

        public bool SelectSymbol { get; set; }

        public bool SymbolError { get; set; }

        /// <summary>
        /// Whether the symbol lies at the point (a pick on it).
        /// </summary>
        public abstract bool IsNearby(RHVector3 pointIn);

        /// <summary>
        /// Whether the symbol is too close to another to be added beside it.
        /// </summary>
        public abstract bool IsCloseTo(SupportSymbol item);

        public abstract bool IsIdentical(SupportSymbol item);

        public abstract void Translate(double moveX, double moveY, double moveZ);

        /// <summary>
        /// Turns the symbol by -zRot degrees about the vertical axis through the model position.
        /// </summary>
        public abstract void RotateZ(PrintModel belongModel, double zRot);

        /// <summary>
        /// Bytes of one saved record; a kind that is not saved has none.
        /// </summary>
        public virtual uint SavedEntrySize
        {
            get { return 0; }
        }

        /// <summary>
        /// Writes the record with positions relative to center; a kind that is not saved writes
        /// nothing.
        /// </summary>
        public virtual void Write(BinaryWriter w, RHVector3 center)
        {
        }

        /// <summary>
        /// Reads the record that Write wrote, adding center back to the positions.
        /// </summary>
        public virtual void Read(BinaryReader r, RHVector3 center)
        {
        }
    }
}
