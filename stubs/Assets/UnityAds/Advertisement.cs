// Stand-in for the Unity Ads API (UnityEngine.Advertisements): no ad is ready unless a test sets Ready; Show records
// the request, and EndShow(result) is the shown ad closing, which reports its result to the options' callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool Ready;
        /// <summary>The ads shown, in order: "Show" the default placement, "Show &lt;placement&gt;" a placement with options.</summary>
        public static List<string> Shown = new List<string>();
        static Action<ShowResult> showing;

        public static bool IsReady() => Ready;
        public static bool IsReady(string placementId) => Ready;
        public static void Show() => Shown.Add("Show");
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Shown.Add("Show " + placementId);
            showing = showOptions.resultCallback;
        }

        public static void EndShow(ShowResult result)
        {
            var callback = showing;
            showing = null;
            callback?.Invoke(result);
        }
    }
}
