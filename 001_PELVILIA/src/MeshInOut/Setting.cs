namespace PELVILIA.MeshInOut
{
    public interface IMeshOutSetting
    {
    }

    public enum FormatCode
    {
        FormatStl,
        Format3ws
    }

    public class Setting : IMeshOutSetting
    {
        public FormatCode Format { get; set; }
    }

    public class StlSetting : Setting
    {
        /// <summary>Binary STL when true, ASCII STL otherwise.</summary>
        public bool Binary { get; set; }
        /// <summary>The caller's repair request; no repair step exists, the mesh is written as it is.</summary>
        public bool RepairModel { get; set; }
    }
}
