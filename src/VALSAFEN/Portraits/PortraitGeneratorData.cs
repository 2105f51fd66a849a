/*
 * Serializable data types: custom origins hold an ID, title and description, and portrait part
 * groups hold a part type and parts, with the group name taken from the type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.Portraits
{
	[Serializable]
	public class CustomOriginData
	{
		public long ID;
		public string Title;
		public string Description;
	}
	[Serializable]
	public class PortraitGroupData : Data
	{
		public EPortraitPartType PartType = EPortraitPartType.Back;
		public List<PortraitPartData> Parts = new List<PortraitPartData>();

		public PortraitGroupData(EPortraitPartType groupType)
		{
			PartType = groupType;
			// The name is set from the part type, e.g. Back for the default type.
			Name = PartType.ToString();
		}
	}
}
