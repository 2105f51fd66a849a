using LogicEngine;
    
// ReSharper disable once CheckNamespace

namespace LogicEngine
{
    /// <summary>
    /// Наиболее утилитарные методы объекта
    /// </summary>
    public partial class Asset
    {
        /// <summary>
        /// Деструктор объекта
        /// </summary>
        ~Asset()
        {
        }
        
        /// <summary>
        /// Копирование параметров существующего объекта.
        /// </summary>
        /// <param name="obj">Образец копирования</param>
        public void CopyFrom(Asset obj)
        {
            // A null source leaves this object unchanged; only ID is copied, not the tag IDs.
            if (obj == null) return;
            
            this.ID = obj.ID;
            
        }

        /// <summary>
        /// Конструктор, копирующий свойства данного объекта из переданного
        /// </summary>
        /// <param name="obj">Объект источник</param>
        public Asset(Asset obj) : this()
        {
            // With a null source the new object keeps its fresh ID and zero tag IDs.
            if (obj == null) return;

            // A clone never shares the source ID: it draws a new one, and only the name and
            // description tags are copied.
            ID = Uin.NewUIN;
            Name_TagID = obj.Name_TagID;
            Description_TagID = obj.Description_TagID;
        }

        /// <summary>
        /// Сброс в начальное состояния всех параметров объекта
        /// </summary>
        public virtual void Clear()
        {
            // Only ID is reset; the tag IDs and pack data keep their values.
            ID = 0;
        }

        /// <summary>
        /// Функция клонирования объекта
        /// </summary>
        /// <returns>Созданный объект - копия данного</returns>
        public Asset Clone() => new Asset(this);
        /// <summary>
        /// Makes the same copy as Clone, typed as object for IClonable.
        /// </summary>
        public object CloneObject() => new Asset(this);
    }
}
