/*
 * Defines the contracts for a model's support data and the option enums used when generating it.
 * ISupportMeshsCommon holds the SupportModel meshes of one PrintModel. Its Symbols property links
 * it to an ISupportSymbols collection of SupportSymbol points, which can generate itself
 * automatically and be written to or read from a binary stream. ISupportSymbolMeshs turns those
 * symbols into meshes, and ISupportMeshs builds meshes across several models at once. Both
 * collections expose a settable Command, a read-only STATUS, a done event and a progress event, so
 * a caller starts work, can request Abort and follows it through the events.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using PELVILIA.model.geom;

namespace PELVILIA.model.SupportBase
{
    /// <summary>
    /// Handler type shared by the GenerateMeshsDone and GenerateAutoDone events.
    /// </summary>
    public delegate void GenerateDoneEventHandler(object sender, GenerateDoneEventArgs e);

    /// <summary>
    /// Generator that works across models: it takes every PrintModel to consider and returns the
    /// SupportModel list it built.
    /// </summary>
    public interface ISupportMeshs
    {
        List<SupportModel> Generate(List<PrintModel> allModelsList);

    }

    /// <summary>
    /// 支撑数据针对一个模型下的数据集合接口
    /// </summary>
    public interface ISupportMeshsCommon : ICollection<SupportModel>
    {
        /// <summary>
        /// 索引器，通过Index可以获取相应索引集合中编号的支撑网格模型
        /// </summary>
        /// <param name="index">索引号</param>
        /// <returns>指定views编号支撑网格数据</returns>
        new SupportModel this[int index] { set; get; }

        /// <summary>
        /// Owning PrintModel; unlike Count and Status, it has a setter.
        /// </summary>
        PrintModel BelongModel { get; set; }

        /// <summary>
        /// 支撑用户设置操作命令状态属性
        /// 比如用户点击生成支撑的按钮，设置当前支撑用户设置操作命令状态为busy
        /// 用户点击停止生成支撑的按钮，设置当前支撑用户设置操作命令状态为abort，此命令可终止生成支撑网格数据的循环过程，从而造成用户设置操作命令状态又立即回复为idle
        /// </summary>
        COMMAND Command { get; set; }

        /// <summary>
        /// 支撑生成时候的状态属性
        /// </summary>
        STATUS Status { get; }

        /// <summary>
        /// 支撑数据集合中支撑的数量
        /// </summary>
        new int Count { get; }

        /// <summary>
        /// 支撑模型是否已经发送改变的标志
        /// </summary>
        bool Dirty { get; set; }

        /// <summary>
        /// 指示支撑数据是否只读的标志
        /// </summary>
        new bool IsReadOnly { get; }

        /// <summary>
        /// 支撑网格类型
        /// </summary>
        MeshTypeCode MeshType { get; set; }

        /// <summary>
        /// Symbol collection paired with these meshes; ISupportSymbolMeshs.GenerateSymbolMesh maps
        /// one SupportSymbol to one SupportModel.
        /// </summary>
        ISupportSymbols Symbols { get; set; }

        /// <summary>
        /// 集合类型转化为列表类型
        /// </summary>
        List<SupportModel> ToList { get; }

        /// <summary>
        /// 支撑网格建立的事件
        /// </summary>
        event GenerateDoneEventHandler GenerateMeshsDone;

        /// <summary>
        /// 支撑网格进度表述发生改变时触发的事件
        /// </summary>
        event ProcessRateEventHandler GenerateMeshsProcessRateUpdate;

        /// <summary>
        /// 在集合中添加一个支撑网格
        /// </summary>
        /// <param name="item">支撑网格数据</param>
        new void Add(SupportModel item);

        /// <summary>
        /// Adds a whole list in one call, next to the single-item Add.
        /// </summary>
        void Add(List<SupportModel> items);

        /// <summary>
        /// 从集合中移除所有支撑网格
        /// </summary>
        new void Clear();

        /// <summary>
        /// 判断集合中是否包含指定的支撑网格
        /// </summary>
        /// <param name="item">支撑网格数据</param>
        /// <returns>true/false</returns>
        new bool Contains(SupportModel item);

        /// <summary>
        /// 从整个集合中复制一个支撑网格数据到兼容的一维数组中，从目标数组的指定索引处开始
        /// </summary>
        /// <param name="array">从集合中复制的支撑网格数组</param>
        /// <param name="arrayIndex">目标数组中从零开始的索引，在此位置开始支持网格的相应复制</param>
        new void CopyTo(SupportModel[] array, int arrayIndex);

        /// <summary>
        /// 返回一个逐一访问集合的枚举数
        /// </summary>
        new IEnumerator<SupportModel> GetEnumerator();

        /// <summary>
        /// 从集合中移除特定对象的第一个匹配记录
        /// </summary>
        /// <param name="item">支撑网格</param>
        /// <returns>true/false</returns>
        new bool Remove(SupportModel item);

        /// <summary>
        /// 从集合中移除指定索引处的支撑网格
        /// </summary>
        /// <param name="index">支撑网格编号</param>
        new void RemoveAt(int index);

        /// <summary>
        /// 根据指定的角度将模型数据绕z轴旋转一定的角度
        /// </summary>
        /// <param name="zRot">z方向旋转角度量</param>
        void RotateZ(double zRot);

        /// <summary>
        /// 将模型数据中所有支撑网格数据按照指定的x,y,z方向位移量进行移动
        /// </summary>
        /// <param name="moveX">x方向位移量</param>
        /// <param name="moveY">y方向位移量</param>
        /// <param name="moveZ">z方向位移量</param>
        void Translate(double moveX, double moveY, double moveZ);

    }

    /// <summary>
    /// Collection of SupportSymbol entries for one PrintModel, shaped like ISupportMeshsCommon but
    /// adding automatic placement, an add that can refuse, and binary persistence through Tag,
    /// Write and Read.
    /// </summary>
    public interface ISupportSymbols : ICollection<SupportSymbol>
    {
        new SupportSymbol this[int index] { get; set; }

        PrintModel BelongModel { get; set; }

        /// <summary>
        /// Redeclared with new like the other ICollection members; in an implementing class one
        /// public member of matching signature satisfies both declarations.
        /// </summary>
        new int Count { get; }

        new bool IsReadOnly { get; }

        List<SupportSymbol> ToList { get; }

        COMMAND Command { get; set; }

        STATUS Status { get; }

        event GenerateDoneEventHandler GenerateAutoDone;

        event ProcessRateEventHandler GenerateAutoProcessRateUpdate;

        new void Add(SupportSymbol item);

        void Add(List<SupportSymbol> symbols);

        /// <summary>
        /// Add that can turn a symbol down, reporting with true or false whether it was stored.
        /// </summary>
        bool AddWithCheckDistance(SupportSymbol symbol);

        new void Clear();

        new bool Contains(SupportSymbol item);

        new void CopyTo(SupportSymbol[] array, int arrayIndex);

        /// <summary>
        /// Starts automatic generation; completion and progress arrive through GenerateAutoDone and
        /// GenerateAutoProcessRateUpdate.
        /// </summary>
        void GenerateAuto();

        new IEnumerator<SupportSymbol> GetEnumerator();

        new bool Remove(SupportSymbol item);

        new void RemoveAt(int index);

        void RotateZ(double zRot);

        void Translate(double moveX, double moveY, double moveZ);

        /// <summary>
        /// A ushort, the same type FileHelper.WriteTagAndLength takes for a block tag.
        /// </summary>
        ushort Tag { get; }

        void Write(BinaryWriter w);

        /// <summary>
        /// dataLength has the uint type of the length field that WriteTagAndLength writes after a
        /// tag.
        /// </summary>
        int Read(BinaryReader r, SupportSymbol.SymbolType type, uint dataLength);
    }

    /// <summary>
    /// Mesh side of the symbols: a mesh per symbol, a mark for a symbol, marks for the whole set,
    /// and lookup of the mesh near a point.
    /// </summary>
    public interface ISupportSymbolMeshs
    {
        SupportModel GenerateSymbolMesh(SupportSymbol symbol);

        SupportModel AddMark(SupportSymbol symbol);

        SupportModel GetNearby(RHVector3 pointIn);

        List<SupportModel> GenerateMarks();
    }

    /// <summary>
    /// Values of ISupportMeshsCommon.MeshType; Normal is 0, so it is the default.
    /// </summary>
    public enum MeshTypeCode
    {
        Normal,
        Mark
    }

    /// <summary>
    /// Numbering starts at 1, so default(PointEditModeCode) is 0, which names no member.
    /// </summary>
    public enum PointEditModeCode
    {
        Normal = 1,
        User = 2,
        Cone = 3,
        Tree = 4,
        Depth = 5
    }

    /// <summary>
    /// Land is 0, so an unset Lift reads as Land.
    /// </summary>
    public enum Lift
    {
        Land,
        Lift
    }

    /// <summary>
    /// The values fall as the named density rises (LOW 6, MED 5, HIGH 4); casting to int gives
    /// these numbers, not 0 to 2.
    /// </summary>
    public enum Density
    {
        LOW = 6,
        MED = 5,
        HIGH = 4
    }

    /// <summary>
    /// The values rise with the named size (SMALL 2, MED 4, LARGE 5); default(Diameter) is 0 and
    /// names no member.
    /// </summary>
    public enum Diameter
    {
        SMALL = 2,
        MED = 4,
        LARGE = 5
    }

    /// <summary>
    /// Disable is 0, so an unset field reads as Disable.
    /// </summary>
    public enum InternalSupportMode
    {
        Disable = 0,
        Enable = 1
    }
}
