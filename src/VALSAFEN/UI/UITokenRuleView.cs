/*
 * Shows a token rule: an icon by the rule type's ID and a localized effect description whose
 * placeholders are filled from the rule's token types and values. It also sets a name tooltip for
 * its own tooltip target.
 */
using System;
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN.UI {
    public class UITokenRuleView : UIBaseDataView<TokenRule> {
        public UIImageView TokenRuleTypeIcon;
        public UITextView Description;

        private string GetVariable(ConditionTokenType tokentype) {
            string name = tokentype.EditorObjectName.ToLower();
            // Adds an underscore before a trailing "protection", so "fireprotection" becomes
            // "fire_protection"; "protection" alone and names already ending in "_protection" stay
            // unchanged.
            string tokenwebname = name.Length <= "protection".Length || !name.EndsWith("protection") || name.EndsWith("_protection") ? name : name.Substring(0, name.Length - "protection".Length) + "_protection";
            return "<icon_token_" + tokenwebname + ">";
        }

        /// <summary>
        /// Each entry is a function, so its value is read when the text is built. A missing token
        /// gives an empty string, and a value of exactly 1 is left blank, so only other counts such
        /// as 3 are printed.
        /// </summary>
        private Dictionary<string, Func<string>> GetVariables() => new() {
            {
                "tokena", () =>
                    Data.TokenTypeA != null ? GetVariable(Data.TokenTypeA) : ""
            },
            {
                "tokenb", () =>
                    Data.TokenTypeB != null ? GetVariable(Data.TokenTypeB) : ""
            },
            {
                "valuea", () =>
                    Data.ValueA != 1 ? Data.ValueA.ToString() : ""
            },
            {
                "valueb", () =>
                    Data.ValueB != 1 ? Data.ValueB.ToString() : ""
            },
        };

        public override void InitData() {
            base.InitData();

            TokenRuleTypeIcon?.SetID(Data.Type.ID);
            Description?.SetID(Data.Type.Effect_TagID, GetVariables());
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t) {
            // Ignores tooltip targets other than this view's own Tooltip.
            if (t != Tooltip) {
                return;
            }

            base.OnTooltipShow(t);

            if (Data == null) {
                return;
            }

            Tooltip.SetData(Data);

            Tooltip.SetData(new TextTooltip() {
                HeaderID = Data.Name_TagID,
                DescriptionID = Data.Description_TagID,
            });

            t.SetData(new MultiTextTooltip() {
                HeaderID = Data.Name_TagID,
                DescriptionID = Data.Description_TagID
            });
        }
    }
}
