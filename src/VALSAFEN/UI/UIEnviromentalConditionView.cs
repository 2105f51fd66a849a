/*
 * Shows an environmental condition: its type, current count against its power, readiness, a
 * condition text and, for token-based conditions, a token progress bar. InitData builds everything
 * once. After that, a subscription to Count keeps the readiness indicator and progress bar
 * current. A shared variables map supplies "count" and "count_max" to both the condition text and
 * the tooltip, so InitData must run before the tooltip is shown.
 */
using System.Collections.Generic;

using LogicEngine;

using UnityEngine;

namespace VALSAFEN.UI {
	public class UIEnviromentalConditionView : UIBaseDataView<EnviromentalCondition>
	{
		public GameObject	ActiveIndicator	;

		public UIEnviromentalEffectTypeView	EnviromentalEffectTypeView	;
		public UIObservableIntView			Current_Value				;
		public UITextView					Max_Value					;

		public GameObject				ProgressPanel				;

		public UITextView				ConditionText				;

		public UIConditionTokenProgressView	ConditionTokenProgressView	;

		/// <summary>
		/// Tag-variable providers shared by the condition text and the tooltip. It is null until
		/// InitData runs.
		/// </summary>
		Dictionary<string, System.Func<string>>	_variables;

		public override void InitData()
		{
			base.InitData();

			EnviromentalEffectTypeView?.SetData(Data.Type, true);
			Current_Value?.SetData(Data.Count, true);
			Max_Value?.SetValue(Data.Power.Value);

			// The lambdas read Data each time they are called, so the text shows the count at the
			// moment of formatting rather than at creation.
			_variables = new Dictionary<string, System.Func<string>>()
			{
				{ "count",  ()  => Data.Count.Value.ToString() },
				{ "count_max",  ()  => Data.Power.Value.ToString() }
			};

			// A condition with Power 1 has no meaningful progress, so the panel shows only for
			// Power 2 and above.
			ProgressPanel?.SetVisible(Data.Power.Value > 1);
			ActiveIndicator?.SetVisible(Data.IsReady);

			// The token progress view starts hidden and is revealed below only for token
			// conditions.
			ConditionTokenProgressView?.SetVisible(false);

			if(Data.Type is EnviromentalConditionType conditionType)
			{
				// This expects the condition type to have at least one modifier. Only the first
				// modifier decides the text.
				if(conditionType.Modifiers[0].Tag_TagID != 0)
				{
					// A tag ID on the modifier takes precedence over the token-played fallback.
					ConditionText?.SetID(conditionType.Modifiers[0].Tag_TagID, _variables);
				}
				else if (conditionType.Modifiers[0].Condition == eModifierCondition.TokenPlayed)
				{
					ConditionTokenType modifierToken = conditionType.Modifiers[0].Object as ConditionTokenType;
					// Builds the power value followed by an icon tag made from the lowercased
					// editor name of the token type, then passes the string through
					// ReplaceWithIcons.
					ConditionText?.SetValue($"{Data.Power}<icon_token_{modifierToken.EditorObjectName.ToLower()}>".ReplaceWithIcons());
				}

				// Both the token type and a token instance are required before the progress view
				// is filled and shown.
				if(Data.ConditionTokenType != null && Data.ConditionToken != null)
				{
					ConditionTokenProgressView?.SetData(Data.ConditionToken, true);
					ConditionTokenProgressView?.SetMaxPower(Data.Power.Value);
					((UIBaseDataView)ConditionTokenProgressView)?.SetValue(Data.Count.Value);
					ConditionTokenProgressView?.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// On each count change, readiness is re-read from Data rather than derived from newVal.
		/// </summary>
		void OnCountChanged(Observable<int> obj, int oldVal, int newVal)
		{
			ActiveIndicator?.SetVisible(Data.IsReady);
			((UIBaseDataView)ConditionTokenProgressView)?.SetValue(Data.Count.Value);
		}

		internal override void DataEventsSubscribe()
		{
			base.DataEventsSubscribe();

			Data.Count.OnChanged += OnCountChanged;
		}

		internal override void DataEventsUnsubscribe()
		{
			base.DataEventsUnsubscribe();

			Data.Count.OnChanged -= OnCountChanged;
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			if( Data == null )
				return;

			Tooltip.SetData(new TextTooltip()
			{
				HeaderID		= Data.Type.Name_TagID,
				DescriptionID	= Data.Type.Description_TagID,
				Variables		= _variables
			});
		}

		public override void ShowDetails()
		{
			GM.DiscoveryManager.ShowDiscoveryCard(Data?.Type);
		}
	}
}
