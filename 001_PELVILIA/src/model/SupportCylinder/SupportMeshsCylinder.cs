/*
 * Builds printable supports under a model from a list of support points and then ties neighbouring
 * supports together with slanted branches. Each support is normally a head, a body and a tail or
 * foot. Generate hands control to genSupFromList, which tries addSupport, then addMiniSupport,
 * then both again at hits found by probing a small circle around the point, and drops points that
 * still fail. Each full support leaves a record of parent model, radius, body top and body height;
 * after placement the records are indexed into supParentRadiusHeadHeiID and counted in
 * supConnBranchCount, and genBranchesFor reads them to link supports of the same model. Every
 * placed mesh goes into _items, progress and completion are raised through the base class events,
 * and a pending abort command empties _items.
 */
using GLNKG;
using System;
using System.Collections.Generic;
using System.Linq;
using PELVILIA.model;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCylinder
{
    /// <summary>
    /// Support strategy whose parts are scaled copies of reference meshes; the exact radius only
    /// picks the head and tail variant, while part sizes come from the static constants below.
    /// </summary>
    public class SupportMeshsCylinder : SupportMeshsBase
    {
        /// <summary>
        /// Divisor that turns a size in millimetres into a mesh scale factor, as in
        /// SCALE_FACTOR_DEFAULT and the tail height in addSupTail.
        /// </summary>
        static int MODEL_SCALE = 15;
        static int SUP_DIAMETER_DEFAULT = 2;  // mm
        /// <summary>
        /// 2 / 15 ≈ 0.1333; used as the x and y scale of heads, bodies, branches and model-side
        /// tails, so these parts share one diameter.
        /// </summary>
        static double SCALE_FACTOR_DEFAULT = (double)SUP_DIAMETER_DEFAULT / MODEL_SCALE;
        /// <summary>
        /// Used twice: as the radius of the probe circle in genNearbySupPos and as the per-axis
        /// limit a probed hit may lie from the requested touch point.
        /// </summary>
        static double SUP_FINE_TUNE_DIST = 0.20;    // long range, tweak to the optimal position, off the overlap 
        /// <summary>
        /// Vertical spacing of the repeated braces genBranchesFor stacks below a branch; 30 of room
        /// gives braces at offsets 0, 14 and 30.
        /// </summary>
        static double BRANCH_INTERVAL = 7 * 2;      // 14 mm
        static int MAX_BRANCH_PER_SUPPORT = 2;      // 1:T,  2:Y, 3:+

        /// <summary>
        /// One record per full support: parent model, radius, body top position in world space and
        /// body height (the body's z scale). Filled by genSupFromList, read by genBranchesFor.
        /// </summary>
        List<Quadruple<PrintModel, double, RHVector3, double>> supParentRadiusHeadHeiList;
        /// <summary>
        /// Points for which no placement worked; cleared at the start of each run.
        /// </summary>
        List<SupportPoint> supFailList;
        /// <summary>
        /// Maps each record's body top position back to its index in the list above so
        /// supConnBranchCount can be reached from a position. Lookups use the same RHVector3
        /// objects stored in the records, and Dictionary.Add throws if two records' positions
        /// compare equal.
        /// </summary>
        Dictionary<RHVector3, int> supParentRadiusHeadHeiID;
        /// <summary>
        /// Branch slots used per record, indexed like the list; a support is left out once its
        /// count reaches MAX_BRANCH_PER_SUPPORT. Allocated by genSupFromList after placement, so it
        /// stays null until then.
        /// </summary>
        int[] supConnBranchCount;

        public InternalSupportMode InternalSupport { get; set; }
        /// <summary>
        /// Only empty record containers are created here; supConnBranchCount is sized later, so
        /// genBranchesFor can only run inside genSupFromList.
        /// </summary>
        public SupportMeshsCylinder(PrintModel model, ISupportSymbols points) : base(model, points)
        {
            MeshType = MeshTypeCode.Normal;
            BelongModel = model;
            Symbols = points;
            supParentRadiusHeadHeiList = new List<Quadruple<PrintModel, double, RHVector3, double>>();
            supFailList = new List<SupportPoint>();
            supParentRadiusHeadHeiID = new Dictionary<RHVector3, int>();
        }

        /// <summary>
        /// An item is skipped when one already in _items has the same Position, originalModel and
        /// trans as compared with ==; the scan is linear. The generators in this class write to
        /// _items directly and so bypass this check.
        /// </summary>
        public override void Add(SupportModel item)
        {
            var duplicates = from data in this.AsEnumerable<SupportModel>()
                             where
                              data.Position == item.Position && data.originalModel == item.originalModel && data.trans == item.trans
                             select data;

            SupportModel result = duplicates.FirstOrDefault<SupportModel>();

            if (result == null)
            {
                _items.Add(item);
            }
        }

        /// <summary>
        /// Returns the same _items list in every case; with no model list or no source model it
        /// returns before generating and raises no event. _modelsList must be stored first because
        /// every collision test below reads it.
        /// </summary>
        public override List<SupportModel> Generate(List<PrintModel> modelsList)
        {
            _modelsList = modelsList;
            if (_modelsList == null)
                return _items;

            if (BelongModel == null || BelongModel.originalModel == null)
            {
                return _items;
            }
            //generate support from supportlist
            genSupFromList();
            //total bounding box
            BelongModel.UpdateBoundingBox();

            return _items;
        }

        /// <summary>
        /// Links the support whose body top is headPos to other supports of the same model with
        /// diagonal branches. Each candidate target lies on the other support's vertical line,
        /// dropped below headPos by the horizontal distance so the branch slopes at 45 degrees; it
        /// must stay above z 0, below the other body's top, above its bottom plus 2 * supRadius,
        /// within 20 and clear of the models. A pair of targets in clearly different directions is
        /// preferred, else the nearest single one, and braces are stacked down the shared height.
        /// </summary>
        void genBranchesFor(PrintModel parentModel, double supRadius, RHVector3 headPos, double supBodyHeight)
        {
            // Anything closer than this is the support itself and is skipped.
            double tolerance = 0.01;
            double MaxDist = 20.0;  // 20 mm
            List<Quadruple<double, int, RHVector3, double>> connectables = new List<Quadruple<double, int, RHVector3, double>>();
            double closest = double.PositiveInfinity;
            // Index into connectables of the nearest candidate, used when no pair qualifies.
            int closestID = 0;
            if (Command == COMMAND.Abort)
                return;

            int connectorID = 0;

            foreach (var record in supParentRadiusHeadHeiList)
            {
                // The record's own position is the key, so this lookup always finds an entry.
                connectorID = supParentRadiusHeadHeiID[record.Third];
                // Only supports on the same model with a free branch slot are candidates.
                if (parentModel.Equals(record.First) && supConnBranchCount[connectorID] < MAX_BRANCH_PER_SUPPORT)
                {
                    RHVector3 branchDir = record.Third.Subtract(headPos);
                    if (branchDir.Length < tolerance)
                        continue;

                    // Flatten to a horizontal direction, then add a unit drop, so after
                    // normalising the vector slopes down at 45 degrees.
                    branchDir.z = 0;
                    branchDir.NormalizeSafe();
                    branchDir.z = -1;
                    branchDir.NormalizeSafe();

                    // Scaling by the larger horizontal component avoids dividing by a near-zero
                    // axis; afterwards the horizontal part equals the full offset and the drop
                    // equals the horizontal distance. Example: from (0,0,30) toward a head at
                    // (6,8,30) the vector becomes (6,8,-10), so target is (6,8,20) and dist is
                    // about 14.1.
                    if (Math.Abs(branchDir.x) > Math.Abs(branchDir.y))
                    {
                        var ratio = (record.Third.x - headPos.x) / branchDir.x;
                        branchDir.Scale(ratio);
                    }
                    else
                    {
                        var ratio = (record.Third.y - headPos.y) / branchDir.y;
                        branchDir.Scale(ratio);
                    }
                    var target = headPos.Add(branchDir);
                    // Lowest acceptable target height: the other body's bottom (top z minus body
                    // height) plus two radii.
                    var heightCutInBottom = record.Third.z - record.Fourth + 2 * supRadius; // record.Third.z is the position of previous's head
                    if (target.z <= 0 || target.z >= record.Third.z || target.z <= heightCutInBottom)
                        continue;

                    // Length of the slanted branch itself, not the horizontal gap.
                    var dist = headPos.Subtract(target).Length;

                    if (dist <= MaxDist)
                    {
                        // generate false only tests the trial branch for collision and adds
                        // nothing to _items.
                        if (addBranch(parentModel, supRadius, headPos, target, false))
                        {
                            // Stored per candidate: the thinner of the two radii, the other
                            // support's index, the target point and its lowest acceptable z.
                            connectables.Add(new Quadruple<double, int, RHVector3, double>(Math.Min(supRadius, record.Second), connectorID, target,
                                heightCutInBottom));
                            if (dist < closest)
                            {
                                closest = dist;
                                closestID = connectables.Count - 1;
                            }
                        }
                    }
                }
            }
            if (Command == COMMAND.Abort)
                return;

            // Holds the smallest dot product seen so far; 2π starts it above any cosine.
            double maxAngle = 2 * Math.PI;
            closest = double.PositiveInfinity;
            int[] closestPair = new int[2];

            if (connectables.Count > 1)
            {
                int[] set = new int[connectables.Count];
                for (int i = 0; i < connectables.Count; i++)
                {
                    set[i] = i;
                }

                int[] result = new int[2];
                // Walks the candidate index pairs produced by Combination until Successor returns
                // null.
                for (Combination c = new Combination(set.Length, 2); c != null; c = c.Successor())
                {
                    result = c.ApplyToInt(set);
                    var dir1 = headPos.Subtract(connectables[result[0]].Third);
                    var dir2 = headPos.Subtract(connectables[result[1]].Third);
                    // Only the horizontal directions from each target back to the head are
                    // compared.
                    dir1.z = dir2.z = 0;

                    dir1.NormalizeSafe();
                    dir2.NormalizeSafe();

                    var scalarProduction = dir1.ScalarProduct(dir2);

                    // A dot product below cos(60°) = 0.5 means the two branches leave the head
                    // more than 60 degrees apart horizontally, so two braces in nearly the same
                    // direction are never chosen together.
                    if (scalarProduction < Math.Cos(Math.PI / 3))
                    {
                        // A smaller length sum wins; on an equal sum the smaller dot product, the
                        // wider spread, wins.
                        if (dir1.Length + dir2.Length < closest
                            || dir1.Length + dir2.Length == closest && scalarProduction < maxAngle)
                        {
                            maxAngle = scalarProduction;
                            closest = dir1.Length + dir2.Length;
                            closestPair[0] = result[0];
                            closestPair[1] = result[1];
                        }
                    }
                }
                // closestPair starts as {0, 0}, so a nonzero second index is taken to mean some
                // pair passed the test.
                if (closestPair[1] != 0)
                {
                    // The two chosen branches are now built for real, from the head to each
                    // target.
                    addBranch(parentModel, connectables[closestPair[0]].First, headPos, connectables[closestPair[0]].Third);
                    addBranch(parentModel, connectables[closestPair[1]].First, headPos, connectables[closestPair[1]].Third);

                    // Room for repeated braces is the smallest of this body's height less two
                    // radii and each target's height above its lowest acceptable z.
                    var tempHeight = supBodyHeight - 2 * supRadius;
                    var heightCut = Math.Abs(connectables[closestPair[0]].Third.z - connectables[closestPair[0]].Fourth);
                    var heightCut2 = Math.Abs(connectables[closestPair[1]].Third.z - connectables[closestPair[1]].Fourth);
                    tempHeight = Math.Min(tempHeight, Math.Min(heightCut, heightCut2));
                    // Below 5 no extra braces are added; otherwise braces repeat every 14 downward
                    // starting at offset 0, and a last pair sits tempHeight down, so tempHeight 30
                    // gives offsets 0, 14 and 30.
                    if (tempHeight > 5)
                    {
                        var branchCount = (int)(tempHeight / BRANCH_INTERVAL);
                        for (var i = 0; i < branchCount; ++i)
                        {
                            addBranch(parentModel, connectables[closestPair[0]].First, headPos.Subtract(new RHVector3(0, 0, BRANCH_INTERVAL*i)), connectables[closestPair[0]].Third.Subtract(new RHVector3(0, 0, BRANCH_INTERVAL*i)));
                            addBranch(parentModel, connectables[closestPair[1]].First, headPos.Subtract(new RHVector3(0, 0, BRANCH_INTERVAL*i)), connectables[closestPair[1]].Third.Subtract(new RHVector3(0, 0, BRANCH_INTERVAL*i)));
                        }
                        addBranch(parentModel, connectables[closestPair[0]].First, headPos.Subtract(new RHVector3(0, 0, tempHeight)), connectables[closestPair[0]].Third.Subtract(new RHVector3(0, 0, tempHeight)));
                        addBranch(parentModel, connectables[closestPair[1]].First, headPos.Subtract(new RHVector3(0, 0, tempHeight)), connectables[closestPair[1]].Third.Subtract(new RHVector3(0, 0, tempHeight)));
                    }
                    // Each linked support uses one slot and this support takes two, which fills
                    // it, so genSupFromList skips it and later calls no longer take it as a
                    // target.
                    ++supConnBranchCount[connectables[closestPair[0]].Second];
                    ++supConnBranchCount[connectables[closestPair[1]].Second];
                    supConnBranchCount[supParentRadiusHeadHeiID[headPos]] += 2;
                }
            }

            // Single-branch choice when no pair qualified; a count of one already leaves
            // closestPair[1] at 0, and with no candidates nothing is added.
            if ((connectables.Count >= 1 && closestPair[1] == 0) || connectables.Count == 1)
            {
                addBranch(parentModel, connectables[closestID].First, headPos, connectables[closestID].Third);
                // Same brace stacking as above, limited by this body and the single target.
                var tempHeight = supBodyHeight - 2 * supRadius;
                var heightCut = Math.Abs(connectables[closestID].Third.z - connectables[closestID].Fourth);
                tempHeight = Math.Min(tempHeight, heightCut);
                if (tempHeight > 5)
                {
                    var branchCount = (int)(tempHeight / BRANCH_INTERVAL);
                    for (var i = 0; i < branchCount; ++i)
                    {
                        addBranch(parentModel, connectables[closestID].First, headPos.Subtract(new RHVector3(0, 0, BRANCH_INTERVAL*i)), connectables[closestID].Third.Subtract(new RHVector3(0, 0, BRANCH_INTERVAL*i)));
                    }
                    addBranch(parentModel, connectables[closestID].First, headPos.Subtract(new RHVector3(0, 0, tempHeight)), connectables[closestID].Third.Subtract(new RHVector3(0, 0, tempHeight)));
                }
                ++supConnBranchCount[connectables[closestID].Second];
                // This support is marked full even with one branch, so it gets no second call.
                supConnBranchCount[supParentRadiusHeadHeiID[headPos]] += 2;
            }
        }

        /// <summary>
        /// Runs the whole generation in two phases. Placement tries every point and records full
        /// supports; branching then runs genBranchesFor over the records. Progress uses two units
        /// per point, one for each full support placed and one for each support that is branched.
        /// Failed points go to supFailList and leave Symbols. The run ends with
        /// OnGenerateMeshsDone, carrying the UserAbort code when an abort was seen.
        /// </summary>
        void genSupFromList()
        {
            // Nothing to place: status goes straight to Done and the done event is raised with its
            // default code.
            if (BelongModel == null || Symbols.Count == 0)
            {
                Status = STATUS.Done;
                OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
                return;
            }

            Status = STATUS.Busy;
            supParentRadiusHeadHeiList.Clear();
            supFailList.Clear();
            // Two progress units per point: one for placement and one for branching.
            var total = Symbols.Count * 2;
            int currentDoneRes = 0;
            // Passed to addSupport and addMiniSupport; being false, their BBintersectWithSupBody
            // test is skipped in this run.
            bool checkOverlap = false;

            Symbols.Reverse();
            // Walking from the end lets RemoveAt drop a failed point without shifting the indices
            // still to be visited.
            for (int ptIndex = Symbols.Count - 1; ptIndex >= 0; ptIndex--)
            {
                var sup = (Symbols[ptIndex] as SupportPoint);
                var result = addSupport(BelongModel, checkOverlap, sup.TouchDiameter, sup.Position, sup.Direction);
                if (result.Third != null)
                {
                    // Only full supports are recorded, so only they take part in branching and
                    // count toward progress.
                    supParentRadiusHeadHeiList.Add(result);
                    currentDoneRes++;
                }
                else
                {
                    // Second attempt: a thin single body from the touch point.
                    result = addMiniSupport(BelongModel, checkOverlap, sup.TouchDiameter, sup.Position, sup.Direction);
                    if (result.Third == null)
                    {
                        // Last resort: model hits found by rays cast upward from a 0.2-radius
                        // circle around the point.
                        List<Tuple<RHVector3, RHVector3>> touchNorWorTuples = genNearbySupPos(BelongModel, sup.Position, sup.Direction);
                        if (touchNorWorTuples.Count > 0)
                        {
                            foreach (var info in touchNorWorTuples)
                            {
                                // A hit is used only when it lies within 0.2 of the requested
                                // point on each of x, y and z separately.
                                if (Math.Abs(sup.Position.x - info.First.x) <= SUP_FINE_TUNE_DIST && Math.Abs(sup.Position.y - info.First.y) <= SUP_FINE_TUNE_DIST && Math.Abs(sup.Position.z - info.First.z) <= SUP_FINE_TUNE_DIST)
                                {
                                    // A full support at the hit is recorded and ends the search; a
                                    // mini support also ends it but is not recorded.
                                    result = addSupport(BelongModel, checkOverlap, sup.TouchDiameter, info.First, info.Second);
                                    if (result.Third != null)
                                    {
                                        supParentRadiusHeadHeiList.Add(result);
                                        currentDoneRes++;
                                        break;
                                    }
                                    result = addMiniSupport(BelongModel, checkOverlap, sup.TouchDiameter, info.First, info.Second);
                                    if (result.Third != null)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // Every attempt failed: the point is kept in supFailList and removed from
                        // Symbols.
                        if (result.Third == null)
                        {
                            supFailList.Add(sup);
                            Symbols.RemoveAt(ptIndex);
                        }
                    }
                    // Recomputed because a removal shrinks the point count.
                    total = Symbols.Count * 2;
                }
                if (total == 0) { total = 1; }    // prevent dividing by zero
                // For example, 3 of 10 points done with total 20 gives 3*100/20 = 15 percent.
                OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)(currentDoneRes * 100 / total)));

                // An abort discards everything built so far, resets the command to None for the
                // next run and reports UserAbort.
                if (Command == COMMAND.Abort)
                {
                    _items.Clear();
                    Command = COMMAND.None;
                    Status = STATUS.UserAbort;
                    OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                    return;
                }
            }

            // The index is built only after placement, when the record list no longer changes.
            supParentRadiusHeadHeiID.Clear();
            supConnBranchCount = new int[supParentRadiusHeadHeiList.Count];
            Array.Clear(supConnBranchCount, 0, supConnBranchCount.Length);

            for (var i = 0; i < supParentRadiusHeadHeiList.Count; ++i)
            {
                supParentRadiusHeadHeiID.Add(supParentRadiusHeadHeiList[i].Third, i);
            }

            // Records are handled in placement order; one already filled by earlier branching is
            // skipped.
            foreach (var parentRadiusHeadHeiInWor in supParentRadiusHeadHeiList)
            {
                var connectorID = supParentRadiusHeadHeiID[parentRadiusHeadHeiInWor.Third];
                if (supConnBranchCount[connectorID] < MAX_BRANCH_PER_SUPPORT)
                {
                    genBranchesFor(parentRadiusHeadHeiInWor.First, parentRadiusHeadHeiInWor.Second, parentRadiusHeadHeiInWor.Third, parentRadiusHeadHeiInWor.Fourth);
                    // Each support that ran branching adds one progress unit.
                    OnGenerateMeshsProcessRateUpdate(this, new ProcessRateEventArgs((uint)((++currentDoneRes) * 100 / total)));
                    if (Command == COMMAND.Abort)
                    {
                        _items.Clear();
                        Command = COMMAND.None;
                        Status = STATUS.UserAbort;
                        OnGenerateMeshsDone(this, new GenerateDoneEventArgs(GenerateDoneEventArgs.DoneEventCode.UserAbort));
                        return;
                    }
                }
            }
            // The index and counts only serve this run and are reset before reporting Done.
            supParentRadiusHeadHeiID.Clear();
            Array.Clear(supConnBranchCount, 0, supConnBranchCount.Length);
            Status = STATUS.Done;
            OnGenerateMeshsDone(this, new GenerateDoneEventArgs());
        }

        /// <summary>
        /// Uses only the touch position: getTouchPerpendicular casts rays in +z from eight points
        /// on a circle of radius SUP_FINE_TUNE_DIST around it and returns each hit's position and
        /// normal, possibly none.
        /// </summary>
        List<Tuple<RHVector3, RHVector3>> genNearbySupPos(PrintModel parentModel, RHVector3 supTouchWor, RHVector3 supTouchNor)
        {
            //try to find proper pos to generate                  
            List<Tuple<RHVector3, RHVector3>> touchNorWorTuples;
            // The w component is 0; only X, Y and Z are read by getTouchPerpendicular.
            getTouchPerpendicular(new Vector4((float)supTouchWor.x, (float)supTouchWor.y, (float)supTouchWor.z, 0), SUP_FINE_TUNE_DIST, false, true, out touchNorWorTuples);

            return touchNorWorTuples;
        }

        /// <summary>
        /// Builds one brace from start to end with the foot reference mesh, stretched along z to
        /// the segment length at the default diameter. It returns false and discards the mesh when
        /// the posed brace hits a model; with generate false a clear brace is also discarded and
        /// true is returned, which genBranchesFor uses as a collision probe.
        /// </summary>
        private bool addBranch(PrintModel parentModel, double supRadius, RHVector3 start, RHVector3 end, bool generate = true)
        {
            if (Command == COMMAND.Abort)
                return false;

            SupportModel branchingSupport = new SupportModel(drawer);
            branchingSupport.originalModel = SupportModel.ReferenceMesh.Foot;
            branchingSupport.supType = 5;   // branch
            branchingSupport.Position = new Coord3D((float)start.x, (float)start.y, (float)start.z);
            branchingSupport.orientation = end.Subtract(start);
            //now only support for 2 mm
            branchingSupport.Scale = new Coord3D((float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT,
                                                (float)branchingSupport.orientation.Length);

            if (branchingSupport.rotateIntersectModels(_modelsList))
            {
                branchingSupport.Clear();   //no collision check as disruption of branch
                return false;
            }
            if (!generate)
            {
                branchingSupport.Clear();
                return true;
            }
            _items.Add(branchingSupport);
            return true;
        }

        /// <summary>
        /// Stacks head, body and tail in that order, each built from the previous part's placement.
        /// A failed step or an abort returns the empty record, whose third item is null, and adds
        /// nothing, because parts reach _items only after all three exist. On success the record
        /// carries the body's top position and z scale, the body height genBranchesFor reads.
        /// </summary>
        private Quadruple<PrintModel, double, RHVector3, double> addSupport(PrintModel nearModel, bool checkOverlap, double supRadius, RHVector3 supTouchWor, RHVector3 supTouchNor)
        {
            Quadruple<PrintModel, double, RHVector3, double> headHeiInWor = new Quadruple<PrintModel, double, RHVector3, double>(null, 0, null, 0);

            SupportModel[] subSups = new SupportModel[3];
            if (Command == COMMAND.Abort)
                return headHeiInWor;

            //head
            if ((subSups[0] = addSupHead(supRadius, supTouchWor, supTouchNor)) == null) return headHeiInWor;

            bool groundFlag = false;
            RHVector3 targetVec = new RHVector3(0, 0, -1);
            if (Command == COMMAND.Abort)
                return headHeiInWor;
            // The body reports whether it reaches the ground and, if not, the direction its tail
            // must take to the model surface below.
            if ((subSups[1] = addSupBody(subSups[0], supRadius, out groundFlag, out targetVec)) == null)
            {
                return headHeiInWor;
            }
            if (checkOverlap)
            {
                if (subSups[1].BBintersectWithSupBody(ref _modelsList))
                {
                    return headHeiInWor;
                }
            }
            if (Command == COMMAND.Abort)
                return headHeiInWor;
            // groundFlag selects a flat foot on the plate or an angled tail onto the model.
            if ((subSups[2] = addSupTail(subSups[1], supRadius, groundFlag, targetVec)) == null) return headHeiInWor;

            foreach (var sups in subSups)
                _items.Add(sups);

            return new Quadruple<PrintModel, double, RHVector3, double>(nearModel, supRadius,
                new RHVector3(subSups[1].Position.x, subSups[1].Position.y, subSups[1].Position.z), subSups[1].Scale.z);
        }

        /// <summary>
        /// Single-part alternative to addSupport. Its record uses the touch point as position and
        /// the body length as height.
        /// </summary>
        private Quadruple<PrintModel, double, RHVector3, double> addMiniSupport(PrintModel nearModel, bool checkOverlap, double supRadius, RHVector3 supTouchWor, RHVector3 supTouchNor)
        {
            Quadruple<PrintModel, double, RHVector3, double> headHeiInWor = new Quadruple<PrintModel, double, RHVector3, double>(null, 0, null, 0);

            SupportModel[] subSups = new SupportModel[1];
            RHVector3 targetVec = new RHVector3(0, 0, -1);
            if ((subSups[0] = addSupMiniBody(supRadius, supTouchWor, supTouchNor)) == null)
            {
                return headHeiInWor;
            }
            if (checkOverlap)
            {
                if (subSups[0].BBintersectWithSupBody(ref _modelsList))
                {
                    return headHeiInWor;
                }
            }

            foreach (var sups in subSups)
                _items.Add(sups);

            return new Quadruple<PrintModel, double, RHVector3, double>(nearModel, supRadius,
                new RHVector3(subSups[0].Position.x, subSups[0].Position.y, subSups[0].Position.z), subSups[0].Scale.z);
        }


        /// <summary>
        /// Places the head at the touch point pointing along the surface normal with its tilt from
        /// straight down capped at 30 degrees, then tries a bounded series of other orientations
        /// until the head no longer intersects the models. Returns null if the last orientation
        /// still intersects, if the head reaches below z 0, or if its mesh has no triangles.
        /// </summary>
        private SupportModel addSupHead(double supRadius, RHVector3 supTouchWorCor, RHVector3 supTouchNor)
        {
            SupportModel scaleSupportHead = new SupportModel(drawer);
            int rotateIterationCounter = 0;
            bool intersectWithModels = true;
            bool checkIntersect = true;
            double rotateRadius = Math.PI / 10;
            double rotateSelect = 0.0d;
            double rotateAngle = 0.0d;
            // Exact radius values pick the small or large head; any other value gets the medium
            // one, and all three use the same scale.
            if (1.0 == supRadius)
            {
                scaleSupportHead.originalModel = SupportModel.ReferenceMesh.Head.S;
            }
            else if (2.5 == supRadius)
            {
                scaleSupportHead.originalModel = SupportModel.ReferenceMesh.Head.L;
            }
            else
            {
                scaleSupportHead.originalModel = SupportModel.ReferenceMesh.Head.M;
            }
            scaleSupportHead.supType = 3;   // head
            scaleSupportHead.Position = new Coord3D((float)supTouchWorCor.x, (float)supTouchWorCor.y, (float)supTouchWorCor.z);
            RHVector3 originTargetVec = new RHVector3(supTouchNor);
            scaleSupportHead.orientation = new RHVector3(originTargetVec);

            scaleSupportHead.Scale = new Coord3D((float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT);

            // 30 degrees, the largest head tilt from straight down.
            double maxAngle = 0.5 * Math.PI / 3;

            double rotateAroundCheck = 0.0;
            RHVector3 tempTargetVec = new RHVector3(0, 0, -1);    // original
            double productResult = 0.0;
            Vector3 tempVector3, rotatedVector3;
            Matrix4 rotateMatrix;
            RHVector3 rotateAroundVec = tempTargetVec.CrossProduct(originTargetVec);
            scaleSupportHead.orientation.NormalizeSafe();
            // If the normal is more than 30 degrees from (0,0,-1), the head is instead turned 30
            // degrees from straight down about the axis perpendicular to both, so a horizontal
            // normal gives a 30-degree head rather than a 90-degree one.
            if (!tempTargetVec.Equals(scaleSupportHead.orientation))  // check whether need to rotate or not
            {
                // rotate around limit
                productResult = tempTargetVec.ScalarProduct(originTargetVec);
                rotateAroundCheck = productResult / (tempTargetVec.Length * originTargetVec.Length);
                rotateAroundCheck = Math.Acos(rotateAroundCheck);
                if (rotateAroundCheck > maxAngle)
                {
                    tempVector3 = new Vector3((float)tempTargetVec.x, (float)tempTargetVec.y, (float)tempTargetVec.z);
                    float angle = (float)maxAngle;
                    rotateMatrix = Matrix4.CreateFromAxisAngle(new Vector3((float)rotateAroundVec.x, (float)rotateAroundVec.y, (float)rotateAroundVec.z), angle);    // tempTargetVec vertical to rotateAroundVec
                    rotatedVector3 = Vector3.Transform(tempVector3, rotateMatrix);
                    // update tempTargetVec
                    originTargetVec = new RHVector3(rotatedVector3);
                    scaleSupportHead.orientation = new RHVector3(rotatedVector3);
                }
            }

            // A pass tests intersection only when the previous pass set checkIntersect; a pass
            // that takes continue leaves intersectWithModels true and moves on to the next step.
            while (rotateIterationCounter < 10)
            {
                if (checkIntersect)
                    intersectWithModels = scaleSupportHead.rotateIntersectModels(_modelsList);
                checkIntersect = false;
                if (!intersectWithModels)
                    break;

                ++rotateIterationCounter;
                scaleSupportHead.orientation.NormalizeSafe();
                // calculate angle change
                if (tempTargetVec.Equals(scaleSupportHead.orientation))  // check whether no rotation
                {
                    rotateAroundVec = new RHVector3(1, 0, 0);
                    rotateAngle = 0.0;
                }
                else
                {
                    rotateAroundVec = tempTargetVec.CrossProduct(scaleSupportHead.orientation);
                    productResult = tempTargetVec.ScalarProduct(scaleSupportHead.orientation);
                    rotateAngle = productResult / (tempTargetVec.Length * scaleSupportHead.orientation.Length);
                    rotateAngle = Math.Acos(rotateAngle);
                }

                // Tilted head: the counter picks the step, and each rotation is applied to
                // originTargetVec, the clamped start direction, not to the last tried orientation.
                if (rotateAngle != 0)
                {
                    switch (rotateIterationCounter)
                    {
                        // Pass 1: a π/10 (18 degree) turn one way about the tilt axis, skipped if
                        // the result would reach the 30-degree cap.
                        case 1:
                            if ((rotateAngle + rotateRadius) >= maxAngle)
                                continue;
                            rotateSelect = rotateRadius;
                            checkIntersect = true;
                            break;
                        // Pass 2: the same turn the other way, skipped if it would reach -30
                        // degrees.
                        case 2:
                            if ((rotateAngle - rotateRadius) <= -maxAngle)
                                continue;
                            rotateSelect = -rotateRadius;
                            checkIntersect = true;
                            break;
                        // rotate around desired direction and choose the one facing away from the model center
                        case 3:
                            {
                                double preDist = double.NegativeInfinity;
                                // Pass 3 swings sideways: the axis becomes perpendicular to both
                                // the start direction and the tilt axis, and the start direction
                                // is turned +π/10 about it.
                                rotateAroundVec = originTargetVec.CrossProduct(rotateAroundVec);
                                var preCenter = BelongModel.BoundingBox.Center;

                                var toSupTouch = supTouchWorCor.Subtract(preCenter);

                                Vector3 headOldPos = new Vector3((float)originTargetVec.x, (float)originTargetVec.y, (float)originTargetVec.z);
                                double angle = rotateRadius;
                                Matrix4 matrix = Matrix4.CreateFromAxisAngle(new Vector3((float)rotateAroundVec.x, (float)rotateAroundVec.y, (float)rotateAroundVec.z), (float)angle);
                                Vector3 rotated = Vector3.Transform(headOldPos, matrix);

                                double test = toSupTouch.ScalarProduct(new RHVector3(rotated));
                                if (test > preDist)
                                {
                                    preDist = test;
                                    rotateSelect = angle;
                                    rotatedVector3 = rotated;
                                    checkIntersect = true;
                                }
                                break;
                            }
                        case 4:
                            {
                                double distToTarget = double.NegativeInfinity;
                                // Pass 4: the same sideways swing by -π/10.
                                rotateAroundVec = originTargetVec.CrossProduct(rotateAroundVec);
                                var preCenter = BelongModel.BoundingBox.Center;

                                var toSupTouch = supTouchWorCor.Subtract(preCenter);

                                Vector3 vectorTarget = new Vector3((float)originTargetVec.x, (float)originTargetVec.y, (float)originTargetVec.z);
                                double angle = -rotateRadius;
                                rotateMatrix = Matrix4.CreateFromAxisAngle(new Vector3((float)rotateAroundVec.x, (float)rotateAroundVec.y, (float)rotateAroundVec.z), (float)angle);
                                Vector3 rotateResult = Vector3.Transform(vectorTarget, rotateMatrix);

                                double test = toSupTouch.ScalarProduct(new RHVector3(rotateResult));
                                if (test > distToTarget)
                                {
                                    rotateSelect = angle;
                                    rotatedVector3 = rotateResult;
                                    checkIntersect = true;
                                }
                                break;
                            }
                        // Pass 5 restarts from the raw surface normal without the 30-degree cap
                        // and sets the counter so the next pass is the sideways swing again; once
                        // the start already is that normal it is skipped.
                        case 5:
                            if (originTargetVec == supTouchNor)
                                continue;

                            originTargetVec = supTouchNor;
                            rotateSelect = 0.0;
                            checkIntersect = true;
                            rotateIterationCounter = 2;
                            break;
                        // Any later pass ends the loop; intersectWithModels is still true then, so
                        // the head is rejected.
                        default:
                            rotateIterationCounter = 10;
                            break;
                    }
                }
                else
                {
                    // Vertical head: one of eight turns, ±π/10 about the y axis, the x axis or one
                    // of two diagonals, is picked from where the touch point lies relative to the
                    // model's bounding-box centre, offset by the counter so later passes pick a
                    // different one.
                    int angleForPosition = 0;
                    var center = BelongModel.BoundingBox.Center;

                    // base on direction
                    var differ = supTouchWorCor.Subtract(center);
                    // The point counts as near an axis when the gap between |dx| and |dy| exceeds
                    // half the horizontal distance. Example: offset (10, 1) gives |10 - 1| = 9 >
                    // √101 / 2 ≈ 5.0, so the x side applies and pass 1 with dx > 0 picks case 0.
                    if (Math.Abs((Math.Abs(differ.x) - Math.Abs(differ.y))) > (Math.Sqrt(Math.Pow(differ.x, 2) + Math.Pow(differ.y, 2)) / 2))
                    {
                        if (Math.Abs(differ.x) > Math.Abs(differ.y))
                        {
                            angleForPosition = differ.x > 0 ? ((rotateIterationCounter - 1) % 8) : (rotateIterationCounter % 8);
                        }
                        else
                        {
                            angleForPosition = differ.y < 0 ? ((rotateIterationCounter + 1) % 8) : ((rotateIterationCounter + 2) % 8);
                        }
                    }
                    else
                    {
                        // Otherwise it lies on a diagonal; same-sign and opposite-sign quadrants
                        // get different offsets.
                        if (differ.x * differ.y > 0)
                        {
                            angleForPosition = differ.x > 0 ? ((rotateIterationCounter + 3) % 8) : ((rotateIterationCounter + 4) % 8);
                        } else
                        {
                            angleForPosition = differ.x > 0 ? ((rotateIterationCounter + 5) % 8) : ((rotateIterationCounter + 6) % 8);
                        }
                    }
                    
                    switch (angleForPosition)
                    {                        
                        case 0:  // 1 positive dir        
                            rotateAroundVec = new RHVector3(0, 1, 0);
                            rotateSelect = rotateRadius;                         
                            break;
                        case 1: // 1 negative dir
                            rotateAroundVec = new RHVector3(0, 1, 0);
                            rotateSelect = -rotateRadius;                         
                            break;
                        case 2: // 2 positive dir
                            rotateAroundVec = new RHVector3(1, 0, 0);
                            rotateSelect = rotateRadius;                         
                            break;
                        case 3: // 2 negative dir
                            rotateAroundVec = new RHVector3(1, 0, 0);
                            rotateSelect = -rotateRadius;                         
                            break;
                        case 4: // 3 positive dir
                            rotateAroundVec = new RHVector3(-1, 1, 0);
                            rotateSelect = rotateRadius;                         
                            break;
                        case 5: // 3 negative dir
                            rotateAroundVec = new RHVector3(-1, 1, 0);
                            rotateSelect = -rotateRadius;                         
                            break;
                        case 6: // 4 positive dir
                            rotateAroundVec = new RHVector3(1, 1, 0);
                            rotateSelect = rotateRadius;                         
                            break;
                        case 7: // 4 negative dir
                            rotateAroundVec = new RHVector3(1, 1, 0);
                            rotateSelect = -rotateRadius;                         
                            break;
                        default: // all other casee 
                            rotateIterationCounter = 10;
                            break;
                    }
                    // Every choice made here is tested for intersection on the next pass.
                    checkIntersect = true;
                }

                // The new orientation is the start direction turned by rotateSelect about
                // rotateAroundVec, or the start direction itself when the angle is zero.
                tempVector3 = new Vector3((float)originTargetVec.x, (float)originTargetVec.y, (float)originTargetVec.z);
                if (rotateSelect != 0)
                {
                    rotateMatrix = Matrix4.CreateFromAxisAngle(new Vector3((float)rotateAroundVec.x, (float)rotateAroundVec.y, (float)rotateAroundVec.z), (float)rotateSelect);
                    rotatedVector3 = Vector3.Transform(tempVector3, rotateMatrix);
                }
                else
                {
                    rotatedVector3 = tempVector3;
                }

                scaleSupportHead.orientation = new RHVector3(rotatedVector3);
            }
            // The search ended while still intersecting, so there is no head.
            if (intersectWithModels)
            {
                return null;
            }

            // A head reaching below z 0 is rejected.
            if (scaleSupportHead.zMin < 0)
            {
                return null;
            }

            if (scaleSupportHead.ActiveModel.triangles.Count > 0)
            {
                return scaleSupportHead;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Casts eight vertical rays, down or up, from points every 45 degrees on a circle of the
        /// given radius around the centre, at the centre's height. With returnTri false it returns
        /// true at the first hit and leaves the list empty; with returnTri true it collects every
        /// hit's position and normal and returns whether any were found. The list is never null on
        /// return.
        /// </summary>
        private bool getTouchPerpendicular(Vector4 rotatedHeadCenterWor, double radius, bool down, bool returnTri, out List<Tuple<RHVector3, RHVector3>> touchNorWorList)
        {
            touchNorWorList = new List<Tuple<RHVector3, RHVector3>>();
            RHVector3 rotatedHeadCenterWorVec3 = new RHVector3(rotatedHeadCenterWor.X, rotatedHeadCenterWor.Y, rotatedHeadCenterWor.Z);
            RHVector3 diretion = null;
            PrintModel nearestModel = null;
            RHVector3 touchPosInWor = null;
            RHVector3 touchNorInWor = null;
            if (down)
            {
                diretion = new RHVector3(0, 0, -1);
            }
            else
            {
                diretion = new RHVector3(0, 0, 1);
            }

            for (int degree = 0; degree < 360; degree += 45)
            {
                double value = degree * Math.PI / 180;
                RHVector3 secondRayOrigin = new RHVector3(rotatedHeadCenterWor.X + radius * Math.Cos(value),
                    rotatedHeadCenterWor.Y + radius * Math.Sin(value),
                    rotatedHeadCenterWor.Z);
                // Small offset handed to getPickTouchNearest, with its sign set by the ray
                // direction.
                double delta = down ? 0.01 : -0.01;
                if (CollisionDetect.RayCollisionDetect.getPickTouchNearest(secondRayOrigin, diretion,
                    delta, out nearestModel, out touchPosInWor, out touchNorInWor))
                {
                    if (!returnTri)
                    {
                        return true;
                    }
                    touchNorWorList.Add(new Tuple<RHVector3, RHVector3>(touchPosInWor, touchNorInWor));
                }
            }

            if (touchNorWorList.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the vertical body under a head, starting at the head's local point (0, 0, -15)
        /// mapped through its trans. A free column runs to 1 above z 0 and ground stays true. A
        /// blocked one, where internal supports are allowed, ends on the model: by a straight-down
        /// ray onto an upward-facing surface, else the best-facing circle hit, else a sample of the
        /// triangle the body collides with; ground becomes false and targetVec runs from body
        /// bottom to the landing point. Returns null when every option fails or leaves under 2 of
        /// height.
        /// </summary>
        private SupportModel addSupBody(PrintModel prevSupPart, double supRadius, out bool ground, out RHVector3 targetVec)
        {
            ground = true;
            double scaleFactor = SCALE_FACTOR_DEFAULT;    // 2/15 = 0.13333333333333333, 
            // 2 / 15 * 15 = 2: the least room allowed between body top and landing point, and the
            // gap left below the body for the tail.
            double shortestPingBodeHeight = scaleFactor * MODEL_SCALE;
            double rePostionZ = -(15);
            SupportModel body = new SupportModel(drawer);
            targetVec = new RHVector3(0, 0, -1);
            body.originalModel = SupportModel.ReferenceMesh.Body;
            body.supType = 4;   // body

            Vector4 internalHeadPosMinPart = Vector4.Transform(new Vector4(0, 0, (float)rePostionZ, 1), prevSupPart.trans);
            body.Position = new Coord3D(internalHeadPosMinPart.X, internalHeadPosMinPart.Y, internalHeadPosMinPart.Z);
            // First guess: the body reaches all the way down to z 0.
            body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, internalHeadPosMinPart.Z);
            List<Tuple<RHVector3, RHVector3>> touchNorWorTuples = null;
            // Blocked if the body's box touches a model or any downward ray from a circle just
            // wider than the body hits one.
            if (body.BBintersectModels(_modelsList) || getTouchPerpendicular(internalHeadPosMinPart, 0.05 + (body.BoundingBox.maxPoint.x - body.BoundingBox.minPoint.x) / 2, true, false, out touchNorWorTuples))
            {
                // Normal editing with internal support disabled forbids supports that stand on the
                // model.
                if (BelongModel.SupportCylinder.EditorType == PointEditModeCode.Normal && BelongModel.SupportCylinder.InternalSupport == InternalSupportMode.Disable)
                {
                    return null;
                }
                RHVector3 originPos = new RHVector3(internalHeadPosMinPart.X, internalHeadPosMinPart.Y, internalHeadPosMinPart.Z);
                RHVector3 originDiretion = new RHVector3(0, 0, -1);   // negativeZ
                PrintModel nearestModel = null;
                RHVector3 touchPosInWor = null;
                RHVector3 touchNorInWor = null;

                ground = false;
                // Straight-down landing, accepted only on a surface whose normal z exceeds 0.6,
                // that is, one tilted less than about 53 degrees from horizontal.
                if (CollisionDetect.RayCollisionDetect.getPickTouchNearest(originPos, originDiretion,
                    0.01, out nearestModel, out touchPosInWor, out touchNorInWor) && touchNorInWor.z > 0.6)
                {
                    // Too short a gap for body plus tail.
                    if (Math.Abs(internalHeadPosMinPart.Z - touchPosInWor.z) < shortestPingBodeHeight)
                    {
                        return null;
                    }
                    // The box test uses a body 0.5 short of the hit; if that is clear, the kept
                    // body stops 2 short, leaving room for the tail.
                    body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, (float)(Math.Abs(internalHeadPosMinPart.Z - touchPosInWor.z) - 0.5));
                    if (!body.BBintersectModels(_modelsList))
                    {
                        body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, (float)(Math.Abs(internalHeadPosMinPart.Z - touchPosInWor.z) - shortestPingBodeHeight));
                        return body;
                    }
                }
                // support open hit any model
                touchNorWorTuples = null;
                getTouchPerpendicular(internalHeadPosMinPart, 0.05 + (body.BoundingBox.maxPoint.x - body.BoundingBox.minPoint.x) / 2, true, true, out touchNorWorTuples);
                if (touchNorWorTuples.Count > 0)
                {
                    // The highest hit sets a reference point on the body axis just above it.
                    double touchMaxZ = double.NegativeInfinity;
                    foreach (var test in touchNorWorTuples)
                    {
                        if (test.First.z > touchMaxZ)
                        {
                            touchMaxZ = test.First.z;
                        }
                    }
                    RHVector3 supBodyPosInWor = new RHVector3(body.Position.x, body.Position.y, touchMaxZ + 0.01);
                    double dynamicDiffMax = double.NegativeInfinity;
                    RHVector3 tempVecOfPrintModelAndSupBottom = null;
                    // Picks the hit whose normal points most directly at that reference point, the
                    // largest dot product of the two normalised vectors, so the chosen surface
                    // faces the body best.
                    foreach (var tuple in touchNorWorTuples)
                    {

                        RHVector3 itemNorInWorNor = tuple.Second;
                        itemNorInWorNor.NormalizeSafe();
                        RHVector3 norItemPosInWorToRePosBody = supBodyPosInWor.Subtract(tuple.First);
                        norItemPosInWorToRePosBody.NormalizeSafe();
                        double productionResult = itemNorInWorNor.ScalarProduct(norItemPosInWorToRePosBody);
                        if (productionResult > dynamicDiffMax)
                        {
                            dynamicDiffMax = productionResult;
                            tempVecOfPrintModelAndSupBottom = tuple.First;
                        }
                    }

                    // targeted collide model but body cone is too small to avoid collision. supBodyHeightLess = internalHeadPosMinPart.z - nearestTouchPosInWor.z.                                        
                    if (tempVecOfPrintModelAndSupBottom == null)
                    {
                        return null;
                    }
                    if (Math.Abs(internalHeadPosMinPart.Z - tempVecOfPrintModelAndSupBottom.z) < shortestPingBodeHeight)
                    {
                        return null;
                    }
                    // Same 0.5 then 2 shortening as for the straight-down case;
                    // BBintersectReturnModels also reports the colliding triangle used below.
                    body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, (float)(Math.Abs(internalHeadPosMinPart.Z - tempVecOfPrintModelAndSupBottom.z) - 0.5));  // modify for diff base on error
                    var collideModel = new Tuple<int, TopoTriangle>(0, null);
                    if (!body.BBintersectReturnModels(_modelsList, out collideModel))
                    {
                        body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, (float)(Math.Abs(internalHeadPosMinPart.Z - tempVecOfPrintModelAndSupBottom.z) - shortestPingBodeHeight));
                        supBodyPosInWor = new RHVector3(body.Position.x, body.Position.y, body.Position.z - body.Scale.z);
                        targetVec = new RHVector3(tempVecOfPrintModelAndSupBottom.x, tempVecOfPrintModelAndSupBottom.y, tempVecOfPrintModelAndSupBottom.z).Subtract(supBodyPosInWor);
                        // The tail must run downward; otherwise, and on collision, the triangle
                        // search below takes over.
                        if (targetVec.z < 0)
                            return body;
                    }

                    TopoTriangle foundTri = collideModel.Second;
                    // No colliding triangle was reported, so there is nothing to land on.
                    if (foundTri == null)
                    {
                        return null;
                    }
                    var index = collideModel.First;
                    List<RHVector3> posList = new List<RHVector3>();
                    double cliderHigh = double.NegativeInfinity;
                    // triangle 3 points, add 3 point in vector2
                    for (var i = 0; i < foundTri.vertices.Count(); ++i)
                    {
                        posList.Add(foundTri.vertices[i].pos);
                        if (foundTri.vertices[i].pos.z > cliderHigh)
                        {
                            cliderHigh = foundTri.vertices[i].pos.z;
                        }
                    }
                    // Samples the triangle: points posList[0] + i*vec1 + j*vec2 with i + j <= 1
                    // are added after the three vertices. Steps are 0.5 / edge length, about 0.5
                    // apart, or 0.25 for edges under 2, so an edge of 10 gives steps of 0.05 and
                    // about 21 values of i.
                    var vec1 = posList[1].Subtract(posList[0]);
                    var vec2 = posList[2].Subtract(posList[0]);
                    double intervalI = 0;
                    double intervalJ = 0;
                    if (vec1.Length < 2)
                    {
                        intervalI = 0.25;
                    }
                    else
                    {
                        intervalI = 0.5 / vec1.Length;
                    }
                    if (vec2.Length < 2)
                    {
                        intervalJ = 0.25;
                    } else
                    {
                        intervalJ = 0.5 / vec2.Length;
                    }

                    // handle triangle more feature point (weird triangle still going to has exception)
                    for (var i = 0.0; i <= 1.0; i+= intervalI)
                    {
                        for (var j = 0.0; i+j <= 1; j+= intervalJ)
                        {
                            var temp = new RHVector3(i * vec1.x + j * vec2.x, i * vec1.y + j * vec2.y, i * vec1.z + j * vec2.z);
                            posList.Add(temp.Add(posList[0]));
                        }
                    }

                    // Chooses the sample nearest a point on the body axis just above the
                    // triangle's highest vertex.
                    supBodyPosInWor = new RHVector3(body.Position.x, body.Position.y, cliderHigh + 0.01);
                    RHVector3 tempDiffVavg = null;
                    var diffAvg = double.PositiveInfinity;
                    foreach(var tempPos in posList)
                    {
                        var diffAvgVec = tempPos.Subtract(supBodyPosInWor);
                        if (diffAvgVec.Length < diffAvg)
                        {
                            diffAvg = diffAvgVec.Length;
                            tempDiffVavg = tempPos;
                        }
                    }
                    if (Math.Abs(internalHeadPosMinPart.Z - tempDiffVavg.z) < shortestPingBodeHeight)
                    {
                        return null;
                    }
                    // Same 2 height reserve and downward check as before, now toward that sample.
                    body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, (float)(Math.Abs(internalHeadPosMinPart.Z - tempDiffVavg.z) - shortestPingBodeHeight));
                    supBodyPosInWor = new RHVector3(body.Position.x, body.Position.y, body.Position.z - body.Scale.z);
                    targetVec = new RHVector3(tempDiffVavg.x, tempDiffVavg.y, tempDiffVavg.z).Subtract(supBodyPosInWor);
                    if (!(targetVec.z < 0))
                        return null;
                    return body;
                }
            }
            else
            {
                // Free column: the body stops 1 above z 0, which is left for the foot, so a head
                // bottom at z 12 gives a body length of 11 and one below z 1 gives no body.
                ground = true;
                double shortestFeetMiddleHeight = 1.0;
                if ((internalHeadPosMinPart.Z - shortestFeetMiddleHeight) >= 0)
                {
                    body.Scale = new Coord3D((float)scaleFactor, (float)scaleFactor, (float)(internalHeadPosMinPart.Z - shortestFeetMiddleHeight));
                    return body;
                }
                return null;
            }
            // Reached when the column is blocked and the circle rays find nothing.
            return null;
        }

        /// <summary>
        /// Places the last part at the body bottom. A ground support gets a foot scaled 0.5 in x
        /// and y, reduced to 2/15 if it would hit a model, with z scale 1. A support on the model
        /// gets a tail picked by exact radius like the head, turned toward targetVec when that is
        /// not straight down. Returns null if the mesh has no triangles.
        /// </summary>
        private SupportModel addSupTail(PrintModel supBody, double supRadius, bool ground, RHVector3 targetVec)
        {
            float scaleTimes = MODEL_SCALE;
            var bodyBottom = new Vector4(supBody.Position.x, supBody.Position.y, supBody.Position.z - supBody.Scale.z, 1);
            SupportModel tail = new SupportModel(drawer);
            if (ground == true)
            {
                tail.originalModel = SupportModel.ReferenceMesh.Foot;
            }
            else if (1.0 == supRadius)
            {
                tail.originalModel = SupportModel.ReferenceMesh.Tail.S;
            }
            else if (2.5 == supRadius)
            {
                tail.originalModel = SupportModel.ReferenceMesh.Tail.L;
            }
            else
            {
                tail.originalModel = SupportModel.ReferenceMesh.Tail.M;
            }
            tail.Position = new Coord3D((float)supBody.Position.x, (float)supBody.Position.y, (float)supBody.Position.z - supBody.Scale.z);

            if (ground)
            {
                tail.Scale = new Coord3D(SUP_DIAMETER_DEFAULT / 4.0f, SUP_DIAMETER_DEFAULT / 4.0f, 1);
                if (tail.BBintersectModels(_modelsList))
                {
                    tail.Scale = new Coord3D((float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT, 1);
                }
                tail.supType = 7;   // foot
            }
            else
            {
                tail.Scale = new Coord3D((float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT, (float)(SUP_DIAMETER_DEFAULT / scaleTimes));
                targetVec.NormalizeSafe();
                if (!targetVec.Equals(new RHVector3(0, 0, -1)))   //! targetVec == putVertical
                {
                    //get subtail.orientation
                    tail.orientation = targetVec;
                    // The value rotateModel returns is used as an angle, and the tail is
                    // lengthened by 1 / |cos| of it; at 60 degrees the cosine 0.5 doubles 2/15 to
                    // about 0.267.
                    double cosold = Math.Abs(Math.Cos(tail.rotateModel()));
                    // A zero cosine keeps the unstretched length instead of dividing by zero.
                    if (cosold > 0)
                    {
                        tail.Scale = new Coord3D((float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT, (float)(SUP_DIAMETER_DEFAULT / scaleTimes / cosold)); // modify for diff base on error
                    }
                    else
                    {
                        tail.Scale = new Coord3D((float)SCALE_FACTOR_DEFAULT, (float)SCALE_FACTOR_DEFAULT, (float)(SUP_DIAMETER_DEFAULT / scaleTimes)); // modify for diff base on error
                    }
                }
                tail.supType = 6;   // tail
            }
            if (tail.ActiveModel.triangles.Count > 0)
            {
                return tail;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a thin body, scale 2/60 in x and y, from the touch point to the first surface
        /// hit, trying first along the touch normal and then straight down. A hit counts only at a
        /// distance over 0.2 and at most 4; otherwise, or when internal supports are disallowed in
        /// normal editing, it returns null.
        /// </summary>
        private SupportModel addSupMiniBody(double supRadius, RHVector3 supTouchWorCor, RHVector3 supTouchNor)
        {
            double miniBodyScaleFactor = SUP_DIAMETER_DEFAULT / 60.0;    // 2/60 = 0.033333333333333326

            SupportModel miniBody = new SupportModel(drawer);
            RHVector3 targetVec = new RHVector3(0, 0, -1);

            miniBody.originalModel = SupportModel.ReferenceMesh.Body;

            if (BelongModel.SupportCylinder.EditorType == PointEditModeCode.Normal && BelongModel.SupportCylinder.InternalSupport == InternalSupportMode.Disable)
            {
                return null;
            }

            miniBody.supType = 4;   // body

            RHVector3 originPos = supTouchWorCor;
            RHVector3 originDiretion = supTouchNor;
            PrintModel nearestModel = null;
            RHVector3 touchPosInWor = null;
            RHVector3 touchNorInWor = null;

            bool ret;

            // Two tries: along the normal, then along (0,0,-1).
            for (int i=0;i<2;i++)
            {
                ret = CollisionDetect.RayCollisionDetect.getPickTouchNearest(originPos, originDiretion, 0.01, out nearestModel, out touchPosInWor, out touchNorInWor);
                if (ret == true && (supTouchWorCor.Distance(touchPosInWor) <= 4 && supTouchWorCor.Distance(touchPosInWor) > 0.2))
                    break;
                else
                {
                    if (i == 0)
                        originDiretion = targetVec;
                    else
                        return null;
                }
            }

            miniBody.Position = new Coord3D((float)supTouchWorCor.x, (float)supTouchWorCor.y, (float)supTouchWorCor.z);

            // The body length is the distance from the touch point to the accepted hit.
            miniBody.Scale = new Coord3D((float)miniBodyScaleFactor, (float)miniBodyScaleFactor, (float)supTouchWorCor.Distance(touchPosInWor));
            // When the accepted ray ran along the normal the body is turned to it; the fallback
            // direction is targetVec itself, so != is false then and the mesh keeps its default
            // orientation.
            if (originDiretion != targetVec)
            {
                miniBody.orientation = originDiretion;
                miniBody.orientation.NormalizeSafe();
                miniBody.rotateIntersectModels(_modelsList);
            }
            return miniBody;
        }
    }
}
