/*
 * Reads and writes the 3ws container. It starts with a 4-byte header carrying a version, followed
 * by sections that each have a 2-byte tag and a 4-byte length. Each saved model adds an
 * object-info section, a binary STL section and three support sections, and a bare End tag closes
 * the file. Save walks the models in that order, using the STL writer of MeshIOStl for each mesh
 * and each support's own Write for its data. Load first runs Check3WSFileType over the sections,
 * then reads from the start again, skips the header sections and loads only the first STL mesh.
 * LoadSupport skips to the same point and reads the support sections that follow. Progress, stop
 * requests and the final outcome are shared with the base class through Status, Command and the
 * rate callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using PELVILIA.model.geom;
using PELVILIA.model;

using PELVILIA.MeshInOut.Format3ws;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.NobelLib.Enumeration;

using PELVILIA.Utils;

namespace PELVILIA.MeshInOut
{
    /// <summary>
    /// Setting for the 3ws writer. The constructor fixes Format to 3ws, and Save copies Binary into
    /// the StlSetting it builds for each model's STL section.
    /// </summary>
    public class _3wsSetting : Setting
    {
        public Boolean Binary { get; set; }
        public _3wsSetting()
        {
            base.Format = FormatCode.Format3ws;
        }
    }

    public class MeshIO3ws : MeshIOStl
    {
        /// <summary>
        /// Highest version this class writes and accepts, 0.3. Readers compare versions as major *
        /// 16 + minor, so the limit is 3: a file at 0.2 (2) passes, and one at 0.4 (4) or 1.0 (16)
        /// is refused.
        /// </summary>
        private static int   VersionMajor = 0;
        private static int   VersionMinor = 3;

        /// <summary>
        /// Version pair of the file last read. load3WSWOCatch and LoadSupport set it from the
        /// header after the version check passes.
        /// </summary>
        private int  VersionMajorCurr;
        private int  VersionMinorCurr = 3;
        /// <summary>
        /// Support format of the section last parsed; every parseFormatVersion call overwrites it
        /// through its out parameter.
        /// </summary>
        private PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion supVerCurr = PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion.V2;

        /// <summary>
        /// Reads only the 4-byte header and returns true when its low byte is the file tag and its
        /// version is no newer than 0.3. The file is opened directly, so a missing file, or one
        /// shorter than 4 bytes, raises an exception rather than returning false.
        /// </summary>
        public static Boolean IsFormatVersionSupport( string file )
        {
            ErrorCode err;
            Int32 major, minor;
            using (System.IO.FileStream fs = System.IO.File.OpenRead(file))
            {
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                MeshIO3ws meshIO = new MeshIO3ws();
                err = meshIO.parseFileHeader(br, out major, out minor);
                fs.Close();
            }
            if (err != ErrorCode.NoError || major * 16 + minor > MeshIO3ws.VersionMajor * 16 + MeshIO3ws.VersionMinor)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Progress sink for Save. The caller's updateRate is attached only while a save runs, and
        /// OnUpdateRateSaveStl turns each model's STL percentage into an overall one.
        /// </summary>
        public System.Action<int> UpdateProcessRate;
        /// <summary>
        /// Number of models being saved and the current model's 1-based number; together they scale
        /// per-model progress.
        /// </summary>
        private int modelCountTotal = 0;
        private int mergedCount = 0;

        /* Load
        ** 3ws Load function
        ** the next session, just Stl Section
        */
        private ErrorCode errorCode;
        /// <summary>
        /// Both load entry points do the same thing and always return 0. Whether the file was read
        /// shows only in Status, which ends as Completed or Abort.
        /// </summary>
        public override int Load(string filename, TopoModel model, System.Action<int> updateRate)
        {
            load3WSWOCatch(filename, model, updateRate);
            return 0;
        }
        public override int LoadWOCatch(string filename, TopoModel model, System.Action<int> updateRate)
        {
            load3WSWOCatch(filename, model, updateRate);
            return 0;
        }

        /// <summary>
        /// Writes a plain STL file from the one TopoModel, not a 3ws container. outSetting is read
        /// as a StlSetting for its Binary and RepairModel flags.
        /// </summary>
        public override void Save(string filename, TopoModel model, IMeshOutSetting outSetting, Action<int> updateRate)
        {
            this.exportSTL(filename, model, updateRate, (outSetting as PELVILIA.MeshInOut.StlSetting).Binary, (outSetting as PELVILIA.MeshInOut.StlSetting).RepairModel);
        }

        // File: header - version
        //    Section: model info
        //    Section: model STL
        private void writeFileHeader(System.IO.BinaryWriter wr, Int32 majorVersion, Int32 minorVersion)
        {
            // Packs minor into bits 12-15, major into bits 8-11 and the file tag into the low
            // byte. For 0.3 this gives 0x3000 | 0x0000 | 0x3D = 0x303D. The zero word written
            // after it makes a 4-byte header, which parseFileHeader reads back as one UInt32.
            wr.Write((UInt16)((minorVersion << 12 & 0xf000) | (majorVersion << 8 & 0xf00) | Tag.File));
            wr.Write((UInt16)0);
        }
        /// <summary>
        /// Every section begins with a 2-byte tag and a 4-byte little-endian length. The length
        /// counts only the payload that follows, not these 6 bytes.
        /// </summary>
        private void writeTagAndLength(System.IO.BinaryWriter wr, UInt16 tag, UInt32 length)
        {
            wr.Write(tag);
            wr.Write(length);
        }
        private void writeTag(System.IO.BinaryWriter wr, UInt16 tag)
        {
            wr.Write(tag);
        }

        /// <summary>
        /// Writes the file-info section: the saved file's name, without its directory, as a
        /// zero-padded UTF-16 little-endian buffer, followed by the local time of saving.
        /// </summary>
        private void writeFileInfo(System.IO.BinaryWriter wr, string filename)
        {
            // The payload is the 256-byte name buffer plus six 4-byte time fields: 256 + 24 = 280
            // bytes.
            writeTagAndLength(wr, Tag.FileInfo, 280);
            string name = System.IO.Path.GetFileName(filename);
            int  actualBytes = System.Text.Encoding.Unicode.GetByteCount(name);
            byte[] buf = System.Text.Encoding.Unicode.GetBytes(name);
            int copiedBytes = 0;
            byte[] bufWithNull = new byte[256];
            Int32[] time = new Int32[6];
            Array.Clear(bufWithNull, 0, 256);
            // A name of up to 127 characters (254 bytes) is copied whole and followed by zeros.
            // From 128 characters (256 bytes) on, only the first 254 bytes are kept; a
            // 200-character name, for example, keeps its first 127 characters.
            if (actualBytes < 256)
            {
                copiedBytes = actualBytes;
            }
            else
            {
                // Whole UTF-16 characters only, leaving the last two bytes as the terminator.
                copiedBytes = 254;
                bufWithNull[255] = 0;
            }
            // Only copiedBytes are taken from buf, and UTF-16 byte counts are even, so the buffer
            // always ends with at least two zero bytes.
            Array.Copy( buf, bufWithNull, copiedBytes );
            wr.Write(bufWithNull);
            // Each field is written as its own Int32, in the order year, month, day, hour, minute,
            // second.
            DateTime now = DateTime.Now;
            time[0] = now.Year;   time[1] = now.Month; time[2] = now.Day;
            time[3] = now.Hour;   time[4] = now.Minute; time[5] = now.Second;
            for (int i = 0; i < 6; ++i)
            {
                wr.Write(time[i]);
            }
        }

        /// <summary>
        /// Platform section: a 4-byte payload holding the printer type as a UInt32.
        /// </summary>
        private void writePlatformInfo(System.IO.BinaryWriter wr, PlatformInfo platformInfo)
        {
            writeTagAndLength(wr, Tag.Platform, 4);
            wr.Write((UInt32)platformInfo.Platform);
        }

        /// <summary>
        /// Material section: an 8-byte payload, the resin material and then its version, each as a
        /// UInt32.
        /// </summary>
        private void writeMaterialInfo(System.IO.BinaryWriter wr, MaterialInfo materialInfo)
        {
            writeTagAndLength(wr, Tag.Material, 8);
            wr.Write((UInt32)materialInfo.Material);
            wr.Write((UInt32)materialInfo.Version);
        }

        /// <summary>
        /// Writes the 3ws file in this order: header, file-info, platform and material sections;
        /// then, for each model, an object-info, an STL and three support sections; and finally the
        /// End tag. Readers depend on this order: Check3WSFileType expects support sections right
        /// after an STL section, and End or another object-info after them. A stop request or an
        /// aborted STL write ends the model loop early, but the End tag is still written.
        /// </summary>
        public void Save(string filename, PlatformInfo platformInfo, MaterialInfo materialInfo, LinkedList<PrintModel> models, IMeshOutSetting outSetting, Action<int> updateRate)
        {
            TopoModel combineModel;

            List<PrintModel> items = new List<PrintModel>();

            Boolean binary = (outSetting as MeshInOut._3wsSetting).Binary;
            foreach (PrintModel model in models)
            {
                // Only objects whose runtime type is exactly PrintModel are saved; instances of
                // derived types are skipped.
                if( model.GetType() == typeof(PELVILIA.model.PrintModel))
                    items.Add(model);

            }

            // The number of saved models becomes the divisor for overall progress, so it is set
            // before any model is written.
            modelCountTotal = items.Count;

            // FileMode.Create truncates an existing file. Every section writer below shares this
            // stream and writes in order.
            using (System.IO.FileStream fs = System.IO.File.Open(filename, System.IO.FileMode.Create))
            {
                System.IO.BinaryWriter wr = new System.IO.BinaryWriter(fs);
                UInt16 tag = Tag.File;
                UInt32 len = 0;
                UInt32 id = 0;
                StlSetting setting;

                // File
                writeFileHeader(wr, VersionMajor, VersionMinor);
                writeFileInfo(wr, filename);
                writePlatformInfo(wr, platformInfo);
                writeMaterialInfo(wr, materialInfo);

                UInt32 hasSupport;
                // The callback is attached here and removed after the loop, so OnUpdateRateSaveStl
                // forwards progress to it only during the save.
                this.UpdateProcessRate += updateRate;
                mergedCount = 0;

                // Models
                foreach (PrintModel model in items)
                {
                    // Each model's mesh goes into a fresh TopoModel, so its STL section holds that
                    // model alone.
                    combineModel = new TopoModel();
                    model.UpdateMatrix();
                    combineModel.Merge(model.ActiveModel, model.trans, null );
                    // Counted before the STL is written, because OnUpdateRateSaveStl takes
                    // mergedCount - 1 as the number of finished models.
                    mergedCount++;

                    // Session: model id, support flag, 4 byte + 4 byte
                    len = SupportSection.Header.SizeV1 + SupportSection.Header.SizeV1; // 8 bytes
                    // The object-info section leads each model. Check3WSFileType also accepts it
                    // after a run of support sections, as the start of the next model.
                    writeTagAndLength(wr, Tag.ObjInfo, len);
                    // Ids run 0, 1, 2 … in save order over the models that passed the type filter.
                    wr.Write(id++);
                    // The flag is 1 when any of the cylinder, cone or tree supports holds a
                    // symbol, and 0 otherwise.
                    hasSupport = (model.SupportCylinder.Symbols.Count + model.SupportCone.Symbols.Count + model.SupportTree.Symbols.Count) == 0 ? 0u : 1u;
                    wr.Write(hasSupport);

                    // Model
                    len = (UInt32)(StlSection.CommentSize + 4 + combineModel.triangles.Count * StlSection.TriangleSize);
                    // The length assumes the binary STL layout: an 80-byte comment, a 4-byte
                    // triangle count and 50 bytes per triangle. For example, 1,000 triangles give
                    // 80 + 4 + 50,000 = 50,084. Readers reject the section unless its length
                    // matches this.
                    writeTagAndLength(wr, Tag.Stl, len);
                    setting = new StlSetting();
                    setting.Binary = (outSetting as _3wsSetting).Binary;
                    setting.Format = FormatCode.FormatStl;
                    // The MeshIOStl writer writes straight into fs after the tag and length, and
                    // reports its progress through OnUpdateRateSaveStl.
                    base.Save(fs, combineModel, setting, OnUpdateRateSaveStl );
                    // An abort during the STL write leaves this model without support sections and
                    // ends the loop.
                    if (Status == MeshIOBase.STATUS.Abort) break;

                    // Support
                    this.saveSupportSection( fs, model );

                    // A stop request is checked only after a model is fully written. It is cleared
                    // and turned into Abort, so the file ends after the last whole model.
                    if (Command == MeshIOBase.COMMAND.Stop)
                    {
                        Command = MeshIOBase.COMMAND.Nothing;
                        Status = MeshIOBase.STATUS.Abort;
                        break;
                    }

                }

                this.UpdateProcessRate -= updateRate;
                // A new writer over the same stream writes the 2-byte End tag, which has no length
                // field.
                wr = new System.IO.BinaryWriter(fs);
                tag = Tag.End;
                wr.Write(tag);
                fs.Close();
            }
        }

        /// <summary>
        /// Loads the first model's mesh of a 3ws file into model, which is cleared first. The file
        /// is validated by Check3WSFileType and then read again from the start: header, header
        /// sections skipped by their lengths, and the first STL section parsed. Supports and later
        /// models are not read here. Exceptions are swallowed, and any run that has not finished
        /// ends as Abort.
        /// </summary>
        private void load3WSWOCatch(string filename, TopoModel model, Action<int> updateRate)
        {
            Status = MeshIOBase.STATUS.Doing;
            model.Clear();
            System.IO.FileStream fs = null;
            System.IO.BinaryReader r = null;
            // A new StlChecker is attached only when the model asks for STL error checking.
            if (model.STLErrorCheck)
                model.stlChker = new StlChecker();
            try
            {
                ErrorCode err = ErrorCode.NoError;
                fs = System.IO.File.OpenRead(filename);
                // On success, Check3WSFileType has already sought back to the position it started
                // from, so reading resumes at the header.
                err = Check3WSFileType(fs); if (err != ErrorCode.NoError) return;
                r = new System.IO.BinaryReader(fs);
                UInt32 length;
                SessionType type;
                Int32 major;
                Int32 minor;

                // 1. file header
                err = parseFileHeader(r, out major, out minor);
                if (err != ErrorCode.NoError)
                {
                    return;
                }
                // Same version limit as IsFormatVersionSupport. A newer file returns with Status
                // still Doing, which the finally block turns into Abort.
                if (major*16 + minor > MeshIO3ws.VersionMajor * 16 + MeshIO3ws.VersionMinor )
                {
                    return;
                }
                VersionMajorCurr = major;
                VersionMinorCurr = minor;

                // 2. session header
                err = parseSessionHeader(r, out type, out length);
                // Sections before the first STL are skipped by their lengths; a support section at
                // this point ends the load.
                while (err == ErrorCode.NoError && type != SessionType.Stl)
                {
                    if (type != SessionType.FileInfo && type != SessionType.Platform && type != SessionType.Material && type != SessionType.ObjInfo)
                    {
                        return;
                    }
                    // A length that runs past the end of the file ends the load instead of seeking
                    // beyond it.
                    if (r.BaseStream.Length < r.BaseStream.Position + length)
                    {
                        return;
                    }

                    r.BaseStream.Position += length;
                    err = parseSessionHeader(r, out type, out length);
                }

                // 3. Data section
                if ( r.BaseStream.Length > r.BaseStream.Position + length )
                {
                    // Parsed only when bytes remain after the whole STL section, since the support
                    // sections and the End tag follow it in a valid file.
                    err = parseStlSection( r, length, model, updateRate );
                }
                r.Close();
                fs.Close();
                // Completed is set only if nothing, such as a stop request in parseStlSection, has
                // already moved Status off Doing.
                if (Status == MeshIOBase.STATUS.Doing)
                {
                    Status = MeshIOBase.STATUS.Completed;
                }
            }
            catch
            {
            }
            finally
            {
                if (fs != null) fs.Close();
                // A refused or unreadable file, whether returned early or thrown, ends in Abort.
                if (Status == MeshIOBase.STATUS.Doing) Status = MeshIOBase.STATUS.Abort;
            }
        }

        /// <summary>
        /// Reads into model the support sections that follow the first STL section of a .3ws file.
        /// It returns -1 for a missing file, or for a header or section chain that is malformed or
        /// too new, and 0 otherwise. That includes an existing file without the .3ws extension,
        /// which is opened but not read. Exceptions are not caught; the finally block only closes
        /// the file.
        /// </summary>
        public Int32 LoadSupport(string filename, PrintModel model, Boolean binary)
        {
            System.IO.FileStream fs = null;
            System.IO.BinaryReader r = null;
            Int32 ret = 0;
            try
            {
                if (System.IO.File.Exists(filename))
                {
                    fs = System.IO.File.OpenRead(filename);
                    // The extension test ignores case because the name is lowered first.
                    string name = filename.ToLower();
                    UInt32 length = 0;
                    r = new System.IO.BinaryReader(fs);
                    if (name.EndsWith(".3ws"))
                    {
                        ErrorCode err;
                        Int32 major;
                        Int32 minor;

                        // 1. File header
                        err = parseFileHeader(r, out major, out minor);
                        if (err != ErrorCode.NoError)
                        {
                            return -1;
                        }
                        if (major * 16 + minor > MeshIO3ws.VersionMajor * 16 + MeshIO3ws.VersionMinor)
                        {
                            return -1;
                        }
                        VersionMajorCurr = major;
                        VersionMinorCurr = minor;

                        // 2. Object info
                        SessionType type;
                        err = parseSessionHeader(r, out type, out length);
                        // The first section is the file info, as Save writes it, or the object
                        // info of a file without header sections.
                        if (err != ErrorCode.NoError || (type != SessionType.ObjInfo && type != SessionType.FileInfo))
                        {
                            return -1;
                        }
                        if (r.BaseStream.Length < r.BaseStream.Position + length)
                        {
                            return -1;
                        }
                        r.BaseStream.Position += length;

                        // 3. Platform or Material
                        err = parseSessionHeader(r, out type, out length);
                        // The remaining header sections are skipped as in load3WSWOCatch, but a
                        // bad tag or length returns -1.
                        while (err == ErrorCode.NoError && type != SessionType.Stl)
                        {
                            if (type != SessionType.FileInfo && type != SessionType.Platform && type != SessionType.Material && type != SessionType.ObjInfo)
                            {
                                return -1;
                            }
                            if (r.BaseStream.Length < r.BaseStream.Position + length)
                            {
                                return -1;
                            }
                            r.BaseStream.Position += length;
                            err = parseSessionHeader(r, out type, out length);
                        }

                        // 4. Model data (the loop also ends on an unknown section)
                        if (err != ErrorCode.NoError || r.BaseStream.Length < r.BaseStream.Position + length)
                        {
                            return -1;
                        }
                        // The STL section is skipped whole by its length, leaving the reader at
                        // the first support tag.
                        r.BaseStream.Position += length;

                        // 5. Support data
                        loadSupportSection(fs, model);
                    }

                    fs.Close();
                }
                else
                {
                    ret = -1;
                }
                return ret;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        /// <summary>
        /// Always writes three support sections per model, in the order cylinder, cone, tree, even
        /// when some are empty.
        /// </summary>
        private void saveSupportSection(System.IO.FileStream fs, PrintModel model)
        {
            this.saveSupportPosition(fs, model.SupportCylinder);
            this.saveSupportPosition(fs, model.SupportCone);
            this.saveSupportPosition(fs, model.SupportTree);
        }
        /// <summary>
        /// Writes one support section: the Sup tag, its length, and the support's own data when it
        /// has symbols.
        /// </summary>
        private void saveSupportPosition( System.IO.FileStream fs, PELVILIA.model.SupportBase.Support sup )
        {

            System.IO.BinaryWriter wr = new System.IO.BinaryWriter(fs);
            Boolean hasSup = false;
            UInt32 sessLength;

            if (sup != null && sup.Symbols.Count > 0)
            {
                hasSup = true;
            }

            if (hasSup)
            {
                // The length is the 8-byte V2 header plus one entry per symbol, each sized by the
                // first symbol's SavedEntrySize. For example, 10 entries of 30 bytes each give 8 +
                // 300 = 308.
                sessLength = SupportSection.Header.SizeV2 + (UInt32)sup.Symbols.Count * sup.Symbols[0].SavedEntrySize;
            }
            else
            {
                // An empty or null support still gets a section, with length 0 and no payload,
                // which loadSupportSection skips.
                sessLength = 0;
            }

            writeTagAndLength(wr, Tag.Sup, sessLength);
            if (hasSup)
            {
                sup.Write(wr);
            }
            // Pushes this writer's output to fs before the next section's writer uses the same
            // stream.
            wr.Flush();
        }
        /// <summary>
        /// Sets all three supports' editor mode to Normal, then reads consecutive Sup sections from
        /// the current position until another tag appears.
        /// </summary>
        private void loadSupportSection(System.IO.FileStream fs, PrintModel model)
        {
            UInt16 tag;
            UInt32 length;

            if (fs == null)
            {
                return;
            }

            model.SupportCylinder.EditorType = PELVILIA.model.SupportBase.PointEditModeCode.Normal;
            model.SupportCone.EditorType = PELVILIA.model.SupportBase.PointEditModeCode.Normal;
            model.SupportTree.EditorType = PELVILIA.model.SupportBase.PointEditModeCode.Normal;

            System.IO.BinaryReader r = new System.IO.BinaryReader(fs);
            tag = r.ReadUInt16();
            while (tag == Tag.Sup)
            {
                length = r.ReadUInt32();
                // A length past the end of the file stops reading, leaving the position just after
                // the length field.
                if (r.BaseStream.Length < r.BaseStream.Position + length)
                {
                    return;
                }
                // Zero-length sections, as written for empty supports, carry no payload and are
                // passed over.
                if (length > 0)
                {
                    loadSupportPosition(r, model, length);
                }
                tag = r.ReadUInt16();
            }

            // Steps back over the 2-byte tag that ended the loop, so the next read sees End or the
            // next object-info tag.
            r.BaseStream.Position -= 2;
        }
        /// <summary>
        /// Reads one non-empty support section. parseFormatVersion decides its kind, and the
        /// matching support of model reads the data.
        /// </summary>
        private void loadSupportPosition(System.IO.BinaryReader r, PrintModel model, UInt32 dataLength)
        {
            PELVILIA.MeshInOut.Format3ws.SupportSection.Type type;
            UInt32 unitSize;
            Int32 supNum;
            PELVILIA.model.SupportBase.Support sup = null;

            PELVILIA.model.SupportBase.SupportSymbol.SymbolType symType = PELVILIA.model.SupportBase.SupportSymbol.SymbolType.UnKnown;
            // Reads the 4-byte kind-and-size word and, for V2, the 4-byte count, and sets
            // supVerCurr.
            parseFormatVersion(r, out type, out supVerCurr, out supNum, out unitSize);
            // Steps back 4 bytes, so for V2 Read starts at the count word and for V1 at the
            // section start.
            r.BaseStream.Position -= 4;
            // The section kind picks both the target support and the symbol type it is read as:
            // cylinder as NormalPoint, cone as ConePoint, tree as TreeTrunk.
            if (type == PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Cylinder)
            {
                sup = model.SupportCylinder;
                symType = PELVILIA.model.SupportBase.SupportSymbol.SymbolType.NormalPoint;
            }
            else if (type == PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Cone)
            {
                sup = model.SupportCone;
                symType = PELVILIA.model.SupportBase.SupportSymbol.SymbolType.ConePoint;
            }
            else if (type == PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Tree)
            {
                sup = model.SupportTree;
                symType = PELVILIA.model.SupportBase.SupportSymbol.SymbolType.TreeTrunk;
            }
            else
            {
                r.BaseStream.Position += supNum * unitSize;
            }
            if (sup != null)
            {
                sup.Read(r, symType, dataLength);
            }
        }

        private RHVector3 extractVector(string s)
        {
            RHVector3 v = new RHVector3(0, 0, 0);
            s = s.Trim().Replace("  ", " ");
            int p = s.IndexOf(' ');
            if (p < 0) throw new Exception("Format error");
            double.TryParse(s.Substring(0, p), NumberStyles.Float, this.NumFormat, out v.x);
            s = s.Substring(p).Trim();
            p = s.IndexOf(' ');
            if (p < 0) throw new Exception("Format error");
            double.TryParse(s.Substring(0, p), NumberStyles.Float, this.NumFormat, out v.y);
            s = s.Substring(p).Trim();
            double.TryParse(s, NumberStyles.Float, this.NumFormat, out v.z);
            return v;
        }
        private void ReadArray(System.IO.Stream stream, byte[] data)
        {
            int offset = 0;
            int bytesLeft = data.Length;
            try
            {
                while (bytesLeft > 0)
                {
                    int read = stream.Read(data, offset, bytesLeft);
                    if (read <= 0)
                        throw new System.IO.EndOfStreamException(string.Format("End of stream reached with {0} bytes left to read", bytesLeft));
                    bytesLeft -= read;
                    offset += read;
                }
            }
            catch
            {
            }
        }
        private float extractValue(string s)
        {
            s = s.Trim().Replace("  ", " ");
            float f;
            float.TryParse(s, NumberStyles.Float, this.NumFormat, out f);
            return f;
        }
        /// <summary>
        /// Validates the file from the current position without loading it. It checks the header
        /// and version, the header sections up to the first STL, and the STL triangle count against
        /// the section length. It then checks a run of at least one support section, each sized as
        /// its format demands, ending in End or an object-info tag. Only the first model is
        /// checked. On success it seeks back to where it started; a failure returns a format or
        /// version error and leaves the position where the check stopped.
        /// </summary>
        private ErrorCode Check3WSFileType(System.IO.FileStream fs)
        {
            ErrorCode err = ErrorCode.NoError;
            if (fs == null)
            {
                return (ErrorCode.InputFileErrorFormatError);
            }

            System.IO.BinaryReader r = null;
            Int64 fsPos = 0;
            try
            {
                fsPos = fs.Position;
                r = new System.IO.BinaryReader(fs);
                UInt32 length;
                SessionType type;
                UInt16 tag;

                Int32 major, minor, num;

                // 1. file header
                err = parseFileHeader(r, out major, out minor);
                if (err != ErrorCode.NoError)
                {
                    return err;
                }
                if (major * 16 + minor > MeshIO3ws.VersionMajor * 16 + MeshIO3ws.VersionMinor)
                {
                    return (ErrorCode.InputFileVersionFormatNotSupportError);
                }

                // 2. session header
                UInt32 unitSize;

                err = parseSessionHeader(r, out type, out length);
                while (err == ErrorCode.NoError && type != PELVILIA.MeshInOut.Format3ws.SessionType.Stl)
                {
                    if (type != SessionType.FileInfo && type != SessionType.Platform && type != SessionType.Material && type != SessionType.ObjInfo)
                    {
                        return (ErrorCode.InputFileErrorFormatError);
                    }
                    if (r.BaseStream.Length < r.BaseStream.Position + length)
                    {
                        return (ErrorCode.InputFileErrorFormatError);
                    }
                    r.BaseStream.Position += length;
                    err = parseSessionHeader(r, out type, out length);
                }
                // The STL section must fit within the file before its contents are inspected.
                if (r.BaseStream.Length < r.BaseStream.Position + length)
                {
                    return (ErrorCode.InputFileErrorFormatError);
                }

                r.BaseStream.Position += StlSection.CommentSize;  // skip comment
                // The triangle count follows the 80-byte comment. The section payload must be
                // exactly 84 + 50 * count bytes.
                num = r.ReadInt32();
                // count times 50 is computed as a 64-bit signed number; a negative count fails the
                // comparison.
                if (length != StlSection.CommentSize + 4 + num * StlSection.TriangleSize)
                {
                    return (ErrorCode.InputFileErrorFormatError);
                }
                // Skips the triangles, landing on the first tag after the STL section.
                r.BaseStream.Position += num * StlSection.TriangleSize;

                // 3. Session data section
                tag = r.ReadUInt16();
                // The do-while loop demands at least one Sup tag right after the STL section; Save
                // always writes three.
                do
                {
                    if (tag != Tag.Sup)
                    {
                        return (ErrorCode.InputFileErrorFormatError);
                    }
                    length = r.ReadUInt32();
                    if (r.BaseStream.Length < r.BaseStream.Position + length)
                    {
                        return (ErrorCode.InputFileErrorFormatError);
                    }

                    if (length > 0)
                    {
                        SupportSection.Type supType;

                        parseFormatVersion(r, out supType, out supVerCurr, out num, out unitSize);
                        // V2 sections must be 8 + count * unit size bytes, and V1 sections 4 +
                        // count * 30. For example, a V2 cone section of 4 entries must be 8 + 4 *
                        // 50 = 208 bytes long.
                        if (supVerCurr == SupportSection.FormatVersion.V2)
                        {
                            if (length != SupportSection.Header.SizeV2 + num * unitSize)
                            {
                                return (ErrorCode.InputFileErrorFormatError);
                            }
                        }
                        else
                        {
                            if (length != SupportSection.Header.SizeV1 + num * PELVILIA.MeshInOut.Format3ws.SupportSection.UnitSize.SupCyld)
                            {
                                return (ErrorCode.InputFileErrorFormatError);
                            }
                        }
                        // Skips the entries. For V1, parseFormatVersion has already set unitSize
                        // to 30.
                        r.BaseStream.Position += num * unitSize;
                    }
                    tag = r.ReadUInt16();
                }
                while (tag == Tag.Sup);
                // After the supports, either the End tag or the next model's object-info tag must
                // follow.
                if (tag != Tag.End && tag != Tag.ObjInfo)
                {
                    return (ErrorCode.InputFileErrorFormatError);
                }
                fs.Seek(fsPos, System.IO.SeekOrigin.Begin);
            }
            catch
            {
                // Any exception, such as reading past the end of the file, becomes a format error.
                return (ErrorCode.InputFileErrorFormatError);
            }
            return ErrorCode.NoError;
        }

        /*********************************************
            *  Sub Functions
            ********************************************/
        private ErrorCode parseFileHeader(System.IO.BinaryReader r, out Int32 verMajor, out Int32 verMinor )
        {
            verMajor = 0;
            verMinor = 0;

            // Reads the whole 4-byte header; only its low byte must equal the file tag. For
            // example, 0x303D gives major (bits 8-11) 0 and minor (bits 12-15) 3.
            UInt32 tag = r.ReadUInt32();
            if ((tag & 0xFF) != Tag.File)
            {
                return (ErrorCode.InputFileErrorFormatError);
            }
            verMajor = (Int32)(tag >> 8) & 0xf;
            verMinor = (Int32)(tag >> 12) & 0xf;

            return ErrorCode.NoError;
        }

        /// <summary>
        /// Maps a 2-byte tag to a section type and reads the 4-byte length after it even for an
        /// unknown tag. The reader therefore always ends after the length field, and an unknown tag
        /// returns a format error.
        /// </summary>
        private ErrorCode parseSessionHeader(System.IO.BinaryReader r, out SessionType session, out UInt32 length)
        {
            UInt16 tag = r.ReadUInt16();
            if (tag == Tag.ObjInfo)
            {
                session = SessionType.ObjInfo;
            }
            else if (tag == Tag.Stl)
            {
                session = SessionType.Stl;
            }
            else if (tag == Tag.Sup)
            {
                session = SessionType.Support;
            }
            else if (tag == Tag.FileInfo)
            {
                session = SessionType.FileInfo;
            }
            else if (tag == Tag.Platform)
            {
                session = SessionType.Platform;
            }
            else if (tag == Tag.Material)
            {
                session = SessionType.Material;
            }
            else
            {
                session = SessionType.UnKnown;
            }
            length = r.ReadUInt32();

            if (session == SessionType.UnKnown)
            {
                return (ErrorCode.InputFileErrorFormatError);
            }
            return ErrorCode.NoError;
        }

        /// <summary>
        /// Decides a support section's format from its first Int32: the low 16 bits are a kind code
        /// and the high 16 bits an entry size. V2 needs a known kind paired with its own size, then
        /// a second Int32 holds the count. For cylinders that first word is 245 + 30 * 65536 =
        /// 1,966,325. Anything else is read as V1 cylinders, where the first Int32 itself is the
        /// count and entries are 30 bytes. It never reports an error.
        /// </summary>
        private ErrorCode parseFormatVersion(System.IO.BinaryReader r, out PELVILIA.MeshInOut.Format3ws.SupportSection.Type type,
               out PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion ver, out Int32 numSup, out UInt32 unitSize)
        {
            Int32 tag = r.ReadInt32();

            UInt16 supType           = (UInt16)(tag & 0xffff);
            unitSize                 = (UInt32)((tag>>16) &0xffff);

            if (supType == Tag.SupCyld && unitSize == SupportSection.UnitSize.SupCyld)
            {
                ver = PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion.V2;
                type = PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Cylinder;
            }
            else if (supType == Tag.SupCone && unitSize == SupportSection.UnitSize.SupCone)
            {
                ver = PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion.V2;
                type = PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Cone;
            }
            else if (supType == Tag.SupTree && unitSize == SupportSection.UnitSize.SupTree)
            {
                ver = PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion.V2;
                type = PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Tree;
            }
            else
            {
                ver = PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion.V1;
                type = PELVILIA.MeshInOut.Format3ws.SupportSection.Type.Cylinder;
                unitSize = SupportSection.UnitSize.SupCyld;      // fixed size for v1
            }
            if (ver == PELVILIA.MeshInOut.Format3ws.SupportSection.FormatVersion.V2)
            {
                numSup = r.ReadInt32();
            }
            else
            {
                numSup = tag;
            }

            return ErrorCode.NoError;
        }

        /// <summary>
        /// Reads the binary STL payload of one section into model. The count after the 80-byte
        /// comment must agree with the section length, 84 + 50 * count, or nothing is read. Every
        /// 4000 triangles it reports a percentage and honours a stop request by setting Abort. It
        /// also throws OutOfMemoryException when RamTools reports too little memory; load3WSWOCatch
        /// catches that and ends as Abort.
        /// </summary>
        private ErrorCode parseStlSection(System.IO.BinaryReader r, UInt32 sectionLength, TopoModel model, System.Action<int> updateRate )
        {
            r.BaseStream.Seek(StlSection.CommentSize, System.IO.SeekOrigin.Current);        // skip comment
            Int32 num = r.ReadInt32();
            if( sectionLength != StlSection.CommentSize + 4 + num * 50 )
            {
                return (ErrorCode.InputFileErrorFormatError);
            }
            // data
            for (Int32 i = 0; i < num; i++)
            {
                ReadTriangleBinary(model, r);
                // For example, 10,000 triangles report 40 at i = 4000 and 80 at i = 8000; a file
                // of 4000 triangles or fewer reports nothing.
                if (i > 0 && (i % 4000) == 0)
                {
                    if (updateRate != null)
                    {
                        updateRate((Int32)(((double)i / (double)num) * 100.0));
                    }

                    if (Command == MeshIOBase.COMMAND.Stop)
                    {
                        Command = MeshIOBase.COMMAND.Nothing;
                        Status = MeshIOBase.STATUS.Abort;
                        break;
                    }

                    if( !RamTools.IsRamSizeValid() )
                    {
                        throw new System.OutOfMemoryException();
                    }
                }
            }
            return (ErrorCode.NoError);
        }
        /// <summary>
        /// Reads one 50-byte record: the normal and three vertices as 12 floats (48 bytes), then a
        /// 2-byte attribute that is discarded. The stored normal is normalized before the triangle
        /// is added.
        /// </summary>
        private static void ReadTriangleBinary(PELVILIA.model.geom.TopoModel model, System.IO.BinaryReader r)
        {
            RHVector3 normal = new RHVector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
            RHVector3 p1     = new RHVector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
            RHVector3 p2     = new RHVector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
            RHVector3 p3     = new RHVector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());

            normal.NormalizeSafe();
            model.addTriangle(p1, p2, p3, normal);
            r.ReadUInt16();
        }

        /// <summary>
        /// Passed to base.Save as the progress callback for each model's STL section.
        /// </summary>
        public void OnUpdateRateSaveStl(int value)
        {
            if (this.UpdateProcessRate != null)
            {
                // Overall percent: (stl percent + models done * 100) / total. For 3 models, 50% of
                // the second gives (50 + 100) / 3 = 50. mergedCount is already raised for the
                // current model.
                this.UpdateProcessRate((value + (mergedCount - 1) * 100) / modelCountTotal);
            }
        }
    }
}
