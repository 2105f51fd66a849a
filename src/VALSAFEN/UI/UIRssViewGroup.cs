/*
 * Fills a group of RSS post views from the feed at URL, adding a language query that matches the
 * current localization language. Loading starts when the default group is created and again on
 * each language change. Init subscribes the handler and Destroy unsubscribes it, so the two must
 * be called as a pair.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using RssFeed;

namespace VALSAFEN.UI
{
    public class UIRssViewGroup : UIBaseGroupView<RssPost>
    {
        public string URL;

        public override void CreateDefaultGroup()
        {
            base.CreateDefaultGroup();
            StartCoroutine(GetText());
        }

        Dictionary<SystemLanguage, string> langCodes = new Dictionary<SystemLanguage, string>()
        {
            { SystemLanguage.Russian, "russian" },
            { SystemLanguage.English, "english" },
            { SystemLanguage.Chinese, "schinese" },
            { SystemLanguage.Korean, "koreana" },
            { SystemLanguage.Japanese, "japanese" },

        };

        IEnumerator GetText()
        {
            string l = "";
            // A language missing from the table adds no parameter, so the plain URL is requested.
            if(langCodes.ContainsKey(GM.LocalizationManager.CurrentLanguage))
            {
                l = "?l=" + langCodes[GM.LocalizationManager.CurrentLanguage];
            }

            // For example, a URL of "feed" with Korean active gives "feed?l=koreana".
            var url = URL + l; // ?l=russian

            UnityWebRequest www = UnityWebRequest.Get(url);
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                // The downloaded text is not used here; the feed comes from passing the same url
                // to SteamRssFeed.GetFeed.
                var rssFeed = SteamRssFeed.GetFeed(url);
                // A null feed leaves the group as it was.
                if (rssFeed != null)
                {
                    CreateGroup(rssFeed);
                }
            }
        }

        public override void Init()
        {
            base.Init();
            GM.LocalizationManager.OnLangChanged += OnLangChanged;
        }

        public override void Destroy()
        {
            base.Destroy();
            GM.LocalizationManager.OnLangChanged -= OnLangChanged;
        }

        void OnLangChanged(SystemLanguage systemLanguage)
        {
            StartCoroutine(GetText());
        }
    }
}
