using System;
using System.Collections;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A UI list of data: reports changes and clicks, and lets drag and drop take data out.
    /// </summary>
    public interface IDataList
    {
        event Action OnChange;
        event Action<object> OnDataClick;

        IList GetDataList();
        bool CanBeModified();
        void RemoveData(object data);
    }
}
