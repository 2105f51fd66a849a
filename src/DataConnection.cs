/*
 * Links one source data view to a list of target views. From the source's data object it reads the
 * member named Property through a cached type accessor, then hands that value to every target.
 * SetSource must run first, because the read needs the data type it records. _properties lists the
 * public property and field names of that type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DeExtensions;
using Sirenix.Serialization;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class DataConnection
{
	[Space][HideInInspector]public UIBaseDataView Source;
	public string Property;
	[OdinSerialize][HideInInspector] private Type _dataType;
	[OdinSerialize] public List<IData> DataViews = new List<IData>();

	private List<string> _properties
	{
		get
		{
			var names = new List<string>();
			if (_dataType != null)
			{
				var publicProperties = _dataType.GetProperties();
				var publicFields = _dataType.GetFields();

				foreach (var publicProperty in publicProperties)
				{
					names.Add(publicProperty.Name);
				}

				foreach (var publicField in publicFields)
				{
					names.Add(publicField.Name);
				}
			}

			return names;
		}
	}

	public void SetSourceData(object sourceData)
	{
		if(sourceData == null)
			return;
		if(DataViews.IsNullOrEmpty())
			return;

		var data = GetFieldData(sourceData);
		DataViews.ForEach(view =>view.SetData(data));
		
	}

	/// <summary>
	/// Returns null when the type is unset, the data is null or Property is empty; SetSourceData
	/// then passes that null on to the targets.
	/// </summary>
	public object GetFieldData(object data)
	{
		if (_dataType == null)
			return null;
		if(data == null)
			return null;
		if(Property.IsNullOrEmpty())
			return null;
		
		return ReflectionCache.TypeAccessors[_dataType][data, Property];
	}

	public void SetSource(UIBaseDataView source)
	{
		Source = source;
		_dataType = Source.GetDataType();
	}
}
