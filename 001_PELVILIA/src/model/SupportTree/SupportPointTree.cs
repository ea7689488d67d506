/*
 * Describes one support contact point by its position, direction and touch diameter, with the
 * tests a support list uses to compare points. IsNearby matches a picked point within 0.01.
 * IsCloseTo applies the minimum spacing between supports. IsIdentical compares position objects by
 * reference. Translate and RotateZ change the existing Position object in place, so every holder
 * of that vector sees the move.
 */
using GLNKG;
using System;
using System.Collections.Concurrent;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportTree
{
    public class SupportPointTree : SupportBase.SupportSymbol
    {
        private RHVector3 position;
        private RHVector3 direction;
        private double diameter;
        /// <summary>
        /// Spacing thresholds for IsCloseTo: two points are too close only when they are within
        /// both limits at once.
        /// </summary>
        private static double MIN_V_DISTANCE_BETWEEN_SUP = 0.2;
        private static double MIN_H_DISTANCE_BETWEEN_SUP = 1.0;

        public RHVector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        public RHVector3 Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        public double TouchDiameter
        {
            get { return diameter; }
            set { diameter = value; }
        }
        /// <summary>
        /// Copies the vector references rather than their coordinates, so the copy counts as
        /// IsIdentical to the source.
        /// </summary>
        public SupportPointTree(SupportPointTree pt)
        {
            position = pt.position;
            direction = pt.direction;
            diameter = pt.diameter;
            Type = pt.Type;
        }
        public SupportPointTree(RHVector3 pos, RHVector3 dir, double diameter)
        {
            position = pos;
            direction = dir;
            this.diameter = diameter;
        }
        public SupportPointTree(Vector3 pos, Vector3 dir, double diameter)
        {
            position = new RHVector3(pos);
            direction = new RHVector3(dir);
            this.diameter = diameter;
        }
        public override bool IsNearby(RHVector3 pointIn)
        {
            double ERROR_RANGE = 0.01;
            // The distance to the picked point is measured on the full difference vector and must
            // be under 0.01 to count as a hit.
            if (Position.Subtract(pointIn).Length < ERROR_RANGE)
                return true;
            return false;
        }
        public override bool IsCloseTo(SupportBase.SupportSymbol item)
        {
            // The cast throws InvalidCastException if the symbol is not a SupportPointTree.
            SupportPointTree point = (SupportPointTree)item;
            // For example, two points 0.5 apart at the same height are close. Two points at the
            // same x and y but 0.5 apart in z are not, because the height difference is not under
            // 0.2.
            if ((Position.Subtract(point.Position).Length < MIN_H_DISTANCE_BETWEEN_SUP) && 
                (Math.Abs(Position.z - point.Position.z) < MIN_V_DISTANCE_BETWEEN_SUP))
                return true;
            return false;
        }
        public override bool IsIdentical(SupportBase.SupportSymbol item)
        {
            // Only the same Position object matches, so two separate vectors with equal
            // coordinates are not identical.
            if (ReferenceEquals(Position, ((SupportPointTree)item).Position))
                return true;
            return false;
        }
        public override void Translate(double moveX, double moveY, double moveZ)
        {
            Position.x += moveX;
            Position.y += moveY;
            Position.z += moveZ;
        }
        public override void RotateZ(PrintModel belongModel, double zRot)
        {
            // zRot is in degrees. It is negated and converted to radians before building the Z
            // rotation.
            var tmpMatrix_M = Matrix4.CreateRotationZ(-(float)zRot * (float)Math.PI / 180);
            // Takes the offset from the model position with w set to 0, so the rotation turns the
            // point about the vertical axis through the model and leaves z unchanged.
            Vector4 v = new Vector4((float)(Position.x - belongModel.Position.x), (float)(Position.y - belongModel.Position.y), (float)(Position.z - belongModel.Position.z), 0);
            Vector4 v3 = Vector4.Transform(v, tmpMatrix_M);
            Position.x = v3.X + belongModel.Position.x;
            Position.y = v3.Y + belongModel.Position.y;
            Position.z = v3.Z + belongModel.Position.z;
        }
    }
}
