/*
 * Scenario step that spotlights one UI element, optionally blocks it with an overlay, and then
 * finishes straight away. The target is passed in directly as a UIFocusObject or found by focus ID
 * through FocusManager.Show, which is only called when no object is set yet. Blockers made here go
 * into the tutorial's Blockers list, so they outlast the step until DestroyAllBlockers clears
 * them.
 */
using DG.DeExtensions;
using static VALSAFEN.GM;
using UnityEngine;

namespace VALSAFEN
{
    internal class FocusUIScenario : BaseScenario
    {
        public string FocusID;
        public UIFocusObject FocusObject;
        /// <summary>
        /// Both defaults are true; each constructor overwrites them with its own optional
        /// arguments.
        /// </summary>
        public bool HideAll = true;
        public bool UseBlock = true;

        public FocusUIScenario(string focusID, bool hideAll = true, bool useBlock = true)
        {
            HideAll = hideAll;
            FocusID = focusID;
            UseBlock = useBlock;
        }
        
        public FocusUIScenario(UIFocusObject focusObject, bool hideAll = true, bool useBlock = true)
        {
            HideAll = hideAll;
            UseBlock = useBlock;
            FocusObject = focusObject;
        }
        
        public override void Play()
        {
            base.Play();

            Focus();
            
            Finish();
        }

        private void Focus()
        {
            // Hides every other focus target first, so only the element chosen below stays
            // visible.
            if (HideAll)
            {
                GM.FocusManager.HideAll();
            }
            
            // destroy any previous blocks
            if(FocusID.IsNullOrEmpty())
                GM.TutorialManager.Tutorial.DestroyAllBlockers();

            // Cached after the first Play, so replaying the same scenario reuses the first match;
            // with several matches, only the first gets the blocker and activation.
            if (FocusObject == null)
            {
                var focusObjects = GM.FocusManager.Show(FocusID);
                
                if (!focusObjects.IsNullOrEmpty())
                    FocusObject = focusObjects[0];
            }
            
            // A null FocusObject reaches CreateBlocker as null, where it simply returns.
            if(UseBlock)
                CreateBlocker(FocusObject?.gameObject);

            FocusObject?.SetParentActive(true);
        }

        private void CreateBlocker(GameObject target)
        {
            if (target == null)
                return;
            
            // The blocker is parented to the target and stretched over its whole RectTransform, so
            // it follows and covers that element.
            var blockerObj = UIManager.CreateElementByName("UI_Input_Blocker_Button", target.transform);
            
            blockerObj.transform.localPosition = Vector3.zero;
            blockerObj.GetComponent<RectTransform>().StretchToFill();
            
            // Registered with the tutorial so a later DestroyAllBlockers can find and remove it.
            GM.TutorialManager.Tutorial.Blockers.Add(blockerObj);
        }
        
    }
}
