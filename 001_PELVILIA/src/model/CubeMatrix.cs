using System.Collections.Generic;
using PELVILIA.model.geom;

namespace PELVILIA.model
{
    /// <summary>
    /// Uniform grid of cubes over a box, indexed [x, y, z] with layer z = 0 at the bottom. Only the
    /// cubes that hold entries are stored; any other index gives an empty cube.
    /// </summary>
    public class CubeMatrix
    {
        private Dictionary<int, Cube> _cubes = new Dictionary<int, Cube>();
        private RHVector3 _min;
        private double _span;

        public CubeMatrix(RHVector3 min, double span, int xNum, int yNum, int zNum)
        {
            _min = min;
            _span = span;
            XNum = xNum;
            YNum = yNum;
            ZNum = zNum;
        }

        public int XNum { get; private set; }
        public int YNum { get; private set; }
        public int ZNum { get; private set; }

        public Cube this[int x, int y, int z]
        {
            get
            {
                Cube cube;
                if (!_cubes.TryGetValue(Key(x, y, z), out cube))
                {
                    cube = new Cube(_min.x + x * _span, _min.y + y * _span, _min.z + z * _span, _span);
                }
                return cube;
            }
        }

        /// <summary>
        /// Adds an entry to the cube at [x, y, z], storing the cube on its first entry.
        /// </summary>
        public void Add(int x, int y, int z, Tuple<int, int> entry)
        {
            Cube cube = this[x, y, z];
            _cubes[Key(x, y, z)] = cube;
            cube.verIdxTriIdxList.Add(entry);
        }

        private int Key(int x, int y, int z)
        {
            return (z * YNum + y) * XNum + x;
        }

        public void Clean()
        {
            foreach (Cube cube in _cubes.Values)
            {
                cube.Clean();
            }
            _cubes.Clear();
        }
    }
}
