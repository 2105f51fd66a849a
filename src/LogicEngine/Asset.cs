namespace LogicEngine
{
    /// <summary>
    /// Ассет - общий класс классов из модуля ассетов. Относятся к континууму пространства и времени. Так как к определенному времени относятся их состояния.
    /// Модуль ассетов содержит описание не активных объектов, в соответсвии с событийно-временным подходом.
    /// При этом Ассеты не имеют стадии Создания и Удаления.
    /// </summary>
    [System.Serializable]
    public partial class Asset : IAsset, IPackable, IClonable
    {

        /// <summary>
        /// Returns the public ID field as is; a fresh object gets it from Uin.NewUIN, and Clear
        /// sets it to zero.
        /// </summary>
        public long GetID() => ID;
        public virtual string EditorObjectName { get; set; }
        /// <summary>
        /// Only returns what EditorObjectName holds; subclasses may override the property, and
        /// nothing here sets it.
        /// </summary>
        public string GetEditorName() => EditorObjectName;
    }
}
