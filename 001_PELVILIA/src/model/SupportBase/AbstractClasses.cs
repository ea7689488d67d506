using PELVILIA.model.geom;
using PELVILIA.model.Utils;

namespace PELVILIA.model.SupportBase
{
    /// <summary>
    /// Files that use both PELVILIA.model and this namespace see two ProcessRateEventHandler types
    /// and need a qualified name.
    /// </summary>
    public delegate void ProcessRateEventHandler(object sender, ProcessRateEventArgs e);

    public delegate void SupportModelAddEventHandler(SupportModel supportModel);

    public delegate void SupportModelRemoveEventHandler(SupportModel supportModel);

    /// <summary>
    /// Generation state as reported through Status, with UserAbort kept separate from Done so
    /// callers can tell a cancelled run from a finished one.
    /// </summary>
    public enum STATUS
    {
        Idle,
        Busy,
        Done,
        UserAbort
    }

    /// <summary>
    /// Setting Command to Abort is the request; the resulting state is read back through Status.
    /// </summary>
    public enum COMMAND
    {
        None,

        Abort
    }

}
