using System.IO;
using PELVILIA.model.geom;
using PELVILIA.model.Utils;
using PELVILIA.model.SupportBase;

namespace PELVILIA.MeshInOut.Format3ws
{
    /// <summary>
    /// 3ws文件各数据块类型
    /// </summary>
    public enum SessionType
    {
        /// <summary>
        /// UnKnown is value 0, so a default or uninitialised SessionType reads as unknown rather
        /// than as a real block.
        /// </summary>
        UnKnown,
        /// <summary> 文件创建信息 </summary>
        FileInfo,
        /// <summary> 3D打印机器设置 </summary>
        Platform,
        /// <summary> 材料设置 </summary>
        Material,
        /// <summary> 3D模型对象相关设置 </summary>
        ObjInfo,
        /// <summary> STL三角面片数据 </summary>
        Stl,
        /// <summary> 支撑数据 </summary>
        Support
    }
}
