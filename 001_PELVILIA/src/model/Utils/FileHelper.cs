using System;
using System.IO;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;
using PELVILIA.MeshInOut.Format3ws;

namespace PELVILIA.model.Utils
{
    /// <summary>
    /// 支撑文件I/O辅助类
    /// </summary>
    class FileHelper
    {
        /// <summary>
        /// 写文件头
        /// </summary>
        /// <param name="wr">写入流</param>
        /// <param name="majorVersion">文件主版本号</param>
        /// <param name="minorVersion">文件次版本</param>
        public static void WriteFileHeader(BinaryWriter wr, int majorVersion, int minorVersion)
        {
            // The first 16-bit word packs the major version into the high byte and the fixed
            // marker 0x3D into the low byte; a major version above 255 loses its upper bits. For
            // example, major version 2 gives 0x023D.
            wr.Write((UInt16)(((majorVersion<<8) & 0xFF00)|Tag.File));//3ws文件头标识符占8个，版本号占8个
            // Only the low byte of the minor version is kept, written as a full 16-bit word.
            wr.Write((UInt16)(minorVersion & 0xFF));
        }

        /// <summary>
        /// 写Tag和数据长度
        /// </summary>
        /// <param name="wr">写入流</param>
        /// <param name="tag">Tag值</param>
        /// <param name="length">数据长度</param>
        public static void WriteTagAndLength(BinaryWriter wr, ushort tag, uint length)
        {
            //要写入的文件需要Tag字段和长度字段图示如 Session说明
            wr.Write(tag);
            // The tag is written as 2 bytes and the length as 4 bytes, so each tagged block starts
            // with a 6-byte prefix before its data.
            wr.Write(length);
        }

        /// <summary>
        /// 仅仅写Tag
        /// </summary>
        public static void WriteTag(BinaryWriter wr, ushort tag)
        {
            // Writes only the 2-byte tag with no length field, so the reader must know the block
            // size some other way.
            wr.Write(tag);
        }
    }
}
