/*
 * Data record for one intro slide: its image and localisation tag IDs for title and description.
 */
using System;

using LogicEngine;

using UnityEngine;

namespace VALSAFEN.UI {
	[Serializable]
	public class IntroSlideData : Data
	{
		public Sprite	Image			;
		public long		TitleTagID		;
		public long		DescriptionTagID;
	}

	public class IntroSlideDataSet : DataSet<IntroSlideData>
	{
	}
}
