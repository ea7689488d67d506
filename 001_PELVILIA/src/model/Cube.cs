using System.Collections.Generic;

namespace PELVILIA.model
{
    /// <summary>
    /// One cell of the uniform grid built by PrintModel.BuildUniformGridSpaceStructure.
    /// </summary>
    public class Cube
    {
        /// <summary>
        /// Entries of (vertex index in the triangle, mesh triangle index) whose vertex lies in
        /// this cube.
        /// </summary>
        public List<Tuple<int, int>> verIdxTriIdxList = new List<Tuple<int, int>>();

        public Cube(double xLow, double yLow, double zLow, double span)
        {
            XLowBound = xLow;
            YLowBound = yLow;
            ZLowBound = zLow;
            Span = span;
            GroupIdx = -1;
        }

        public double XLowBound { get; private set; }
        public double YLowBound { get; private set; }
        public double ZLowBound { get; private set; }
        public double Span { get; private set; }

        /// <summary>
        /// Group the cube is put in; negative until it is grouped.
        /// </summary>
        public int GroupIdx { get; set; }

        public void Clean()
        {
            verIdxTriIdxList.Clear();
        }
    }
}
