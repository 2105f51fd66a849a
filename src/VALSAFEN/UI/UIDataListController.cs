/*
 * Takes items out of a bound data list when they are assigned or dropped elsewhere, as its flags
 * allow.
 */
using LogicEngine;

using Sirenix.OdinInspector;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UIDataListController : SerializedMonoBehaviour
	{
		public IDataList DataList;

		public bool		RemoveDataIfAssigned;
		public bool		RemoveDataIfDropped;

		/// <summary>
		/// This check is false when DataList is null, so every removal path below becomes a no-op
		/// without a list.
		/// </summary>
		bool					_canBeModified	=> DataList != null && DataList.CanBeModified();

		public void RemoveData(object data)
		{
			if(DataList != null && _canBeModified)
				DataList.RemoveData(data);
		}

		public void DataIsAssigned(object data, IDataList dataList)
		{
			if(RemoveDataIfAssigned && _canBeModified)
				RemoveData(data);
		}

		public void DataIsDropped(object data, IDataList dataList)
		{
			// Removal happens only when the drop lands in a different list. Dropping back onto the
			// same list keeps the item.
			if(RemoveDataIfDropped && dataList != DataList && _canBeModified)
				RemoveData(data);
		}
	}
}
