using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using PELVILIA.model.geom;

namespace PELVILIA.MeshInOut
{
    /// <summary>
    /// Reads and writes STL, binary (80-byte comment, UInt32 count, 50 bytes per triangle) and
    /// ASCII. Progress is reported in percent every 4000 triangles, when Command is checked for
    /// Stop.
    /// </summary>
    public class MeshIOStl : MeshIOBase
    {
        private const int ProgressStep = 4000;

        /// <summary>
        /// Number format of ASCII mesh files.
        /// </summary>
        public NumberFormatInfo NumFormat
        {
            get { return CultureInfo.InvariantCulture.NumberFormat; }
        }

        /// <summary>
        /// Loads an STL file into model; a read or format error sets Status to Abort and returns
        /// InputFileErrorFormatError instead of throwing.
        /// </summary>
        public virtual int Load(string file, TopoModel model, Action<int> progress)
        {
            try
            {
                return LoadWOCatch(file, model, progress);
            }
            catch (Exception)
            {
                Status = STATUS.Abort;
                return (int)ErrorCode.InputFileErrorFormatError;
            }
        }

        public virtual int LoadWOCatch(string file, TopoModel model, Action<int> progress)
        {
            byte[] data = File.ReadAllBytes(file);
            importByteArray(ref data, model, progress);
            return (int)ErrorCode.NoError;
        }

        /// <summary>
        /// Replaces model's mesh by the STL in data; model.boundingBox is filled on the way. Data
        /// whose size is 84 + 50 * count is binary; otherwise it must be ASCII ("solid ...").
        /// </summary>
        public void importByteArray(ref byte[] data, TopoModel model, Action<int> progress)
        {
            Status = STATUS.Doing;
            model.Clear();
            if (data.Length >= 84 && 84 + 50L * BitConverter.ToUInt32(data, 80) == data.Length)
            {
                readBinary(data, model, progress);
            }
            else if (data.Length >= 5 && Encoding.ASCII.GetString(data, 0, 5) == "solid")
            {
                readAscii(Encoding.ASCII.GetString(data), model, progress);
            }
            else
            {
                throw new InvalidDataException("Not an STL mesh");
            }
            if (Status == STATUS.Doing)
            {
                Status = STATUS.Completed;
            }
        }

        public virtual void Save(string file, TopoModel model, IMeshOutSetting setting, Action<int> progress)
        {
            StlSetting stl = setting as StlSetting;
            exportSTL(file, model, progress, stl == null || stl.Binary, stl != null && stl.RepairModel);
        }

        /// <summary>
        /// Writes binary STL into the open stream s and leaves it open. It is always binary,
        /// because MeshIO3ws announces the binary size before calling this.
        /// </summary>
        public void Save(Stream s, TopoModel model, StlSetting setting, Action<int> progress)
        {
            Status = STATUS.Doing;
            writeBinary(s, model, progress);
            if (Status == STATUS.Doing)
            {
                Status = STATUS.Completed;
            }
        }

        /// <summary>
        /// Writes model to file as binary or ASCII STL. repair is the caller's RepairModel flag;
        /// no repair step exists, so the mesh is written as it is.
        /// </summary>
        public void exportSTL(string file, TopoModel model, Action<int> progress, bool binary, bool repair)
        {
            Status = STATUS.Doing;
            using (FileStream fs = File.Create(file))
            {
                if (binary)
                {
                    writeBinary(fs, model, progress);
                }
                else
                {
                    writeAscii(fs, model, progress);
                }
            }
            if (Status == STATUS.Doing)
            {
                Status = STATUS.Completed;
            }
        }

        private void readBinary(byte[] data, TopoModel model, Action<int> progress)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            r.BaseStream.Position = 80;
            int n = (int)r.ReadUInt32();
            for (int i = 0; i < n && !stopped(i, n, progress); i++)
            {
                RHVector3 normal = readVector(r);
                RHVector3 p1 = readVector(r);
                RHVector3 p2 = readVector(r);
                RHVector3 p3 = readVector(r);
                r.ReadUInt16();
                normal.NormalizeSafe();
                model.addTriangle(p1, p2, p3, normal);
            }
        }

        private static RHVector3 readVector(BinaryReader r)
        {
            return new RHVector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }

        private void readAscii(string text, TopoModel model, Action<int> progress)
        {
            string[] tok = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            RHVector3 normal = new RHVector3(0, 0, 0);
            List<RHVector3> points = new List<RHVector3>();
            int count = 0;
            for (int i = 0; i < tok.Length; i++)
            {
                switch (tok[i].ToLowerInvariant())
                {
                    case "normal":
                        normal = parseVector(tok, i + 1);
                        normal.NormalizeSafe();
                        i += 3;
                        break;
                    case "vertex":
                        points.Add(parseVector(tok, i + 1));
                        i += 3;
                        break;
                    case "endfacet":
                        if (points.Count != 3)
                        {
                            throw new InvalidDataException("A facet needs 3 vertices");
                        }
                        model.addTriangle(points[0], points[1], points[2], normal);
                        points.Clear();
                        // A facet takes 21 tokens, which gives the expected facet count.
                        if (stopped(++count, Math.Max(count, tok.Length / 21), progress))
                        {
                            return;
                        }
                        break;
                }
            }
        }

        private RHVector3 parseVector(string[] tok, int i)
        {
            return new RHVector3(double.Parse(tok[i], NumberStyles.Float, NumFormat),
                double.Parse(tok[i + 1], NumberStyles.Float, NumFormat), double.Parse(tok[i + 2], NumberStyles.Float, NumFormat));
        }

        private void writeBinary(Stream s, TopoModel model, Action<int> progress)
        {
            // The writer is not disposed, which would close s.
            BinaryWriter w = new BinaryWriter(s);
            byte[] comment = new byte[80];
            Encoding.ASCII.GetBytes("binary STL", 0, 10, comment, 0);
            w.Write(comment);
            int n = model.triangles.Count;
            w.Write((uint)n);
            for (int i = 0; i < n && !stopped(i, n, progress); i++)
            {
                TopoTriangle t = model.triangles.triangles[i];
                writeVector(w, t.normal);
                for (int j = 0; j < 3; j++)
                {
                    writeVector(w, t.vertices[j].pos);
                }
                w.Write((ushort)0);
            }
            w.Flush();
        }

        private static void writeVector(BinaryWriter w, RHVector3 v)
        {
            w.Write((float)v.x);
            w.Write((float)v.y);
            w.Write((float)v.z);
        }

        private void writeAscii(Stream s, TopoModel model, Action<int> progress)
        {
            StreamWriter w = new StreamWriter(s, Encoding.ASCII);
            w.WriteLine("solid mesh");
            int n = model.triangles.Count;
            for (int i = 0; i < n && !stopped(i, n, progress); i++)
            {
                TopoTriangle t = model.triangles.triangles[i];
                w.WriteLine(string.Format(NumFormat, "facet normal {0:R} {1:R} {2:R}", t.normal.x, t.normal.y, t.normal.z));
                w.WriteLine("  outer loop");
                foreach (TopoVertex v in t.vertices)
                {
                    w.WriteLine(string.Format(NumFormat, "    vertex {0:R} {1:R} {2:R}", v.pos.x, v.pos.y, v.pos.z));
                }
                w.WriteLine("  endloop");
                w.WriteLine("endfacet");
            }
            w.WriteLine("endsolid mesh");
            w.Flush();
        }

        /// <summary>
        /// Every ProgressStep triangles: reports i of n in percent and honours a Stop command
        /// (Status becomes Abort).
        /// </summary>
        private bool stopped(int i, int n, Action<int> progress)
        {
            if (i == 0 || i % ProgressStep != 0)
            {
                return false;
            }
            if (progress != null)
            {
                progress((int)(i * 100L / n));
            }
            if (Command == COMMAND.Stop)
            {
                Command = COMMAND.Nothing;
                Status = STATUS.Abort;
                return true;
            }
            return false;
        }
    }
}
