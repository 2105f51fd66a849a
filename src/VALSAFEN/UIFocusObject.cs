using VALSAFEN.UI;

namespace VALSAFEN
{
    /// <summary>
    /// A highlight the tutorial can switch on by ID. It registers with GM.FocusManager when it
    /// wakes, then stays hidden until shown, and leaves the manager when destroyed.
    /// </summary>
    public class UIFocusObject : UIBaseElement
    {
        public string ID;

        public override void Awake()
        {
            base.Awake();
            GM.FocusManager?.Add(this);
            Hide(true);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GM.FocusManager?.Remove(this);
        }

        /// <summary>
        /// Switches the object this highlight sits in on or off.
        /// </summary>
        public void SetParentActive(bool active)
        {
            var parent = transform.parent;
            if (parent != null)
            {
                parent.gameObject.SetActive(active);
            }
        }
    }
}
