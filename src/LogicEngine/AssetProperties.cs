namespace LogicEngine
{
    /// <summary>
    /// Набор свойств и полей объекта
    /// </summary>
    public partial class Asset
    {
        /// <summary>
        /// Метод-делегат, вызывается при получения значения тега Name
        /// если не установлен, то работают алгоритмы тегов.
        /// </summary>
        public DOnGetTagValue<Asset> OnGetTag_Name = null;
        /// <summary>
        /// Идентификатор тега строкового значения Name
        /// </summary>
        public long Name_TagID = 0;
        /// <summary>
        /// Строковое значение тега 'Имя объекта'
        /// </summary>
        public string Name { get { return OnGetTag_Name == null ? TagValues.GetValue(Name_TagID) : OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); } }
        /// <summary>
        /// Метод-делегат, вызывается при получения значения тега Description
        /// если не установлен, то работают алгоритмы тегов.
        /// </summary>
        public DOnGetTagValue<Asset> OnGetTag_Description = null;
        /// <summary>
        /// Идентификатор тега строкового значения Description
        /// </summary>
        public long Description_TagID = 0;
        /// <summary>
        /// Строковое значение тега 'Описание объекта'
        /// </summary>
        public string Description { get { return OnGetTag_Description == null ? TagValues.GetValue(Description_TagID) : OnGetTag_Description(this, TagValues.GetValue(Description_TagID)); } }

    }
}
