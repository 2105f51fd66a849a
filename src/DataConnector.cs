/*
 * Fans a source view's data out to several connections. While enabled, it listens to the source's
 * OnDataSet, stores the data for GetData, and passes it to each DataConnection, which extracts its
 * own member. OnValidate hands each connection the source so it learns the data type.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using Sirenix.Serialization;
using DeExtensions;
using VALSAFEN.UI;

public class DataConnector : SerializedMonoBehaviour, IData
{
	public UIBaseDataView Source;
	[OdinSerialize] public List<DataConnection> DataConnections = new List<DataConnection>();
	private object _data;

	private void OnEnable()
	{
		if (Source != null)
		{
			Source.OnDataSet += OnSourceDataSet;
		}
	}

	private void OnDisable()
	{
		if (Source != null)
		{
			Source.OnDataSet -= OnSourceDataSet;
		}
	}

	private void OnDestroy()
	{
		// Unsubscribing again here is harmless, because removing a handler that is not attached
		// leaves the event unchanged.
		if (Source != null)
		{
			Source.OnDataSet -= OnSourceDataSet;
		}
	}

	private void OnSourceDataSet(object sourceData)
	{
		SetData(sourceData);
		foreach (var dataConnection in DataConnections)
		{
			dataConnection.SetSourceData(sourceData);
		}
	}

	private void OnValidate()
	{
		if (DataConnections == null)
		{
			DataConnections = new List<DataConnection>();
		}
		DataConnections.ForEach(connection => connection.SetSource(Source));
	}

	public object GetData()
	{
		return _data;
	}

	public void SetData(object data)
	{
		_data = data;
	}
}
