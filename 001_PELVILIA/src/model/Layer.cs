/*
 * Holds one horizontal layer of a model as a list of cubes, with a Z lower bound, a span value and
 * a grid size of XNum by YNum. Clean cleans each cube, then empties the list, and the finalizer
 * calls it.
 */
using GLNKG;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace PELVILIA.model
{
    public class Layer
    {
        private double zLowBound;
        private double span = 5;
        public List<Cube> cubeList;
        private int _xNum, _yNum;
        public int XNum { get { return _xNum; } }
        public int YNum { get { return _yNum; } }
        /// <summary>
        /// Computed from the grid size rather than from cubeList, so it can differ from
        /// cubeList.Count. For example, a 3 by 4 layer reports 12 even while the list is empty.
        /// </summary>
        public int Count { get { return _xNum * _yNum; } }
        public Layer(double zLow, double span, int xNum, int yNum)
        {
            cubeList = new List<Cube>();
            zLowBound = zLow;
            this.span = span;
            _xNum = xNum;
            _yNum = yNum;
        }
        /// <summary>
        /// Builds a layer with no grid size, so XNum, YNum and Count are all 0 until set elsewhere.
        /// </summary>
        public Layer(double zLow, double span)
        {
            cubeList = new List<Cube>();
            zLowBound = zLow;
            this.span = span;
            _xNum = 0;
            _yNum = 0;
        }
        ~Layer()
        {
            Clean();
        }
        public void Clean()
        {
            if (cubeList != null)
            {
                foreach (Cube cube in cubeList) 
                    cube.Clean();
                cubeList.Clear();
            }
        }
        public double ZLowBound
        {
            get { return zLowBound; }
        } 
    }
}
