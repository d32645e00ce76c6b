using System.Collections;
using Assets.CyneTec.Unity3D.Application;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    /// <summary>
    /// The news notice: a notification {"id", "text", "image", "url"} read from the news server, where
    /// "image" is a file beside it. Each notification is shown once (its id is kept in PlayerPrefs).
    /// </summary>
    public class NewsHelper : NotifyBase
    {
        private const string ShownKey = "News.ShownId";
        private static readonly NewsHelper _instance = new NewsHelper();
        private string _id;
        private string _text;
        private string _link;

        public static NewsHelper Instance { get { return _instance; } }

        public Texture Image { get; private set; }

        public IEnumerator FetchNotification(string url, ApplicationBase application)
        {
            var loader = new WWW(url);
            yield return loader;
            if (!string.IsNullOrEmpty(loader.error))
            {
                Debug.Log("News: none (" + loader.error + ")");
                yield break;
            }
            var json = JSONObject.Parse(loader.text);
            _id = json.GetString("id");
            _text = json.GetString("text");
            _link = json.GetString("url");
            application.BackgroundLoadImage(url.Substring(0, url.LastIndexOf('/') + 1) + json.GetString("image"), texture => Image = texture);
        }

        /// <summary>
        /// Holds once the notification and its image have arrived, until it is shown.
        /// </summary>
        public override bool CanShow()
        {
            return Image != null && PlayerPrefs.GetString(ShownKey) != _id;
        }

        public override void Show()
        {
            PlayerPrefs.SetString(ShownKey, _id);
            PlayerPrefs.Save();
            Debug.Log("News: " + _text + " [image " + Image.width + "x" + Image.height + "] " + _link);
        }
    }
}
