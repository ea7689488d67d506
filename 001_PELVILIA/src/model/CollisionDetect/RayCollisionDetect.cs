/*
 * Casts a pick ray from a world-space start point and direction into the scene's models and
 * reports what it hits first. getPickTouchList does the work. It asks the GetAllViewModels
 * delegate for every model, keeps those of one exact type and skips models whose bounding box the
 * ray misses. It then tests triangles either per spatial cube or across the whole mesh, and
 * returns the hits sorted nearest first. getPickTouchNearest and getSupMarkNearest turn the head
 * of that list into a touch point, a normal and a model. An optional threshold on each normal's z
 * component drops triangles before they are tested.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELVILIA.model.geom;

namespace PELVILIA.model.CollisionDetect
{
    public static class RayCollisionDetect
    {
        public delegate LinkedList<ThreeDModel> GetAllViewModelsDelegate();
        /// <summary>
        /// This must be assigned before any pick. While it is null, getPickTouchList returns false
        /// with an empty list, so both nearest-pick methods report no hit and leave their outputs
        /// at the origin and null.
        /// </summary>
        public static GetAllViewModelsDelegate GetAllViewModels;

        public static bool getPickTouchNearest(RHVector3 pickStartWor, RHVector3 pickDirWor, double normZThreshold,
                                                     out PrintModel nearModel, out RHVector3 supTouchWor, out RHVector3 supTouchNorWor)
        {
            List<Triple<double, RHVector3, PrintModel>> deltaNorModelList = null;
            supTouchWor = supTouchNorWor = new RHVector3(0, 0, 0);
            nearModel = null;

            bool pickState = getPickTouchList(typeof(PrintModel), pickStartWor, pickDirWor, normZThreshold, out deltaNorModelList);

            // The list is sorted by distance, so element 0 is the nearest accepted triangle. The
            // touch point is the start moved along the direction by that distance.
            if (pickState && deltaNorModelList.Count > 0)
            {
                pickDirWor.Scale(deltaNorModelList[0].First);
                supTouchWor = pickStartWor.Add(pickDirWor);
                supTouchNorWor = deltaNorModelList[0].Second;
                nearModel = deltaNorModelList[0].Third;
            }

            return pickState;
        }

        /// <summary>
        /// Reports a support-model hit only when it lies strictly in front of the nearest
        /// print-model hit on the same ray. Both searches pass threshold 0, so no triangle is
        /// dropped for its orientation.
        /// </summary>
        public static bool getSupMarkNearest(RHVector3 pickStartWor, RHVector3 pickDirWor, out PrintModel nearModel, out RHVector3 supTouchWor, out RHVector3 supTouchNorWor)
        {
            List<Triple<double, RHVector3, PrintModel>> deltaNorModelList_M = null;
            List<Triple<double, RHVector3, PrintModel>> deltaNorModelList_S = null;
            supTouchWor = supTouchNorWor = new RHVector3(0, 0, 0);
            nearModel = null;

            bool pickState = getPickTouchList(typeof(PrintModel), pickStartWor, pickDirWor, 0.0, out deltaNorModelList_M);
            bool pickState_S = getPickTouchList(typeof(SupportModel), pickStartWor, pickDirWor, 0.0, out deltaNorModelList_S);

            // Example: a nearest print-model hit at 5 and a support hit at 7 give false, while a
            // support hit at 4 gives true. Equal distances favour the print model and give false,
            // and with no print-model hit any support hit wins.
            if (pickState_S && deltaNorModelList_S.Count > 0 && (!pickState || !(deltaNorModelList_M.Count > 0 && deltaNorModelList_M[0].First <= deltaNorModelList_S[0].First)))
            {

                pickDirWor.Scale(deltaNorModelList_S[0].First);
                supTouchWor = pickStartWor.Add(pickDirWor);
                supTouchNorWor = deltaNorModelList_S[0].Second;
                nearModel = deltaNorModelList_S[0].Third;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests one spatial cube and returns the nearest positive-distance hit among the cube's
        /// listed triangles. It returns (0, null, null) when the cube is empty, is missed or has no
        /// accepted hit, and callers recognise a miss by the null normal.
        /// </summary>
        private static Triple<double, RHVector3, PrintModel> getPickTouchFromCube(ref PrintModel model,
            Cube cube, RHVector3 pickStartWor, RHVector3 pickDirWor, double normZThreshold)
        {
            if (cube.verIdxTriIdxList.Count == 0)
            {
                return new Triple<double, RHVector3, PrintModel>(0, null, null);
            }

            double minDistance = double.PositiveInfinity, varDistance;
            RHVector3 touchNormal = null;
            var vDist = 0.0; var sideDist = 0.0;
            RHBoundingBox cubeBoundingBox = new RHBoundingBox();
            cubeBoundingBox.Add(cube.XLowBound, cube.YLowBound, cube.ZLowBound);
            cubeBoundingBox.Add(cube.XLowBound + cube.Span, cube.YLowBound + cube.Span, cube.ZLowBound + cube.Span);
            // The containment check lets a start point inside the cube still test the cube's
            // triangles even when the slab test fails.
            if (intersectRayAABox1(cubeBoundingBox, pickStartWor, pickDirWor) || cubeBoundingBox.ContainsPoint(pickStartWor))
            {
                TopoTriangle worldTriangleFromMesh;
                foreach (Tuple<int, int> verIdxTriIdx in cube.verIdxTriIdxList)
                {
                    worldTriangleFromMesh = model.getTriWorByMesh(verIdxTriIdx.Second);

                    // Threshold 0 disables this filter. A positive threshold keeps triangles with
                    // normal.z at or above it, and a negative one keeps those at or below it; for
                    // example, -0.5 keeps only triangles whose normal z is -0.5 or less.
                    if (0 != normZThreshold &&
                        ((normZThreshold > 0 && worldTriangleFromMesh.normal.z < normZThreshold) ||
                        (normZThreshold < 0 && worldTriangleFromMesh.normal.z > normZThreshold)))
                    {
                        continue;
                    }

                    // Only hits ahead of the start, with distance above 0, count, and the strict
                    // comparison keeps the first of several equal-distance triangles.
                    if (worldTriangleFromMesh.IntersectsLineTest(pickStartWor, pickDirWor, out varDistance, out vDist, out sideDist) && varDistance > 0 && varDistance < minDistance)
                    {
                        minDistance = varDistance;
                        touchNormal = new RHVector3(worldTriangleFromMesh.normal);
                    }
                }
            }

            if (touchNormal != null)
            {
                return new Triple<double, RHVector3, PrintModel>(minDistance, touchNormal, model);
            }
            return new Triple<double, RHVector3, PrintModel>(0, null, null);
        }

        /// <summary>
        /// Slab test of a ray against an axis-aligned box. For each axis it takes the ray
        /// parameters at the two box planes, then the latest entry and earliest exit across axes. A
        /// hit needs the exit not behind the start and the entry not after the exit. A zero
        /// direction component gives an infinite reciprocal, so that axis is either unbounded or an
        /// outright miss, depending on whether the start lies between its planes.
        /// </summary>
        public static bool intersectRayAABox1(RHBoundingBox box, RHVector3 pos, RHVector3 dir)
        {
            dir.NormalizeSafe();
            var dirfrac = new RHVector3(0, 0, 0);

            dirfrac.x = 1 / dir.x;
            dirfrac.y = 1 / dir.y;
            dirfrac.z = 1 / dir.z;            
            var t1 = (box.minPoint.x - pos.x) * dirfrac.x;
            var t2 = (box.maxPoint.x - pos.x) * dirfrac.x;
            var t3 = (box.minPoint.y - pos.y) * dirfrac.y;
            var t4 = (box.maxPoint.y - pos.y) * dirfrac.y;
            var t5 = (box.minPoint.z - pos.z) * dirfrac.z;
            var t6 = (box.maxPoint.z - pos.z) * dirfrac.z;


            var tmin1 = Math.Max(Math.Max(Math.Min(t3, t4), Math.Min(t1, t2)), Math.Min(t5, t6));
            var tmax1 = Math.Min(Math.Min(Math.Max(t3, t4), Math.Max(t1, t2)), Math.Max(t5, t6));

            // An exit parameter below zero means the whole box lies behind the start point.
            if (tmax1 < 0)
            {
                return false;
            }

            // if tmin > tmax, ray doesn't intersect AABB
            if (tmin1 > tmax1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Tests the ray against the triangles of the box's faces, skipping any face whose normal
        /// does not oppose the ray direction (dot product 0 or more). The caller pairs this with a
        /// ContainsPoint check for start points inside the box.
        /// </summary>
        static bool isPickModelBB(RHBoundingBox modelBB, RHVector3 pickStartWor, RHVector3 pickDirWor)
        {
            double sectt, ect, st;
            var btri = modelBB.getBoundingTri();
            foreach (TopoTriangle triitem in btri)
            {
                if (triitem.normal.ScalarProduct(pickDirWor) >= 0)
                {
                    continue;
                }

                if (triitem.IntersectsLineTest(pickStartWor, pickDirWor, out sectt, out st, out ect) && sectt > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects every accepted hit as (distance, normal, model) for models whose runtime type
        /// equals modelType exactly, so derived types are excluded. It returns true only if at
        /// least one hit was found.
        /// </summary>
        public static bool getPickTouchList(Type modelType, RHVector3 pickStartWor, RHVector3 pickDirWor, double normZThreshold, out List<Triple<double, RHVector3, PrintModel>> deltaNorModelList)
        {
            double sectt, ect, st;
            TopoTriangle triWor = null;
            deltaNorModelList = new List<Triple<double, RHVector3, PrintModel>>();

            if (GetAllViewModels == null) return false;

            foreach (var viewModel in GetAllViewModels())
            {
                if (viewModel.GetType() != modelType) continue;
                // Support models whose supType is 3 through 7 are never pickable.
                if (typeof(SupportModel) == viewModel.GetType())
                {
                    var supVM = (viewModel as SupportModel);
                    if (3 == supVM.supType || 4 == supVM.supType
                        || 5 == supVM.supType || 6 == supVM.supType || 7 == supVM.supType) continue;
                }
                {
                    var printModel = viewModel as PrintModel;
                    if (printModel.originalModel == null)
                        continue;
                    if (printModel.BoundingBoxWOSupport.ContainsPoint(pickStartWor) ||
                        isPickModelBB(printModel.BoundingBoxWOSupport, pickStartWor, pickDirWor))
                    {
                        // With a cube space, each cube adds at most its own nearest hit, so one
                        // model can appear several times. Without one, every hit triangle of the
                        // whole mesh is added after moving it to world coordinates with the
                        // model's trans.
                        if (printModel.cubeSpace != null && printModel.cubeSpace.Count > 0)
                        {
                            foreach (var cube in printModel.cubeSpace.ToArray())
                            {
                                var deltaNorModel = getPickTouchFromCube(ref printModel, cube, pickStartWor, pickDirWor, normZThreshold);
                                if (deltaNorModel.Second != null)
                                {
                                    deltaNorModelList.Add(deltaNorModel);
                                }
                            }
                        }
                        else
                        {
                            foreach (var triitem in printModel.Model.triangles.triangles)
                            {
                                printModel.Model.getTriInWorld(printModel.trans, triitem, out triWor);

                                if (0 != normZThreshold && 
                                    ((normZThreshold > 0 && triWor.normal.z < normZThreshold) || 
                                     (normZThreshold < 0 && triWor.normal.z > normZThreshold)))
                                {
                                    continue;
                                }

                                if (triWor.IntersectsLineTest(pickStartWor, pickDirWor, out sectt, out st, out ect) && sectt > 0) 
                                {
                                        deltaNorModelList.Add(new Triple<double, RHVector3, PrintModel>(sectt, 
                                                                triWor.normal, printModel));
                                }
                            } 
                        }
                    }
                }
            }

            if (deltaNorModelList.Count > 0)
            {
                // Ascending distance order puts the nearest hit first, which both nearest-pick
                // methods rely on.
                deltaNorModelList.Sort(delegate (Triple<double, RHVector3, PrintModel> t1, Triple<double, RHVector3, PrintModel> t2)
                {
                    return t1.First.CompareTo(t2.First);
                });
                return true;
            }

            return false;
        }
    }

}
