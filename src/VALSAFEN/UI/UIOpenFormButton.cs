/*
 * Button component that opens a UI form chosen by a string key set in the inspector. The static
 * Forms table maps each key to a static opener. Awake wires the button to OnClick, and OnClick
 * looks up the key and runs its opener. Items exposes the table's keys as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static VALSAFEN.GM;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    [DisallowMultipleComponent]
    public class UIOpenFormButton : MonoBehaviour
    {
        public Button Button;
        [SerializeField] private string FormType;
        /// <summary>
        /// Shared by all instances. A key missing from this table makes the button do nothing, and
        /// each entry added here also appears in Items.
        /// </summary>
        public static Dictionary<string, Action> Forms = new Dictionary<string, Action>()
        {
            {"Map", OpenMapForm},
            {"Pause menu", OpenPauseForm},
            {"Wiki", OpenWikiForm},
            {"Conversations", OpenConversationsForm},
            {"Cooking", OpenCookingForm},
            {"Alchemy", OpenAlchemyForm},
            {"Spire", OpenSpireMasterChamberForm},
            {"Rooms", OpenSpireConstructionChamberForm}
        };
        private static void OpenSpireConstructionChamberForm()
        {
            // Both Spire openers close all forms first; the other openers leave open forms as they
            // are.
            UIManager.HideAllForms();
            UIManager.CreateForm<UISpireForm>()?.Show();
        }
        
        private static void OpenSpireMasterChamberForm()
        {
            UIManager.HideAllForms();
            UIManager.CreateForm<UISpireMasterChamberForm>()?.Show();
        }
        private static void OpenAlchemyForm()
        {
            UIManager.CreateForm<UIAlchemyCauldronForm>()?.Show();
        }
        private static void OpenCookingForm()
        {
            UIManager.CreateForm<UIFoodCauldronForm>()?.Show();
        }

        /// <summary>
        /// Builds a new list on every read.
        /// </summary>
        public static List<string> Items => Forms.Keys.ToList();
        void OnValidate()
        {
            if (Button == null)
                Button = GetComponent<Button>();
        }

        private void Awake()
        {
            // Clearing first keeps OnClick registered only once among this button's runtime
            // listeners.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            if (Forms.ContainsKey(FormType))
                Forms[FormType]?.Invoke();
        }
        
        private static void OpenPauseForm()
        {
            UIManager.OpenPauseFrom();
        }

        private static void OpenWikiForm()
        {
            UIManager.CreateForm<UIDiscoveryForm>().Show();
        }
        
        private static void OpenConversationsForm()
        {
            UIManager.CreateForm<UISpireConversationsForm>().Show();
        }
        public static void OpenMapForm()
        {
            UIManager.CreateForm<UICampaignForm>().Show();
        }
    }
}
