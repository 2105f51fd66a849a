using UnityEngine;

namespace VALSAFEN
{
    /// <summary>
    /// Shared UI materials, loaded from Resources on first use.
    /// </summary>
    public static class MaterialManager
    {
        private static Material _inventoryItemUnavailable;

        /// <summary>
        /// Marks an ingredient icon the party does not have; null when the asset is missing.
        /// </summary>
        public static Material InventoryItemUnavailable
        {
            get
            {
                if (_inventoryItemUnavailable == null)
                {
                    _inventoryItemUnavailable = Resources.Load<Material>("Materials/InventoryItemUnavailable");
                }

                return _inventoryItemUnavailable;
            }
        }
    }
}
