/*
 * Scenario step that sets whether currently active UI forms may be hidden, then finishes
 * immediately. It walks GM.UIManager.ActiveForms and replaces each chosen form's CanHide delegate
 * with one that returns this scenario's CanHide flag; forms opened later are not touched.
 */
using UnityEngine;
using LogicEngine;
using VALSAFEN.UI;
using System;

namespace VALSAFEN
{
    /// <summary>
    /// Marks if forms can be hidden
    /// </summary>
    class AllowHideFormsScenario : BaseScenario
    {
        /// <summary>
        /// When null, every active form is changed; otherwise only forms whose runtime type is
        /// exactly this type, so subclasses are skipped.
        /// </summary>
        public Type FormType;

        public bool CanHide;

        public AllowHideFormsScenario(bool canHide)
        {
            CanHide = canHide;
        }

        public AllowHideFormsScenario(Type formType, bool canHide)
        {
            FormType = formType;
            CanHide = canHide;
        }

        public override void Play()
        {
            base.Play();

            GM.UIManager.ActiveForms.ForEach(form =>
                                                 {
                                                     if (FormType != null)
                                                     {
                                                         if (form.GetType() == FormType)
                                                         {
                                                             // The lambda reads the field through this instance,
                                                             // so a later change to CanHide here also changes
                                                             // what the form reports.
                                                             form.CanHide = () => CanHide;
                                                         }
                                                     }
                                                     else
                                                     {
                                                         form.CanHide = () => CanHide;
                                                     }
                                                 });
            
            Finish();
        }
    }
}
