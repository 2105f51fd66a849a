using System;

namespace VALSAFEN.UI
{
    /// <summary>
    /// A screen size offered in the settings.
    /// </summary>
    [Serializable]
    public class ResolutionItem
    {
        public int width;
        public int height;

        public string Name => width + " x " + height;

        public ResolutionItem(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
