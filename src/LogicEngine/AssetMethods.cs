namespace LogicEngine
{
    /// <summary>
    /// Набор функций преобразования данных из класса типа TargetClass, в TransmittedClass и обратно.
    /// Функции связывания свойств, методов, функций типов объектов данного и целевого класса.
    /// </summary>
    public partial class Asset
    {
        /// <summary>
        /// Функции-делегаты чтения полей объекта
        /// </summary>
        static System.Collections.Generic.Dictionary<string, DReadAssetField> ReadField;
        /// <summary>
        /// Делегат чтения поля объекта
        /// </summary>
        private delegate void DReadAssetField(LogicEngine.GBufferReader br, Asset obj);

        /// <summary>
        /// Список методов покрытия свойств объекта данного класса (может использоваться базовым классом)
        /// </summary>
        static Asset()
        {
            // Each field gets two keys, the hash of its name and type and the hash of its fixed
            // ID, so a version-safe reader can match either of the two strings a field header
            // carries.
            ReadField = new System.Collections.Generic.Dictionary<string, Asset.DReadAssetField>();

            // The same delegate sits under both keys; a new field needs both entries, or its
            // version-safe data is skipped to the next field.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(0x357FA9A67F0609F1, 8)] = (LogicEngine.GBufferReader br, Asset obj) => { obj.ID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(0x6F7FA9A2B20607D9, 8)] = (LogicEngine.GBufferReader br, Asset obj) => { obj.Name_TagID = br.ReadInt64(); };
            ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(0x17976768E706B668, 8)] = (LogicEngine.GBufferReader br, Asset obj) => { obj.Description_TagID = br.ReadInt64(); };
        }

    }
}
