namespace PELVILIA.MeshInOut
{
    /// <summary>
    /// State shared by the mesh readers and writers: Status tells how the last load or save went,
    /// Command lets the caller ask a running one to stop.
    /// </summary>
    public class MeshIOBase
    {
        public enum STATUS
        {
            Doing,
            Completed,
            Abort
        }

        public enum COMMAND
        {
            Nothing,
            Stop
        }

        public STATUS Status { get; set; }
        public COMMAND Command { get; set; }
    }

    public enum ErrorCode
    {
        NoError,
        InputFileErrorFormatError,
        InputFileVersionFormatNotSupportError
    }

    /// <summary>
    /// STL error checker attached to a TopoModel when its STLErrorCheck flag is set.
    /// </summary>
    public class StlChecker
    {
    }
}
