// Stand-in for the ad SDK's Java class com.cloud.sdk.controls.SDKControl (not the SDK): no ads are shown.
// Banner, ad and vibration calls are noted for the host's screen; a video closes at once and says so to
// ShowAdTool's object, as the SDK's UnitySendMessage does; doExit quits the application.
using UnityEngine;

namespace com.cloud.sdk.controls
{
    public static class SDKControl
    {
        public static void bannerVISIBILITY() => Engine.Record("banner shown");

        public static void bannerGONE() => Engine.Record("banner hidden");

        public static void showAd(string type, string index)
        {
            Engine.Record("ad " + type + " " + index);
            if (type == "Video")
            {
                GameObject.Find("ShowAdTool").SendMessage("ToUnity", "VideoClose");
            }
        }

        public static void vibrations() => Engine.Record("vibrate");

        public static string yesOrNoVideo() => "1";

        public static void doExit() => Application.Quit();
    }
}
