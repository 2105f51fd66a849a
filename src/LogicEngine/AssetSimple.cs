using System.Collections.Generic;
using System.Threading;
using LogicEngine;  
    
// ReSharper disable once CheckNamespace

namespace LogicEngine
{
    public partial class Asset
    {
        /// <summary>
        /// Хэш код объекта для образца
        /// </summary>
        private int hashID;
		
        /// <summary>
        /// Получение хэш кода объекта для образца
        /// </summary>
        public int HashID
        {
            get
            {
                // A zero value means the hash is not yet assigned; the exchange is atomic, but two
                // threads seeing zero at once may each write, and the last write wins.
                if (hashID == 0)
                    Interlocked.Exchange(ref hashID, ClassCreator.NewHash);

                return hashID;
            }
        }

        /// <summary>
        /// Each new instance draws a fresh ID, including those built by the copy constructor,
        /// UnPack and the deserializers, which then overwrite it.
        /// </summary>
        public long ID = Uin.NewUIN;

        /// <summary>
        /// Конструктор для регистрации создания объекта
        /// </summary>
        public Asset()
        {
            // The hash is set before OnObjectCreated runs, so a handler already sees a nonzero
            // HashID.
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
            {
                // The static handler is shared by every Asset, and it runs inside the constructor,
                // before field initializers of derived types finish.
                OnObjectCreated(this);
            }
        }
        
        /// <summary>
        /// Заполнение списка дереве характеристик обекта
        /// </summary>
        /// <param name="list">Список параметров характеристик</param>
        /// <param name="goInDeep">Рекурсивный анализ параметров</param>
        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        /// <summary>
        /// Empty here, like GetFieldList; subclasses add their own fields to the list.
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }
    }
}
