/*
 * Sends an untyped value to the typed setters that subclasses override. Ints, floats and strings
 * go to the matching SetValue, while longs and assets go to SetID. Any other value is passed on as
 * its ToString text. SetData is the IData route into this, and GetData always returns null.
 */
namespace VALSAFEN.UI
{
    public abstract class UIBaseView : UIBaseElement, IData
    {
        public virtual void SetValue(int value) { }
        public virtual void SetValue(float value) { }
        public virtual void SetValue(string value) { }
        public virtual void SetID(long id) { }
        public void SetValue(object o)
        {
            switch (o)
            {
                case int intValue: SetValue(intValue); break;
                case float floatValue: SetValue(floatValue); break;
                case string stringValue: SetValue(stringValue); break;
                case long longValue: SetID(longValue); break;
                // An asset is shown through its name tag ID rather than through the object itself.
                case LogicEngine.Asset asset: SetID(asset.Name_TagID); break;
                default: SetValue(o.ToString()); break;
            }
        }

        public object GetData()
        {
            return null;
        }

        public void SetData(object data)
        {
            SetValue(data);
        }
    }
}
