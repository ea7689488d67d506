using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;
using PELVILIA.model.CollisionDetect;

namespace PELVILIA.model.SupportCylinder
{
    public class SupportPointsList : SupportSymbolsList
    {
        public List<SupportPoint> ToList
        {
            get
            {
                List<SupportPoint> points = new List<SupportPoint>();
                foreach (SupportSymbol symbol in _items)
                {
                    // Every stored symbol must be a SupportPoint, or this cast throws.
                    SupportPoint point = (SupportPoint)symbol;
                    points.Add(point);
                }
                return points;
            }
        }

        // 3.0 auto generate necessary support points
        // 3.0 auto generate supply support points
        private static double MIN_V_DISTANCE_BETWEEN_SUP = 0.2;
        private static double MIN_H_DISTANCE_BETWEEN_SUP = 1.0;
        /// <summary>
        /// if angle between normal of triangle k and normal of build plate < OVERHANG_THRESHOLD, triangle k is overhanging
        /// </summary>
        public static double OVERHANG_THRESHOLD = -0.3;// USER SETTING HERE

        /// <summary>
        /// 3.0 cache candidate supporting triangles in layer 0
        /// </summary>
        private List<Cube> candidateCubeList = new List<Cube>();

        /// <summary>
        /// 3.0 cache lowest supporting triangles in layer 0
        /// </summary>
        private List<Cube> groupsLowestList = new List<Cube>();

        /// <summary>
        /// vertex id -> vertex id set (3 points of a triangle are mutual neighbors)
        /// </summary>
        private HashSet<int>[] vtxConnVtxSet;

        /// <summary>
        /// is the vertex traversed
        /// </summary>
        private bool[] vtxTraversal;

        /// <summary>
        /// if no vertex in neighbor triangle has a lower z than the vertex
        /// </summary>
        private bool[] vtxNeibAreaLowest;

        public SupportPointsList(PrintModel parent) : base(parent) { }

        /// <summary>
        /// An item identical to one already stored is silently ignored.
        /// </summary>
        public void Add(SupportPoint item)
        {
            IEnumerable<SupportSymbol> symbols =
                from data in this where data.IsIdentical(item) select data;
            SupportSymbol found = symbols.FirstOrDefault();
            if (found == null)
            {
                _items.Add(item);
            }
        }

        /// <summary>
        /// used by sup manager for validation check
        /// </summary>
        /// <param name="points"></param>
        public void Add(List<SupportPoint> points)
        {
            // A null list leaves the current items unchanged. Any other list replaces them
            // entirely.
            if (points == null)
            {
                return;
            }
            _items.Clear();
            SupportSymbol symbol;
            foreach (SupportPoint spt in points)
            {
                symbol = spt;
                _items.Add(symbol);
            }
        }

        public bool Remove(SupportPoint item)
        {
            return _items.Remove(item);
        }

        public bool Contains(SupportPoint item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(SupportPoint[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// 获取附近（3维空间）是否已经存在支撑点
        /// </summary>
        /// <param name="pointIn"></param>
        /// <returns></returns>
        public override SupportSymbol GetNearby(RHVector3 pointIn)
        {
            SupportSymbol foundSymbol = null;
            foreach (SupportSymbol item in _items)
            {
                // The first stored symbol that reports itself nearby is returned, not the closest
                // one. null is returned when none is nearby.
                if (item.IsNearby(pointIn))
                {
                    foundSymbol = item;
                    break;
                }
            }
            return foundSymbol;
        }

        /// <summary>
        /// 检测点到其他点是否离得太近
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool IsPointCloseToOthers(SupportPoint point, double h_thresh, double v_thresh)
        {
            foreach (SupportPoint stored in _items)
            {
                // A point is too close only when both tests hold: 3D distance below h_thresh and
                // height difference below v_thresh. For example, two points 0.5 apart in X and 0.3
                // apart in Z are both kept, because 0.3 is not below 0.2.
                if (point.Position.Subtract(stored.Position).Length < h_thresh
                    && Math.Abs(point.Position.z - stored.Position.z) < v_thresh)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// adds item unless another point is too close to it
        /// </summary>
        /// <param name="item"></param>
        /// <returns>return false when there's another point close to item</returns>
        public override bool AddWithCheckDistance(SupportSymbol item)
        {
            // if the feature required are not supported (i.e. not a SupportPoint), throw exception
            SupportPoint point = (SupportPoint)item;

            if (IsPointCloseToOthers(point,MIN_H_DISTANCE_BETWEEN_SUP,MIN_V_DISTANCE_BETWEEN_SUP))
            {
                return false;
            }

            _items.Add(point);
            return true;
        }

        /// <summary>
        /// 3.0 auto generation of support points for cylinders
        /// </summary>
        public override void GenerateAuto()
        {
            // if the model does not exist or is not selected (only auto support generation for selected model)
            if (BelongModel == null || BelongModel.originalModel == null)
            {
                return;
            }
            if (!BelongModel.Selected) return;

            // 1. clear points previously generated   
            Clear();
            // Clearing must come first, because AddWithCheckDistance compares new points against
            // every stored point.
            Status = STATUS.Busy;

            // 2. find positions and normals of support points, generate support points from that info
            List<Quadruple<PrintModel, double, RHVector3, RHVector3>> candSupPosList;// first: model, second: diameter, third: position, fourth: orientation
            PrintModel model = BelongModel;
            findNecessarySupportPoints(model, out candSupPosList);

            // A null list means either an abort or no candidate region was found, and both are
            // reported as UserAbort.
            if ((candSupPosList == null) || (Command == COMMAND.Abort))
            {
                Status = STATUS.UserAbort;
                Command = COMMAND.None;
                OnGenerateAutoDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return;
            }

            foreach (Quadruple<PrintModel, double, RHVector3, RHVector3> candSupPos in candSupPosList)
            {
                SupportPoint sup = new SupportPoint(candSupPos.Third, candSupPos.Fourth, candSupPos.Second);
                AddWithCheckDistance(sup);
            }

            if (Command == COMMAND.Abort)
            {
                // Only an abort right after the necessary points clears the list. Aborts in later
                // phases keep the points already added.
                Clear();
                Status = STATUS.UserAbort;
                Command = COMMAND.None;
                OnGenerateAutoDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return;
            }

            // 3. automatically generate dense edge supports 
            genEdgeSupportPoints();
            OnGenerateAutoProcessRateUpdate(this, new ProcessRateEventArgs(90));

            if (Command == COMMAND.Abort)
            {
                Status = STATUS.UserAbort;
                Command = COMMAND.None;
                OnGenerateAutoDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return;
            }

            // 4. automatically generate dense grid supports
            genGridSupportPoints();
            OnGenerateAutoProcessRateUpdate(this, new ProcessRateEventArgs(100));

            if (Command == COMMAND.Abort)
            {
                Status = STATUS.UserAbort;
                Command = COMMAND.None;
                OnGenerateAutoDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                return;
            }

            Status = STATUS.Done;
            OnGenerateAutoDone(this, new GenerateDoneEventArgs());
        }

        /// <summary>
        /// 3.0 algorithm main body, find positions and normals for necessary support points
        /// </summary>
        /// <param name="model"></param>
        /// <param name="candSupPosList">first: model, second: diameter, third: position, fourth: orientation</param>
        private void findNecessarySupportPoints(PrintModel model, out List<Quadruple<PrintModel, double, RHVector3, RHVector3>> candSupPosList)
        {
            float span = 0.4F;
            CubeMatrix cubeMatrix = null;
            candSupPosList = null;
            candidateCubeList.Clear();
            groupsLowestList.Clear(); 
            try
            {
                // The 0.4 span sets the cube size of the uniform grid. The grouping tolerance and
                // the neighbour distance in groupCandUnitSpace assume this value.
                model.BuildUniformGridSpaceStructure(span, OVERHANG_THRESHOLD, out cubeMatrix);
            }
            catch(OutOfMemoryException exc)
            {
                // The grid reference is dropped and a collection is forced before rethrowing, so
                // the large grid can be reclaimed while the error propagates.
                cubeMatrix = null;
                GC.Collect();
                throw exc;
            }
            selectCandUnitSpace(cubeMatrix);
            if (Command == COMMAND.Abort)
            {
                cubeMatrix.Clean();
                cubeMatrix = null;
                return;
            }
            int groupIdx = 0;
            // With no candidate cubes, candSupPosList stays null. GenerateAuto handles a null list
            // the same way as a user abort.
            if (candidateCubeList.Count == 0)
            {
                return;
            }
            List<List<Cube>> groupCandCubeList = groupCandUnitSpace(span, ref groupIdx);
            if (Command == COMMAND.Abort)
            {
                cubeMatrix.Clean();
                cubeMatrix = null;
                return;
            }
            selectLowestFromGroupedUnitSpace(model, groupIdx, groupCandCubeList);
            if (Command == COMMAND.Abort)
            {
                cubeMatrix.Clean();
                cubeMatrix = null;
                return;
            }
            // 3.0 reduce vertical ruggedness by prioritizing bigger groups
            groupsLowestList.Sort((x, y) => -x.verIdxTriIdxList.Count.CompareTo(y.verIdxTriIdxList.Count));
            if (Command == COMMAND.Abort)
            {
                cubeMatrix.Clean();
                cubeMatrix = null;
                return;
            }

            // construct a graph to show adjacency of vertices
            ConstructVertexGraph(model);
            if (Command == COMMAND.Abort)
            {
                cubeMatrix.Clean();
                cubeMatrix = null;
                return;
            }
            vtxTraversal = new bool[model.originalModel.vertices.Count];
            vtxNeibAreaLowest = new bool[model.originalModel.vertices.Count];

            candSupPosList = new List<Quadruple<PrintModel, double, RHVector3, RHVector3>>();
            // This is the progress-report stride, one tenth of the count with a minimum of 1. For
            // example, 37 groups give a report every 3rd group.
            int tmp = groupsLowestList.Count >= 10 ? (groupsLowestList.Count / 10) : 1;
            for (int j = 0; j < groupsLowestList.Count; j++)
            {
                Cube subCube = groupsLowestList[j];
                if (subCube.verIdxTriIdxList.Count == 0)
                {
                    continue;
                }

                // 计算支撑接触点坐标并添加到支撑点信息表中
                // Phase Three - Calculate th center and add to the Support Table
                int index = 0;//暂时每个cube只选取一个面，作为其接触面
                foreach (Tuple<int, int> verIdxTriIdx in subCube.verIdxTriIdxList)
                {
                    // Only one contact point is taken per cube. index rises only when the
                    // lowest-vertex test passes, so later entries are still tried after a failing
                    // one.
                    if (index > 0)
                    {
                        break;
                    }
                    TopoTriangle triWC = model.getTriWorByMesh(verIdxTriIdx.Second);
                    RHVector3 triVer = triWC.vertices[verIdxTriIdx.First].pos;
                    RHVector3 tempVector = triWC.Center.Subtract(triVer);
                    // The contact point is moved from the vertex toward the triangle centre. The
                    // offset is capped at unit length and then scaled. For example, a centre 3
                    // units away is normalized to 1, and with LARGE the point sits 0.35 from the
                    // vertex.
                    if (tempVector.Length > 1)
                        tempVector.NormalizeSafe();
                    // 3.0 auto generation of support points for cylinders
                    if (BelongModel.SupportCylinder.ContactPointDiameterAuto == Diameter.LARGE)
                    {
                        tempVector.Scale(0.35);
                    }
                    else if (BelongModel.SupportCylinder.ContactPointDiameterAuto == Diameter.MED)
                    {
                        tempVector.Scale(0.2);
                    }
                    else
                    {
                        tempVector.Scale(0.1);
                    }
                    RHVector3 tempSupPoint = triVer.Add(tempVector);
                    // 3.0 auto generate bigger necessary support points
                    if (isLowestInNeighborArea(model, verIdxTriIdx.First, verIdxTriIdx.Second))
                    {
                        candSupPosList.Add(new Quadruple<PrintModel, double, RHVector3, RHVector3>(model, BelongModel.SupportCylinder.ContactSizeAuto, tempSupPoint,
                            triWC.normal));
                        index++;
                    }
                }
                if (j % tmp == 0)
                {
                    // This phase maps to 70–85 percent of the overall progress.
                    OnGenerateAutoProcessRateUpdate(this, new ProcessRateEventArgs((uint)((double)j / (double)groupsLowestList.Count * 15.0 + 70.0)));
                }
                if (Command == COMMAND.Abort)
                {
                    candSupPosList.Clear();
                    break;
                }
            }

            { 
                // The per-run caches are emptied so the large arrays hold no references after
                // generation.
                for (int i = 0; i < vtxConnVtxSet.Length; i++)
                {
                    if (vtxConnVtxSet[i] != null)
                    {
                        vtxConnVtxSet[i].Clear();
                    }
                }
                Array.Clear(vtxConnVtxSet, 0, vtxConnVtxSet.Length);
                Array.Clear(vtxNeibAreaLowest, 0, vtxNeibAreaLowest.Length);
                Array.Clear(vtxTraversal, 0, vtxTraversal.Length);
                cubeMatrix.Clean();
                cubeMatrix = null;
            }
        }

        /// <summary>
        /// 3.0 select lowest cube in each grouped unit space
        /// </summary>
        /// <param name="groupNum"></param>
        /// <param name="groupCandCubeList"></param>
        private void selectLowestFromGroupedUnitSpace(PrintModel model, int groupNum, List<List<Cube>> groupCandCubeList)
        {
            int tmp = groupNum >= 10 ? (groupNum / 10) : 1;
            for (int i = 0; i < groupNum; i++)
            {
                List<Cube> lowestCube = new List<Cube>(); 
                double oriLowBoundZ = Double.PositiveInfinity;
                double oriVertexZ= Double.PositiveInfinity;

                foreach (Cube cube in groupCandCubeList[i])
                {
                    // A strictly lower cube resets the choice and records the lowest vertex height
                    // found in it.
                    if (cube.ZLowBound < oriLowBoundZ)
                    {
                        oriLowBoundZ = cube.ZLowBound;
                        lowestCube.Clear();
                        lowestCube.Add(cube);
                        foreach (Tuple<int, int> verIdxTriIdx in cube.verIdxTriIdxList)
                        {
                            TopoTriangle triWC = model.getTriWorByMesh(verIdxTriIdx.Second);
                            RHVector3 vertex = triWC.vertices[verIdxTriIdx.First].pos;
                            if (vertex.z < oriVertexZ)
                            {
                                oriVertexZ = vertex.z;
                            }
                        }
                    }
                    else if (Math.Abs(cube.ZLowBound - oriLowBoundZ) < 0.01)
                    {
                        foreach (Tuple<int, int> verIdxTriIdx in cube.verIdxTriIdxList)
                        {
                            TopoTriangle triWC = model.getTriWorByMesh(verIdxTriIdx.Second);
                            RHVector3 vertex = triWC.vertices[verIdxTriIdx.First].pos;
                            if (vertex.z < oriVertexZ)
                            {
                                if (!lowestCube[0].Equals(cube))
                                {
                                    oriLowBoundZ = cube.ZLowBound;
                                    lowestCube.Clear();
                                    lowestCube.Add(cube);
                                }
                                oriVertexZ = vertex.z;
                            }
                        }
                    }
                    if (Command == COMMAND.Abort)
                    {
                        break;
                    }
                }
                if (Command == COMMAND.Abort)
                {
                    return;
                }
                // At most one cube per group is added to groupsLowestList.
                if (lowestCube.Count < 2)
                {
                    foreach (Cube cube in lowestCube)
                    {
                        groupsLowestList.Add(cube);
                    }
                }
                else
                {
                    // The average of the low-bound X/Y corners is computed, and the cube nearest
                    // that average is kept as the group representative.
                    double sumX = 0, sumY = 0;
                    foreach (Cube cube in lowestCube)
                    {
                        sumX += cube.XLowBound;
                        sumY += cube.YLowBound;
                    }
                    sumX /= lowestCube.Count;
                    sumY /= lowestCube.Count;
                    Cube closestToMean = null;
                    double closestToMeanDistance = Double.PositiveInfinity;
                    foreach (Cube cube in lowestCube)
                    {
                        double tmpDistance = Math.Pow(cube.XLowBound - sumX, 2) + Math.Pow(cube.YLowBound - sumY, 2);
                        if (tmpDistance < closestToMeanDistance)
                        {
                            closestToMeanDistance = tmpDistance;
                            closestToMean = cube;
                        }
                    }
                    if (closestToMean != null)
                    {
                        groupsLowestList.Add(closestToMean);
                    }
                }
                if (i % tmp == 0)
                {
                    // This phase maps to 55–70 percent.
                    OnGenerateAutoProcessRateUpdate(this, new ProcessRateEventArgs((uint)((double)i / (double)groupNum * 15.0 + 55.0)));
                }
            }
        }

        /// <summary>
        /// 3.0 group unit space considering span distance
        /// </summary>
        /// <param name="span"></param>
        /// <param name="groupIdx"></param>
        /// <returns>list of groups</returns>
        private List<List<Cube>> groupCandUnitSpace(float span, ref int groupIdx)
        {
            List<List<Cube>> groupCandCubeList = new List<List<Cube>>();
            List<Cube> thisGroup = new List<Cube>();
            groupCandCubeList.Add(thisGroup);
            thisGroup.Add(candidateCubeList[0]);
            candidateCubeList[0].GroupIdx = groupIdx++;
            int tmp = candidateCubeList.Count >= 10 ? (candidateCubeList.Count / 10) : 1;
            for (int i = 0; i < candidateCubeList.Count; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    // Cubes join when the sum of their X, Y and Z low-bound differences is at most
                    // one span. Two cubes one span apart along a single axis (0.4) join, but
                    // diagonal neighbours (0.8) do not. The extra 0.01 absorbs floating-point
                    // error in the bounds.
                    if (Math.Abs(candidateCubeList[i].XLowBound - candidateCubeList[j].XLowBound) + Math.Abs(candidateCubeList[i].YLowBound - candidateCubeList[j].YLowBound) + Math.Abs(candidateCubeList[i].ZLowBound - candidateCubeList[j].ZLowBound) <= span + 0.01)
                    {
                        // A cube that matches several earlier cubes is added to each of their
                        // groups' lists. Its GroupIdx ends up as the group of the last match.
                        candidateCubeList[i].GroupIdx = candidateCubeList[j].GroupIdx;
                        groupCandCubeList[candidateCubeList[j].GroupIdx].Add(candidateCubeList[i]);
                        if (Command == COMMAND.Abort)
                            break;
                    }
                }
                if (Command == COMMAND.Abort)
                    break;
                // A new group is opened only while GroupIdx is still negative, so candidate cubes
                // are expected to start with a negative GroupIdx. Cube 0 was given group 0 before
                // the loop, and its inner loop is empty.
                if (candidateCubeList[i].GroupIdx < 0)
                {
                    thisGroup = new List<Cube>();
                    thisGroup.Add(candidateCubeList[i]);
                    groupCandCubeList.Add(thisGroup);
                    candidateCubeList[i].GroupIdx = groupIdx++;
                }
                if (i % tmp == 0)
                {
                    // This phase maps to 40–55 percent.
                    OnGenerateAutoProcessRateUpdate(this, new ProcessRateEventArgs((uint)((double)i / (double)candidateCubeList.Count * 15 + 40)));
                }
            }

            return groupCandCubeList;
        }

        /// <summary>
        /// 3.0 select cube that contains mesh vertex in layer one from cubeMatrix and add it to candidate cube list
        /// </summary>
        /// <param name="cubeMatrix"></param>
        private void selectCandUnitSpace(CubeMatrix cubeMatrix)
        {
            // Select layer 0
            for (int i = 0; i < cubeMatrix.XNum; i++)
            {
                for (int j = 0; j < cubeMatrix.YNum; j++)
                {
                    if (cubeMatrix[i, j, 0].verIdxTriIdxList.Count > 0)
                    {
                        candidateCubeList.Add(cubeMatrix[i, j, 0]);
                    }
                }
            }
            if (Command == COMMAND.Abort)
            {
                return;
            }
            int tmp = cubeMatrix.ZNum >= 10 ? (cubeMatrix.ZNum / 10) : 1;
            // A cube in layer i + 1 is a candidate only when the cube directly below it in layer i
            // holds no mesh entries. The candidates are therefore the bottom cells of each filled
            // column, where a downward-facing surface begins. Layer 0 was taken above without that
            // test.
            for (int i = 0; i < cubeMatrix.ZNum - 1; i++)
            {
                for (int j = 0; j < cubeMatrix.XNum; j++)
                {
                    for (int k = 0; k < cubeMatrix.YNum; k++)
                    {
                        if (cubeMatrix[j, k, i].verIdxTriIdxList.Count == 0)
                        {
                            Cube cube = cubeMatrix[j, k, i + 1];
                            if (cube.verIdxTriIdxList.Count > 0) candidateCubeList.Add(cube);
                        }
                    }
                }
                if (i % tmp == 0)
                {
                    // This phase maps to 25–40 percent.
                    OnGenerateAutoProcessRateUpdate(this, new ProcessRateEventArgs((uint)((double)i / (double)cubeMatrix.ZNum * 15 + 25)));
                }
                if (Command == COMMAND.Abort)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 3.0 construct a graph to show adjacency of vertices
        /// </summary>
        /// <param name="model"></param>
        private void ConstructVertexGraph(PrintModel model)
        {
            // Each triangle makes its three vertices mutual neighbours. Vertex ids must be valid
            // indices below the vertex count.
            int[] connVerts = new int[3];
            vtxConnVtxSet = new HashSet<int>[model.originalModel.vertices.Count];
            foreach (TopoTriangle triangle in model.originalModel.triangles.triangles)
            {
                connVerts[0] = triangle.vertices[0].id;
                connVerts[1] = triangle.vertices[1].id;
                connVerts[2] = triangle.vertices[2].id;
                for (int i = 0; i < triangle.vertices.Length; i++)
                {
                    if (vtxConnVtxSet[connVerts[i]] == null)
                        vtxConnVtxSet[connVerts[i]] = new HashSet<int>();

                    vtxConnVtxSet[connVerts[i]].Add(connVerts[(i + 1) % 3]);
                    vtxConnVtxSet[connVerts[i]].Add(connVerts[(i + 2) % 3]);
                }
                if (Command == COMMAND.Abort)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 3.0 Find whether a vertex has no neighbor triangles lower than it is.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="triVertex"></param>
        /// <param name="triIdx"></param>
        /// <returns></returns>
        private bool isLowestInNeighborArea(PrintModel model, int triVertex, int triIdx)
        {
            // If the cache arrays do not match the vertex count of model.Model, every vertex is
            // reported as lowest.
            if (vtxNeibAreaLowest.Length != model.Model.vertices.Count || vtxTraversal.Length != model.Model.vertices.Count)
            {
                return true;
            }
            int[] connVerts = new int[3];
            for (int i = 0; i < model.originalModel.triangles.triangles[triIdx].vertices.Length; i++)
            {
                connVerts[i] = model.originalModel.triangles.triangles[triIdx].vertices[i].id;
            }
            int vtxId = connVerts[triVertex];
            RHVector3 triVtxPosWC = model.vtxPosWorldCor[vtxId];
            // Results are memoized per vertex, so each vertex's neighbourhood is evaluated at most
            // once per run.
            if (vtxTraversal[vtxId])
            {
                return vtxNeibAreaLowest[vtxId];
            }
            vtxTraversal[vtxId] = true;
            bool isLowestInNeighborArea = true;

            HashSet<int> neibVerts = vtxConnVtxSet[vtxId];
            if (neibVerts == null)
            {
                // A vertex that belongs to no triangle has no neighbours and counts as lowest.
                return true;
            }
            foreach (int neibVtx in neibVerts)
            {
                if (neibVtx >= 0 && neibVtx < model.vtxPosWorldCor.Length)
                {
                    triVtxPosWC = model.vtxPosWorldCor[neibVtx];
                    // A higher neighbour has this vertex below it, so it is marked as evaluated
                    // and not lowest without visiting it again. A neighbour at equal height
                    // disqualifies neither vertex.
                    if (triVtxPosWC.z > model.vtxPosWorldCor[vtxId].z)
                    {
                        vtxTraversal[neibVtx] = true;
                        vtxNeibAreaLowest[neibVtx] = false;
                    }
                    else if (triVtxPosWC.z < model.vtxPosWorldCor[vtxId].z)
                    {
                        isLowestInNeighborArea = false;
                    }
                }
            }

            vtxNeibAreaLowest[vtxId] = isLowestInNeighborArea;
            return isLowestInNeighborArea;
        }

        /// <summary>
        /// 3.0 automatically generate dense edge supports
        /// </summary>
        private void genEdgeSupportPoints()
        {
            PrintModel model = BelongModel;
            //adjacent triangles of each edge, (Key: edgeid, Value: a HashSet of connected triangles (by Id))
            HashSet<int>[] edgeConnTriSet;
            //store triangles by ID (Key: index, Value: TopoTriangle)  
            List<TopoTriangle> triListByID;
            //triangles that is horizontal/parallel with the xOy plane
            List<TopoTriangle> horizontalTriList;
            constructEdgeGraph(model, out edgeConnTriSet, out triListByID, out horizontalTriList);
            //converted edges of concave (from horizontalTriList, triListByID, edgeConnTriSet)
            List<TopoEdge> finalEdgeList;
            findEdge(model, edgeConnTriSet, horizontalTriList, triListByID, out finalEdgeList);
            //the point where support will be generated on the edge
            List<SupportPoint> candSupPosListByEdge;
            addEdgeSup(model, finalEdgeList, out candSupPosListByEdge);
            if (candSupPosListByEdge == null)
            {
                return;
            }
            foreach (SupportPoint point in candSupPosListByEdge)
            {
                AddWithCheckDistance(point);
            }
            // the arrays are set to null here to avoid popping the OutOfMemory Exception

            {
                for (int i = 0; i < edgeConnTriSet.Length; i++)
                {
                    if (edgeConnTriSet[i] != null)
                    {
                        edgeConnTriSet[i].Clear();
                    }
                }
                Array.Clear(edgeConnTriSet, 0, edgeConnTriSet.Length);
                edgeConnTriSet = null;
                horizontalTriList = null;
                triListByID = null;
                finalEdgeList = null;
                candSupPosListByEdge = null;
            }
        }

        /// <summary>
        /// construct a graph about the concave edges of vertices
        /// </summary>
        /// <param name="model"></param>
        /// <param name="edgeConnTriSet"></param>
        /// <param name="triListByID"></param>
        /// <param name="horizontalTriList"></param>
        private void constructEdgeGraph(PrintModel model, out HashSet<int>[] edgeConnTriSet, out List<TopoTriangle> triListByID, out List<TopoTriangle> horizontalTriList)
        {
            // Edge ids index this array directly, so every id must be below the edge count. Each
            // set holds the indices of the triangles that use that edge.
            edgeConnTriSet = new HashSet<int>[model.originalModel.edgeStorage.e.Count];//edge array ; each element in it is a HashSet ; Each HashSet includes several numbers/indices that represent the indices of triangles that use the edge . E.g. cell[2] = {3,4,5}, meaning that the triangle numbered 3 , 4 ,5 use the EDGE[2].
            triListByID = new List<TopoTriangle>();  //triangle(ver1...ver3 and edge1...edge3) list ; store the triangle info in a List according to its place in the mesh file(I think). E.g. triListByID[2] = the 3rd triangle, including its vertices and edges. ;  however, the topotriangle's id is set to the index in the constructTriLib() func linearly , so in this func , the topotriangle ID is still 0.
            horizontalTriList = null;   //it will hold those triangles all vertices of which are horizontal/parallel. In fact ,there always holds togther two triangles that have horizontal vertices , because they are need to form a flat surface like a "door".
            horizontalTriList = new List<TopoTriangle>();
            int triIdx = -1;

            //for each triangle in the mesh file
            foreach (TopoTriangle tri in model.originalModel.triangles.triangles)
            {
                // triIdx is the position of the triangle in the mesh list. It becomes the id that
                // findEdge uses to index triListByID.
                triIdx++;
                TopoVertex[] verticesOfTri = tri.vertices;
                TopoEdge[] edgesOfTri = tri.edges;
                //for each edge in one certain triangle
                for (int i = 0; i < 3; i++)
                {
                    // A new array is created on every pass, and only slot i is used.
                    int[] edgeId = new int[3];
                    edgeId[i] = edgesOfTri[i].id;       //then write the current triangle into the HashSet(cell, in this case) according to the id of edge (edgeId[i])

                    if (edgeConnTriSet[edgeId[i]] == null)
                    {
                        //each edge in edgeConnTrislist has several triangles holding it
                        edgeConnTriSet[edgeId[i]] = new HashSet<int>();
                    }
                    edgeConnTriSet[edgeId[i]].Add(triIdx);
                }

                //rewrite the vertices and edges of a triangle to a triangle that active ID
                TopoTriangle tmp = new TopoTriangle(triIdx, verticesOfTri[0], verticesOfTri[1], verticesOfTri[2], edgesOfTri[0], edgesOfTri[1], edgesOfTri[2]);
                triListByID.Add(tmp);   //list triangles one by one
                // The world-space triangle receives the mesh index and edges, so its id and edge
                // ids match edgeConnTriSet and triListByID.
                TopoTriangle tmp2 = model.getTriWorByMesh(tmp.id);
                tmp2.id = tmp.id;       //same with tmp
                tmp2.edges[0] = edgesOfTri[0];
                tmp2.edges[1] = edgesOfTri[1];
                tmp2.edges[2] = edgesOfTri[2];

                //if triangle are all horizontal , add it to a new list(horizontalTriList)
                if (tmp2.normal.z < -0.999)
                {
                    horizontalTriList.Add(tmp2);
                }
            }
        }

        /// <summary>
        /// find all edges of model and save them in a List , then use the other two short
        /// </summary>
        /// <param name="model"></param>
        /// <param name="edgeConnTriSet"></param>
        /// <param name="horizontalTriList"></param>
        /// <param name="triListByID"></param>
        /// <param name="finalEdgeList"></param>
        private void findEdge(PrintModel model, HashSet<int>[] edgeConnTriSet, List<TopoTriangle> horizontalTriList, List<TopoTriangle> triListByID, out List<TopoEdge> finalEdgeList)
        {
            List<TopoEdge> tempEdgeList = new List<TopoEdge>();
            List<TopoEdge> tempEdgeList2 = new List<TopoEdge>();//store edges that are combined.
            Hashtable hprTable = new Hashtable();  // a Hash table that is used to cacl a uniqe index number for a edge.

            finalEdgeList = new List<TopoEdge>();

            foreach (TopoTriangle surTri in horizontalTriList) //horizontalTriList is the list of triangles that all of their 3 vertices are parallel with the xoy plane
            {
                for (int i = 0; i < 3; i++)
                {
                    //some edges maybe exist several times 
                    HashSet<int> ConnTri = edgeConnTriSet[surTri.edges[i].id];//find all triangles that include the edge surTri[i] = horizontalTriList[..].edges[0,1,2] , and load their triangle-id into this set.

                    foreach (int triIdx in ConnTri)
                    {
                        // if at least one triangle with different normals are found, we add this edge to the List (tempEdgelist)
                        if (triListByID[triIdx].normal.z != triListByID[surTri.id].normal.z || triListByID[triIdx].normal.y != triListByID[surTri.id].normal.y || triListByID[triIdx].normal.x != triListByID[surTri.id].normal.x)
                        {
                            tempEdgeList.Add(surTri.edges[i]);
                        }
                    }
                }
            }
            //to here all edges of horizontalTriList are found out. a edge might found more than one times.
            //from here , we will seek out vertices of a facet from edges combining those edges maybe through its two vertices.
            while (tempEdgeList.Count > 0)
            {
                //step 1)
                TopoEdge edge = new TopoEdge(tempEdgeList[0].v1, tempEdgeList[0].v2);
                tempEdgeList2.Add(edge);
                tempEdgeList.Remove(tempEdgeList[0]);
                //step 2)
                //because there are some edges are equal but their start/end vertices may vary , it's necessary to find all edges that are equal with edge(above)
                for (int i = 0; i < tempEdgeList.Count; i++)
                {
                    RHVector3 cEdg = edge.v1.pos.Subtract(edge.v2.pos);
                    RHVector3 otherEdg = tempEdgeList[i].v1.pos.Subtract(tempEdgeList[i].v2.pos);
                    cEdg.NormalizeSafe();
                    otherEdg.NormalizeSafe();
                    //if two edges are parallel, then next step
                    if (cEdg.ScalarProduct(otherEdg) > 0.995 || cEdg.ScalarProduct(otherEdg) < -0.995)
                    {
                        //A.edge[0].vertex0 == B.edge[1].vertex0
                        if (edge.v1.id == tempEdgeList[i].v1.id)
                        {
                            edge.v1 = tempEdgeList[i].v2;   //let the vertex 0 of A.edge[0] be the one of B's another vertex.
                            tempEdgeList.Remove(tempEdgeList[i]);   //remove the combined one in to tempEdgeList[]
                            tempEdgeList2.Add(edge);    //edges in this list are checked , or added in this pass , saviong for next selection
                            // Setting i to -1 restarts the scan after each merge, because the
                            // extended edge may now touch edges that were skipped earlier.
                            i = -1;
                        }
                        else if (edge.v1.id == tempEdgeList[i].v2.id)
                        {
                            edge.v1 = tempEdgeList[i].v1;
                            tempEdgeList.Remove(tempEdgeList[i]);
                            tempEdgeList2.Add(edge);
                            i = -1;
                        }
                        else if (edge.v2.id == tempEdgeList[i].v1.id)
                        {
                            edge.v2 = tempEdgeList[i].v2;
                            tempEdgeList.Remove(tempEdgeList[i]);
                            tempEdgeList2.Add(edge);
                            i = -1;
                        }
                        else if (edge.v2.id == tempEdgeList[i].v2.id)
                        {
                            edge.v2 = tempEdgeList[i].v1;
                            tempEdgeList.Remove(tempEdgeList[i]);
                            tempEdgeList2.Add(edge);
                            i = -1;
                        }
                    }
                }//for (int i = 0; i < tempEdgeList.Count; i++) loop end
            }//while (tempEdgeList.Count > 0), loop end

            for (int i = 0; i < tempEdgeList2.Count; i++)  //overlapping     edge. this ^^^ loop will generate very much duplicated edges , so filter them out.
            {
                // The key depends on the order of the vertex ids, so the same edge with its ends
                // swapped gives a different key and is not filtered.
                long number = Convert.ToInt64(tempEdgeList2[i].v1.id) * 100000 * 5915587277 + Convert.ToInt64(tempEdgeList2[i].v2.id) * 100000 * 1500450271;//calc the edge-veres-id and ensure uniqueness.
                if (hprTable[number] == null)//edge [v1,v2] is not duplicated
                {
                    hprTable.Add(number, tempEdgeList2[i].id);
                    finalEdgeList.Add(tempEdgeList2[i]);
                }
            }
        }

        /// <summary>
        /// new version to implement the editing of edge supports in "密度" attribute tabpage in setup window
        /// </summary>
        /// <param name="model"></param>
        /// <param name="edgeList"></param>
        /// <param name="candSupPosListByEdge"></param>
        private void addEdgeSup(PrintModel model, List<TopoEdge> edgeList, out List<SupportPoint> candSupPosListByEdge)
        {
            candSupPosListByEdge = new List<SupportPoint>();//store the point besides an edge of the model , for "密度" concerned
            for (int i = 0; i < edgeList.Count; i++)
            {
                TopoEdge edge = edgeList[i];
                RHVector3 ev1 = new RHVector3(0, 0, 0);
                RHVector3 ev2 = new RHVector3(0, 0, 0);
                // Edge vertices are in mesh coordinates and are transformed to world space before
                // the points are placed.
                model.TransformPoint(edge.v1.pos, ev1);
                model.TransformPoint(edge.v2.pos, ev2);

                List<RHVector3> tempEdgeSupPos;
                calAndAddEdgeSupPoint(ev1, ev2, out tempEdgeSupPos);

                // Edge points always use a straight-down orientation.
                RHVector3 tempSupDir = new RHVector3(0.0F, 0.0F, -1.0F);
                RHVector3 tempSupPos = null;
                for (int j = 0; j < tempEdgeSupPos.Count; j++)
                {
                    tempSupPos = tempEdgeSupPos[j];
                    // 3.0 auto generate supply support points with scanner enabled
                    candSupPosListByEdge.Add(new SupportPoint(tempSupPos, tempSupDir, BelongModel.SupportCylinder.ContactSizeAuto));
                }
            }
        }

        private void calAndAddEdgeSupPoint(RHVector3 edgeVertex1, RHVector3 edgeVertex2, out List<RHVector3> edgeSupPointList)
        {
            edgeSupPointList = new List<RHVector3>();
            RHVector3 cf;
            int densitysetting = (int)BelongModel.SupportCylinder.DensitySetting;
            RHVector3 distance = edgeVertex1.Subtract(edgeVertex2);
            // Convert.ToInt16 rounds the edge length to the nearest whole unit. For example, a 5.6
            // long edge with density 2 gives length 6, so i runs 2, 4, 6; the point at 6 lies past
            // the far vertex and the check below drops it.
            int length = Convert.ToInt16(distance.Length);
            distance.NormalizeSafe();
            // An edge shorter than one density step, after rounding, gets no edge points.
            if (length >= densitysetting)
            {
                for (int i = densitysetting; i <= length; i += densitysetting)
                {
                    // distance is a unit vector before each Scale and is renormalized after it.
                    // Each step therefore scales by i alone, never by the product of earlier
                    // steps.
                    distance.Scale(i);
                    cf = edgeVertex2.Add(distance);
                    // This keeps only points strictly inside the edge from edgeVertex2 toward
                    // edgeVertex1. Rounding length up would otherwise place a point beyond the far
                    // vertex.
                    if (edgeVertex2.Distance(cf) < edgeVertex2.Distance(edgeVertex1))
                    {
                        edgeSupPointList.Add(cf);
                    }
                    distance.NormalizeSafe();
                }
            }
        }

        /// <summary>
        /// 3.0 auto generate supply support points with scanner enabled
        /// </summary>
        private void genGridSupportPoints()
        {
            PrintModel model = BelongModel;

            RHVector3 boundMax = model.BoundingBoxWOSupport.maxPoint;
            RHVector3 boundMin = model.BoundingBoxWOSupport.minPoint;
            RHVector3 diffVec = boundMax.Subtract(boundMin);
            // The density setting is cut to a whole number before use, so a fractional setting
            // acts as its integer part.
            double densitysetting = (int)(BelongModel.SupportCylinder.DensitySetting);
            // The grid covers the bounding box with one extra column and row. For example, width
            // 10 with density 3 gives 3 + 1 = 4 columns, centred at min + 1.5, 4.5, 7.5 and 10.5.
            int xMax = (int)(diffVec.x / densitysetting) + 1;
            int yMax = (int)(diffVec.y / densitysetting) + 1;

            for (int ii = 0; ii < xMax; ii++)
            {
                for (int jj = 0; jj < yMax; jj++)
                {
                    double pointX = ii * densitysetting + boundMin.x + densitysetting / 2;
                    double pointY = jj * densitysetting + boundMin.y + densitysetting / 2;
                    int count = 0;
                    RHVector3 tryX = new RHVector3(pointX, pointY, 0);
                    RHVector3 dirZ = new RHVector3(0.0F, 0.0F, 1.0F);
                    RHVector3 rayEnd = null;
                    RHVector3 rayN = null;

                    List<Triple<double, RHVector3, PrintModel>> raystopList = null;
                    // A ray is cast upward from z = 0 at the cell centre. If it hits nothing, up
                    // to four jittered positions are tried. count reaching 5 means no attempt hit,
                    // and the cell is skipped.
                    while ((count < 5) && !(RayCollisionDetect.getPickTouchList(typeof(PrintModel),
                        tryX, dirZ, OVERHANG_THRESHOLD, out raystopList)))
                    {
                        // Each retry offsets the sample by a quarter step diagonally. With count
                        // 0, 1, 2, 3 the signs of (x, y) are (+,+), (-,+), (-,-), (+,-), and count
                        // 4 repeats (+,+). With density 4, the first retry moves the point by (+1,
                        // +1).
                        pointX = ii * densitysetting + boundMin.x + densitysetting / 2
                            + densitysetting / 4 * Math.Pow(-1, (count + 1) / 2 + 2);
                        pointY = jj * densitysetting + boundMin.y + densitysetting / 2
                            + densitysetting / 4 * Math.Pow(-1, (count + 2) / 2 + 1);
                        tryX = new RHVector3(pointX, pointY, 0);
                        count++;
                    }
                    if (count < 5)
                    {
                        if ((null != raystopList) && (raystopList.Count > 0))
                        {
                            foreach (Triple<double, RHVector3, PrintModel> tmp in raystopList)
                            {
                                // tmp.First is the hit distance along +Z from the ray start at z =
                                // 0, so the contact point sits at that height above tryX.
                                rayEnd = tryX.Add(new RHVector3(0, 0, tmp.First));
                                rayN = tmp.Second;
                                PrintModel pm = tmp.Third;
                                // The ray collects hits on every PrintModel. Only hits on the
                                // model being supported become points.
                                if (pm == model)
                                {
                                    SupportPoint point = new SupportPoint(rayEnd, rayN, BelongModel.SupportCylinder.ContactSizeAuto);
                                    pm.SupportCylinder.AddWithCheckDistance(point);
                                }
                            }
                        }
                    }
                }
            }
        }

        public override ushort Tag
        {
            get
            {
                // This is a fixed type tag for this symbol list.
                return PELVILIA.MeshInOut.Format3ws.Tag.SupCyld;
            }
        }
    }
}
