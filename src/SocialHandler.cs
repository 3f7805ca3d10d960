/*
 * Packs share details into the key-value parameters a share call takes, mapping each field to its
 * own key and leaving out any field that is null. The app id is static and shared by every
 * ShareData, while the other fields belong to each instance.
 */
using System.Collections.Generic;
using UnityEngine;


public class SocialHandler
{
    public class ShareData
    {
        public static string appid = "YOUR_FACEBOOK_APP_ID";
        public string link;
        public string name;
        public string picture;
        public string caption;
        public string description;

        /// <summary>
        /// Builds a new dictionary on every call; only null fields are skipped, so a ShareData
        /// whose instance fields are all null still yields the app_id entry while appid is set.
        /// </summary>
        public Dictionary<string, object> DataConvertToShareObjectParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            if (appid != null)
            {
                parameters.Add("app_id", appid);
            }

            if (link != null)
            {
                parameters.Add("contentURL", link);
            }

            if (name != null)
            {
                parameters.Add("name", name);
            }

            if (picture != null)
            {
                parameters.Add("imageURL", picture);
            }

            if (caption != null)
            {
                parameters.Add("title", caption);
            }

            if (description != null)
            {
                parameters.Add("description", description);
            }

            return parameters;
        }

        public override string ToString()
        {
            return string.Format("ShareData: URL: {0}, name: {1}, image: {2}, caption: {3}, desc: {4}", link, name, picture, caption, description);
        }
    }

    public static void Initialize()
    {
        
    }

    public static void FacebookShare(ShareData shareData)
    {
        
    }

    public static void LogEvent(string name, Dictionary<string, string> dictionary = null)
    {
        
    }
}
