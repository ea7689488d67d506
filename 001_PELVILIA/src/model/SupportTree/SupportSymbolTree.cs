/*
 * Holds the geometry of one trunk or branch symbol: root, top, position and direction vectors, top
 * and base radii, and a length. The copy constructor duplicates each vector, while the other
 * constructors keep the caller's vector objects. Translate and RotateZ edit those vectors in
 * place. Write and Read move a fixed binary record whose positions are stored relative to a given
 * center. IsIdentical compares the stored fields, while IsNearby and IsCloseTo always return
 * false.
 */
using System;
using System.IO;
using PELVILIA.model.SupportBase;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportTree
{
    using GLNKG;
    public class SupportSymbolTree : SupportSymbol
    {
        public double DepthAdjust;
        public RHVector3 DepthAdjustNor;
        public bool DepthAdjustSelected;
        private RHVector3 _position;
        private RHVector3 _direction;
        private RHVector3 _rootposition;
        private RHVector3 _topposition;
        private double _radius_top;
        private double _radius_base;
        private double _length;
        public RHVector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public RHVector3 RootPosition
        {
            get { return _rootposition; }
            set { _rootposition = value; }
        }

        public RHVector3 TopPosition
        {
            get { return _topposition; }
            set { _topposition = value; }
        }

        public RHVector3 Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public double RadiusTop
        {
            get { return _radius_top; }
            set { _radius_top = value; }
        }

        public double RadiusBase
        {
            get { return _radius_base; }
            set { _radius_base = value; }
        }

        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Every vector starts as a fresh zero vector, so Read and Translate can fill them in
        /// place. The type starts as TreeTrunk.
        /// </summary>
        public SupportSymbolTree()
        {
            _position = new RHVector3(0, 0, 0);
            _rootposition = new RHVector3(0, 0, 0);
            _topposition = new RHVector3(0, 0, 0);
            _direction = new RHVector3(0, 0, 0);
            DepthAdjustNor = new RHVector3(0, 0, 0);
            DepthAdjust = 0;
            _radius_top = 0;
            _radius_base = 0;
            _length = 0;
            Type = SymbolType.TreeTrunk;
            SelectSymbol = false;
            SymbolError = false;
        }
        /// <summary>
        /// The copy has its own positions and direction; only DepthAdjustNor is shared with the
        /// source.
        /// </summary>
        public SupportSymbolTree(SupportSymbolTree symbol)
        {
            _position = new RHVector3(symbol._position);
            _rootposition = new RHVector3(symbol._rootposition);
            _topposition = new RHVector3(symbol._topposition);
            _direction = new RHVector3(symbol._direction);
            DepthAdjustNor = symbol.DepthAdjustNor;
            DepthAdjust = symbol.DepthAdjust;
            _radius_top = symbol._radius_top;
            _radius_base = symbol._radius_base;
            _length = symbol._length;
            Type = symbol.Type;
            SelectSymbol = symbol.SelectSymbol;
            SymbolError = symbol.SymbolError;
        }
        public SupportSymbolTree(RHVector3 root, RHVector3 top, RHVector3 pos, RHVector3 dir, double radius_top, double radius_base, double length)
        {
            // These four constructors store the given objects or, for Vector3, new RHVector3
            // copies of them. Only these fields are set; the rest keep their declared defaults.
            _rootposition = root;
            _topposition = top;
            _position = pos;
            _direction = dir;
            _radius_top = radius_top;
            _radius_base = radius_base;
            _length = length;
        }
        public SupportSymbolTree(RHVector3 root, RHVector3 top, RHVector3 pos, RHVector3 dir, double radius_top, double radius_base)
        {
            _rootposition = root;
            _topposition = top;
            _position = pos;
            _direction = dir;
            _radius_top = radius_top;
            _radius_base = radius_base;
        }
        public SupportSymbolTree(Vector3 root, Vector3 top, Vector3 pos, Vector3 dir, double radius_top, double radius_base, double length)
        {
            this._rootposition = new RHVector3(root);
            this._topposition = new RHVector3(top);
            this._direction = new RHVector3(dir);
            this._position = new RHVector3(pos);

            _radius_top = radius_top;
            _radius_base = radius_base;
            _length = length;
        }
        public SupportSymbolTree(Vector3 root, Vector3 top, Vector3 pos, Vector3 dir, double radius_top, double radius_base)
        {
            this._rootposition = new RHVector3(root);
            this._topposition = new RHVector3(top);
            this._direction = new RHVector3(dir);
            this._position = new RHVector3(pos);

            _radius_top = radius_top;
            _radius_base = radius_base;
        }
        public override bool IsNearby(RHVector3 pointIn)
        {
            return false;
        }

        public override bool IsCloseTo(SupportSymbol item)
        {
            return false;
        }

        /// <summary>
        /// item must be a SupportSymbolTree or the casts throw. Length is compared only when item
        /// is a trunk, so two branches that differ only in length count as identical.
        /// </summary>
        public override bool IsIdentical(SupportSymbol item)
        {
            if (_rootposition == ((SupportSymbolTree)item)._rootposition &&
                _topposition == ((SupportSymbolTree)item)._topposition &&
                _direction == ((SupportSymbolTree)item)._direction &&
                _radius_base == ((SupportSymbolTree)item)._radius_base &&
                _radius_top == ((SupportSymbolTree)item)._radius_top)
            {
                if (((SupportSymbolTree)item).Type == SymbolType.TreeTrunk)
                {
                    if (_length == ((SupportSymbolTree)item)._length) return true;
                    else return false;
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// Root and top are shifted in place. Position and Direction are not changed here.
        /// </summary>
        public override void Translate(double moveX, double moveY, double moveZ)
        {
            _rootposition.x += moveX;
            _rootposition.y += moveY;
            _rootposition.z += moveZ;

            _topposition.x += moveX;
            _topposition.y += moveY;
            _topposition.z += moveZ;
        }
        public override void RotateZ(PrintModel belongModel, double zRot)
        {
            // The angle is negated and changed from degrees to radians, so zRot = 90 passes about
            // -1.5708 rad.
            Matrix4 m = Matrix4.CreateRotationZ((float)(-zRot) * (float)Math.PI / 180.0f);
            // Points are rotated about the owning model's Position by subtracting it and adding it
            // back. w = 0 keeps any translation in the matrix from applying. z is not written back
            // because a rotation about Z leaves it unchanged.
            Vector4 vec_tmp = new Vector4((float)(_rootposition.x - belongModel.Position.x), (float)(_rootposition.y - belongModel.Position.y), (float)(_rootposition.z - belongModel.Position.z), 0f);
            Vector4 vec_new = Vector4.Transform(vec_tmp, m);
            _rootposition.x = vec_new.X + belongModel.Position.x;
            _rootposition.y = vec_new.Y + belongModel.Position.y;
            vec_new = Vector4.Transform(new Vector4((float)(_topposition.x - belongModel.Position.x), (float)(_topposition.y - belongModel.Position.y), (float)(_topposition.z - belongModel.Position.z), 0f), m);
            _topposition.x = vec_new.X + belongModel.Position.x;
            _topposition.y = vec_new.Y + belongModel.Position.y;

            Vector4 vec_dir = new Vector4((float)_direction.x, (float)_direction.y, (float)_direction.z, 0f);
            Vector4 vec_dir_new = Vector4.Transform(vec_dir, m);
            // The direction is replaced with a new object instead of being edited in place.
            _direction = new RHVector3(vec_dir_new.X, vec_dir_new.Y, vec_dir_new.Z);
        }
        public override uint SavedEntrySize => PELVILIA.MeshInOut.Format3ws.SupportSection.UnitSize.SupTree;
        /// <summary>
        ///  写入支撑数据
        /// </summary>
        /// <param name="w"></param>
        public override void Write(BinaryWriter w, RHVector3 center)
        {
            // The record is 4 + 4·8 + 15·4 + 2 = 98 bytes. The type is an int, the two radii,
            // DepthAdjust and length are doubles, the five vectors are floats, and it ends with a
            // zero Int16. Positions are written minus center; directions are written as they are.
            w.Write((int)Type);
            w.Write(_radius_top);
            w.Write(_radius_base);
            w.Write(DepthAdjust);
            w.Write(_length);
            w.Write((float)(_position.x - center.x));
            w.Write((float)(_position.y - center.y));
            w.Write((float)(_position.z - center.z));
            w.Write((float)_direction.x);
            w.Write((float)_direction.y);
            w.Write((float)_direction.z);
            w.Write((float)(_rootposition.x - center.x));
            w.Write((float)(_rootposition.y - center.y));
            w.Write((float)(_rootposition.z - center.z));
            w.Write((float)(_topposition.x - center.x));
            w.Write((float)(_topposition.y - center.y));
            w.Write((float)(_topposition.z - center.z));
            w.Write((float)DepthAdjustNor.x);
            w.Write((float)DepthAdjustNor.y);
            w.Write((float)DepthAdjustNor.z);
            w.Write((Int16)0);
        }

        /// <summary>
        /// Fields must be read in the same order Write uses. Values are written into the existing
        /// vector objects, so those must already be non-null. Coordinates pass through float, so
        /// they return with single precision.
        /// </summary>
        public override void Read(BinaryReader r, RHVector3 center)
        {
            Type = (SymbolType)r.ReadInt32();
            _radius_top = r.ReadDouble();
            _radius_base = r.ReadDouble();
            DepthAdjust = r.ReadDouble();
            _length = r.ReadDouble();
            _position.x = r.ReadSingle() + center.x;
            _position.y = r.ReadSingle() + center.y;
            _position.z = r.ReadSingle() + center.z;
            _direction.x = r.ReadSingle();
            _direction.y = r.ReadSingle();
            _direction.z = r.ReadSingle();
            _rootposition.x = r.ReadSingle() + center.x;
            _rootposition.y = r.ReadSingle() + center.y;
            _rootposition.z = r.ReadSingle() + center.z;
            _topposition.x = r.ReadSingle() + center.x;
            _topposition.y = r.ReadSingle() + center.y;
            _topposition.z = r.ReadSingle() + center.z;
            DepthAdjustNor.x = r.ReadSingle();
            DepthAdjustNor.y = r.ReadSingle();
            DepthAdjustNor.z = r.ReadSingle();
            // This consumes the two-byte trailer so the reader ends at the next record.
            r.ReadUInt16();
        }
    }
}
