using System;
using System.IO;
using PELVILIA.model.geom;
using GLNKG;
using PELVILIA.model;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCylinder
{
	// A "SupportPoint" is a single support contact point:
	// position, direction and touch diameter.
	public class SupportPoint : SupportSymbol
	{
		/// <summary>
		/// Both distance limits are used only by IsCloseTo, and a pair counts as close only when it
		/// is inside both of them.
		/// </summary>
		private static double MIN_V_DISTANCE_BETWEEN_SUP = 0.2; // vertical distance
		private static double MIN_H_DISTANCE_BETWEEN_SUP = 1.0; // horizontal distance

		//-------------------------
		// simple constructors
		public SupportPoint ()
		{ 
			this.position = new RHVector3 (0, 0, 0);
			this.direction = new RHVector3 (0, 0, 0);
			this.diameter = 0;
		}

		public SupportPoint (SupportPoint pt)
		{ 
			// New vectors are built so the copy and the source never share position or direction,
			// and moving one leaves the other alone.
			this.position = new RHVector3 (pt.position);
			this.direction = new RHVector3 (pt.direction);
			this.diameter = pt.diameter;
		}

		public SupportPoint (RHVector3 pos, RHVector3 dir, double diameter)
		{
			// The given vectors are stored as they are, not copied, so Translate or RotateZ on
			// this point also changes the caller's vectors.
			this.position = pos;
			this.direction = dir;
			this.diameter = diameter;
		}

		public SupportPoint(Vector3 pos, Vector3 dir, double diameter)
		{
			this.position = new RHVector3(pos);
			this.direction = new RHVector3(dir);
			this.diameter = diameter;
		}

		//-----------------------
		public override bool IsNearby(RHVector3 pointIn)
		{
			double nearbyTolerance = 0.01;
			// The 0.01 tolerance is a full 3D distance, not a per-axis check.
			if (Position.Subtract(pointIn).Length < nearbyTolerance)
			{
				return true;
			}
			return false;
		}

		public override bool IsCloseTo(SupportSymbol item)
		{
			SupportPoint ptItem = (SupportPoint)item;
			// Example: (0,0,0) against (0.5,0,0.1) gives a distance of about 0.51, which is under
			// 1.0, and a z gap of 0.1, which is under 0.2, so the result is true. The cast throws
			// if the item is not a SupportPoint.
			if ((Position.Subtract(ptItem.Position).Length < MIN_H_DISTANCE_BETWEEN_SUP) && (Math.Abs(Position.z - ptItem.Position.z) < MIN_V_DISTANCE_BETWEEN_SUP))
			{
				return true;
			}
			return false;
		}

		public override bool IsIdentical(SupportSymbol item)
		{
			// This compares vector references, not coordinates, so a copy made with the copy
			// constructor is never identical to its source.
			if (ReferenceEquals(Position, ((SupportPoint)item).Position))
			{
				return true;
			}
			return false;
		}

		// ---------------------
		public override void Translate(double moveX, double moveY, double moveZ)
		{
			Position.x += moveX;
			Position.y += moveY;
			Position.z += moveZ;
		}

		public override void RotateZ(PrintModel belongModel, double zRot)
		{
			// The angle is turned from degrees into radians and negated. The position is rotated
			// about the owning model's position, computed in float, and Direction is left
			// unchanged.
			Matrix4 R = Matrix4.CreateRotationZ((float)(-zRot) * 3.1415927f / 180f);
			Vector4 pt4 = new Vector4((float)(Position.x - belongModel.Position.x), (float)(Position.y - belongModel.Position.y), (float)(Position.z - belongModel.Position.z), 0.0f);
			Vector4 pt4_out = Vector4.Transform(pt4, R);
			Position.x = pt4_out.X + belongModel.Position.x;
			Position.y = pt4_out.Y + belongModel.Position.y;
			Position.z = pt4_out.Z + belongModel.Position.z;
		}

		// ------------------------------
		public override uint SavedEntrySize
		{
			// 4 bytes for the diameter, 12 for the position, 12 for the direction and 2 for the
			// trailing short make 30 bytes, matching Write.
			get { return (1 * 4) + (3 * 4) + (3 * 4) + 2; }
		}

		public override void Write(BinaryWriter w, RHVector3 center)
		{
			w.Write((float)TouchDiameter);
			// The position is stored relative to center, so Read must be given the same center to
			// restore it.
			w.Write((float)(Position.x - center.x));
			w.Write((float)(Position.y - center.y));
			w.Write((float)(Position.z - center.z));
			w.Write((float)Direction.x);
			w.Write((float)Direction.y);
			w.Write((float)Direction.z);
			w.Write((short)0);              // unused
		}

		public override void Read(BinaryReader r, RHVector3 center)
		{
			// Values are written into the existing position and direction objects, so both must
			// already be non-null, as every constructor makes them.
			diameter = r.ReadSingle();
			position.x = r.ReadSingle() + center.x;
			position.y = r.ReadSingle() + center.y;
			position.z = r.ReadSingle() + center.z;
			direction.x = r.ReadSingle();
			direction.y = r.ReadSingle();
			direction.z = r.ReadSingle();
			// The 2-byte trailer is read and thrown away so the stream lands at the next entry.
			r.ReadUInt16(); // unused
		}

		// identification
		private RHVector3 position;
		private RHVector3 direction;
		private double diameter;

		public RHVector3 Position { get { return position; } set { position = value; } }
		public RHVector3 Direction { get { return direction; } set { direction = value; } }
		public double TouchDiameter { get { return diameter; } set { diameter = value; } }

	}
}
