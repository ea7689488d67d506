/*
 * Holds one cone support point, made of position, direction, top and base radii and a depth
 * factor, along with the list type that stores such points for a model. Translate and RotateZ move
 * a symbol in place. Write saves the position relative to a given centre, so Read must be given
 * the same centre to restore it. The list's Add skips a symbol whose position compares equal with
 * == to one already stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GLNKG;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model.SupportCone
{
    public class SupportSymbolCone : SupportSymbol
    {
        /// <summary>
        /// Multiple of RadiusTop by which the dome centre is lowered below Position when meshes are
        /// built. Constructors other than the default and copy constructors leave it at its default
        /// of 0.
        /// </summary>
        public double DepthAdjust;
        /// <summary>
        /// generateConeMesh moves this onto the new mesh's selectedDepthAdjust and resets it to
        /// false. The copy constructor does not carry it over.
        /// </summary>
        public bool DepthAdjustSelected;

        private RHVector3 _position;
        private RHVector3 _direction;
        private double _radius_top;
        private double _radius_base;

        public RHVector3 Position { get { return _position; } set { _position = value; } }
        public RHVector3 Direction { get { return _direction; } set { _direction = value; } }
        public double RadiusTop { get { return _radius_top; } set { _radius_top = value; } }
        public double RadiusBase { get { return _radius_base; } set { _radius_base = value; } }

        #region Constructors
        public SupportSymbolCone() : base()
        {
            _position = new RHVector3(0, 0, 0);
            _direction = new RHVector3(0, 0, 0);
            _radius_top = 0;
            _radius_base = 0;
            DepthAdjust = 0;
        }

        public SupportSymbolCone(SupportSymbolCone symbol)
            : base()
        {
            // New RHVector3 objects are built for position and direction, so translating or
            // rotating the copy leaves the source symbol where it is.
            this._position = new RHVector3(symbol._position);
            _direction = new RHVector3(symbol._direction);
            _radius_top = symbol._radius_top;
            _radius_base = symbol._radius_base;
            DepthAdjust = symbol.DepthAdjust;
        }

        public SupportSymbolCone(RHVector3 pos, RHVector3 dir, double radius_top, double radius_base)
            : base()
        {
            // pos and dir are stored as given, without new vectors, and DepthAdjust stays 0.
            _position = pos;
            _direction = dir;
            _radius_top = radius_top;
            _radius_base = radius_base;
        }

        public SupportSymbolCone(Vector3 pos, Vector3 dir, double radius_top, double radius_base)
            : base()
        {
            _position = new RHVector3(pos);
            _direction = new RHVector3(dir);
            _radius_top = radius_top;
            _radius_base = radius_base;
        }
        #endregion
        #region override SupportSymbol method

        /// <summary>
        /// There is no implementation here. It is there to avoid a compiler warning.
        /// </summary>
        /// <param name="pointIn"></param>
        /// <returns></returns>
        public override bool IsNearby(RHVector3 pointIn)
        {
            return false;
        }

        /// <summary>
        /// There is this no implementation with respect to coordinates here. It is there to compile SupportSymbol objects.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool IsCloseTo(SupportSymbol item)
        {
            return false;
        }
        
        public override bool IsIdentical(SupportSymbol item)
        {
            // Requires exact equality of both radii and == on both vectors; DepthAdjust and
            // DepthAdjustSelected are not compared. A non-cone item makes the cast throw.
            if ((_position == (((SupportSymbolCone)item)._position)) &&
                (_direction == ((SupportSymbolCone)item)._direction) &&
                (_radius_base == ((SupportSymbolCone)item)._radius_base) &&
                (_radius_top == ((SupportSymbolCone)item)._radius_top))
                return true;

            return false;
        }
        
        public override void Translate(double moveX, double moveY, double moveZ)
        {
            // Moves the position in place; Direction is unchanged.
            _position.x += moveX;
            _position.y += moveY;
            _position.z += moveZ;

        }

        public override void RotateZ(PrintModel belongModel, double zRot)
        {
            // zRot is in degrees and is negated before conversion to radians, so 90 becomes −π/2.
            Matrix4 m = Matrix4.CreateRotationZ(-(float)zRot * (float)Math.PI / 180.0f);
            // The position is taken relative to the model's Position, with w = 0, so the rotation
            // turns about that point; the result is then shifted back. Values pass through float,
            // which loses precision.
            Vector4 oriPos = new Vector4((float)(_position.x - belongModel.Position.x), (float)(_position.y - belongModel.Position.y), (float)(_position.z - belongModel.Position.z), 0.0f);
            Vector4 rotPos = Vector4.Transform(oriPos, m);
            _position.x = rotPos.X + belongModel.Position.x;
            _position.y = rotPos.Y + belongModel.Position.y;
            _position.z = rotPos.Z + belongModel.Position.z;
        }

        public override uint SavedEntrySize
        {
            get
            {
                // double(8) * 3 + float(4) * 6 + ushort(2) * 1
                return PELVILIA.MeshInOut.Format3ws.SupportSection.UnitSize.SupCone;
            }
        }

        public override void Write(BinaryWriter w, RHVector3 center)
        {
            // This field order is the saved layout and Read must mirror it: three doubles, the
            // position as floats relative to center, the direction as floats, then a two-byte pad,
            // 24 + 24 + 2 = 50 bytes.
            w.Write(RadiusTop);
            w.Write(RadiusBase);
            w.Write(DepthAdjust);
            w.Write((float)(_position.x - center.x));
            w.Write((float)(_position.y - center.y));
            w.Write((float)(_position.z - center.z));
            w.Write((float)_direction.x);
            w.Write((float)_direction.y);
            w.Write((float)_direction.z);
            w.Write((ushort)0); // pad bytes
        }

        public override void Read(BinaryReader r, RHVector3 center)
        {
            RadiusTop = r.ReadDouble();
            RadiusBase = r.ReadDouble();
            DepthAdjust = r.ReadDouble();
            // Values are written into the existing position and direction objects, with center
            // added back to the stored offsets. A stored x of 1.5 with center.x 10 gives 11.5.
            _position.x = r.ReadSingle() + center.x;
            _position.y = r.ReadSingle() + center.y;
            _position.z = r.ReadSingle() + center.z;
            _direction.x = r.ReadSingle();
            _direction.y = r.ReadSingle();
            _direction.z = r.ReadSingle();
            r.ReadUInt16(); // pad bytes
        }
        #endregion
    }

    public class SupportSymbolConeList : SupportSymbolsList
    {
        #region Properties
        public List<SupportSymbolCone> ToList
        {
            get
            {
                // A new list is built on each call by casting every stored item, and a non-cone
                // item throws.
                List<SupportSymbolCone> points = new List<SupportSymbolCone>();

                foreach (var point in _items)
                {
                    SupportSymbolCone pos = (SupportSymbolCone)point;
                    points.Add(pos);
                }

                return points;
            }
        }
        #endregion

        #region Constructors and overridden methods from SupportSymbolsList
        public SupportSymbolConeList(PrintModel model)
            : base(model)
        {
            BelongModel = model;
        }

        public override void Add(SupportSymbol item)
        {
            // The first symbol stored at a position wins, and a later item with an equal Position
            // is dropped silently.
            var supPointList = from data in this
                               where ((SupportSymbolCone)data).Position == ((SupportSymbolCone)item).Position
                               select data;
            var point = supPointList.FirstOrDefault();

            if (point == null)
            {
                _items.Add(item);
            }
        }

        public override bool AddWithCheckDistance(SupportSymbol symbol)
        {
            return true;
        }

        public override UInt16 Tag { get { return PELVILIA.MeshInOut.Format3ws.Tag.SupCone; } }
        #endregion
    }
}
