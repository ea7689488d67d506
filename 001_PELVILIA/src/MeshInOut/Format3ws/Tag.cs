/*
 * Holds the numeric codes and fixed sizes of the 3ws file layout that MeshIO3ws reads and writes.
 * Tag gives three kinds of code: the 2-byte section tags, the file tag that fills the low byte of
 * the header word, and the kind codes that open a support section. SupportSection gives the header
 * sizes, the bytes per entry for each support kind, and the format and kind enums. StlSection
 * gives the 80-byte comment and the 50-byte triangle record of a binary STL section.
 */
using System;

namespace PELVILIA.MeshInOut.Format3ws
{
    class Tag
    {
        // File
        public const UInt16 File =       0x3D;
        public const UInt16 FileInfo =   0xBAFF;
        public const UInt16 Platform =   0xBBFF;
        public const UInt16 Material =   0xBDFF;
        public const UInt16 End =        0xEDFF;
        // Model Id, Support Info
        public const UInt16 ObjInfo =    0xDAFF;
        // STL Data
        public const UInt16 Stl =        0xCAFF;
        // Support Data
        public const UInt16 Sup =        0xCBFF;
        public const UInt16 SupExt =     0xEAFF;
        // Support Format Version Info
        public const UInt16 SupCyld =    245;    // 0x00F5, cylindrical supports
        public const UInt16 SupCone =    501;    // 0x01F5, conical supports
        public const UInt16 SupTree =    757;    // 0x02F5, tree supports
        public const UInt16 SupNone =    0xEEF5;
        // Mesh in support
        public const UInt16 SupMeshStr = 0x10F5;
        public const UInt16 SupMeshEnd = 0x50F5;
        public const UInt16 SupMeshType = 0xA0F6;
        public const UInt16 SupMeshData = 0xA1F6;
        public const UInt16 SupMeshMat = 0xA2F6;
    }

    class SupportSection
    {
        public class Header
        {
            /// <summary>
            /// A V1 header is only the 4-byte entry count. A V2 header puts a 4-byte kind-and-size
            /// word before that count.
            /// </summary>
            public const uint SizeV1 = 4;
            public const uint SizeV2 = 8;
        }

        public class UnitSize
        {
            /// <summary>
            /// parseFormatVersion treats a section as V2 only when its stored entry size equals the
            /// value listed here for its kind code.
            /// </summary>
            public const uint SupCyld = 30;
            public const uint SupCone = 50;
            public const uint SupTree = 98;
            public const uint SupNone = 0;
        }

        public enum FormatVersion
        {
            V1 = 0,
            V2 = 1,
        };
        public enum Type
        {
            UnKnown = 0,
            Cylinder = 1,
            Cone = 2,
            Tree = 3,
        };
    }

    class StlSection
    {
        public const uint CommentSize = 80;
        public const uint TriangleSize = 50;
    }

}
