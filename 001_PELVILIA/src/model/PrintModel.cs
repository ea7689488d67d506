using System.Collections.Generic;
using System.Linq.Expressions;
using PELVILIA.model.geom;
using PELVILIA.model.SupportBase;

namespace PELVILIA.model
{
    /// <summary>
    /// 模型显示状态发生变化Delegate
    /// </summary>
    public delegate void PrintModelChangedEvent(PrintModel model);

    /// <summary>
    /// This delegate has the same name and signature as the one in SupportBase, so code that
    /// imports both namespaces must qualify which one it means.
    /// </summary>
    public delegate void ProcessRateEventHandler(object sender, PELVILIA.model.SupportBase.ProcessRateEventArgs e);

    /// <summary>
    /// 支撑数据增加的事件
    /// </summary>
    /// <param name="supportModel">增加的支撑网格数据</param>
    public delegate void SupportModelAddEvent(SupportModel supportModel);

    /// <summary>
    /// 支撑数据删除的事件
    /// </summary>
    /// <param name="supportModel">删除的支撑网格数据</param>
    public delegate void SupportModelRemoveEvent(SupportModel supportModel);

    /// <summary>
    /// 获取模型列表委托
    /// </summary>
    /// <param name="selected">是否只获取选中模型列表</param>
    /// <returns>链式列表</returns>
    public delegate LinkedList<PrintModel> ListviewGetModelsDelegate(bool selected);
}
