namespace LogicEngine
{
    /// <summary>
    /// Набор функций преобразования данных из класса типа TargetClass, в TransmittedClass и обратно.
    /// Функции связывания свойств, методов, функций типов объектов данного и целевого класса.
    /// </summary>
    public partial class Asset
    {
        /// <summary>
        /// Defaults to Asset_ObjectID, which stays zero unless Deserialize ran with isStatic; Pack
        /// writes a static reference only when this is nonzero and the ID is a key in
        /// ClassCreator.StaticObjects.
        /// </summary>
        public virtual long Static_ObjectID => Asset_ObjectID;

    }
}
