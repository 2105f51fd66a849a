namespace LogicEngine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
#if UNITY_EDITOR
    using UnityEditor;
#endif
    public partial class QuestGoal
    {
        public override void GetFieldList (List<object> list, bool goInDeep = false)
        {
            base.GetFieldList (list, goInDeep);
        }

        public override void GetAbilityFieldList (List<System.Object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList (list, goInDeep);
        }

    }
}
