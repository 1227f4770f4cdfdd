using UnityEngine;
using VK.Core;

namespace VK.JSApi
{
    /// <summary>
    /// Allows for the VKInterface js-library functions to be called
    /// E.g: VK.ShowInstallBox() = JSApi.ShowInstallBox()
    /// </summary>
    public static class JSApi
    {
        /// <summary>
        /// The method called raises the settings-adding window.
        /// The user sees the settings bar with the list of notification types that the user may allow or deny.
        /// After the user provides or changes the permission information, the user gets back to the application window;
        /// if the user keeps an iframe, the page is reloaded,
        /// otherwise the "onApplicationAdded" call-back is invoked in the parent window.
        /// So that the application is able to determine whether the user has closed
        /// the window without changing the settings.
        /// </summary>
        public static void ShowInstallBox()
        {
            // An empty argument string means the dialog opens with no parameters.
            JSCore.CallMethod("showInstallBox", "");
        }

        /// <summary>
        /// The method called raises the settings-adding window.
        /// The user sees the settings bar with the list of notification types that the user may allow or deny.
        /// After the user provides or changes the permission information, the user gets back to the application window;
        /// The Window is not closed
        /// </summary>
        public static void ShowSettingsBox(SBSettings settings)
        {
            // The enum is sent as its numeric value, not its name. A combined flags value
            // therefore travels as one summed number.
            JSCore.CallMethod("showSettingsBox", ((int)settings).ToString());
        }

        /// <summary>
        /// This method calls up the invitation of gifts confirmation window.
        /// </summary>
        public static void ShowInviteBox()
        {
            JSCore.CallMethod("showInviteBox", "");
        }

        /// <summary>
        /// This method calls up the votes transaction confirmation window.
        /// </summary>
        /// <param name="votes">Amount of the transaction.</param>
        public static void ShowPaymentBox(int votes)
        {
            // The amount is sent as plain decimal text. No range check happens here.
            JSCore.CallMethod("showPaymentBox", votes.ToString());
        }

        /// <summary>
        /// This method calls up the confirmation window of a transaction via merchant interface.
        /// To return the result in a callback set the required functions using "VKJSEvent.OnMerchantPaymentSuccess"
        /// and "VKJSEvent.OnMerchantPaymentFail".
        /// </summary>
        /// <param name="Params">Payment parameters (string).
        /// E.g: "item:some_item_id;item_id:5;key1:value1"</param>
        public static void ShowMerchantPaymentBox(string Params)
        {
            // The inline JS splits Params on ';' and then on ':', keeping only KVArr[1]. So
            // "k:a:b" becomes k = "a", and a pair with no ':' gets undefined.
            Application.ExternalEval(
                "function VKSMPB(Params)                                   {                                                         var Pars = new Object();                                  var KVPairs = new Array();                                KVPairs = Params.split(';');                              for (var i = 0; i < KVPairs.length; i++)                  {                                                         var KVArr = new Array();                              KVArr = KVPairs[i].split(':');                        Pars[KVArr[0]] = KVArr[1];                            }                                                         VK.showMerchantPaymentBox(Pars);  }                       " +
                "VKSMPB(Params);                                           ".Replace("Params", "'" + (Params ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r") + "'") + JSCore.ObjToXml());
        }

        /// <summary>
        /// The method called raises the avatar change window.
        /// To return the result in a callback, set the required functions with the 'JSEvent.OnProfilePhotoSave'
        /// method included into the initialization object.
        /// The photo that has been uploaded and instantly saved is available in a callback and a new option is not
        /// returned by the 'users.getProfiles' server-side method.
        /// </summary>
        public static void ShowProfilePhotoBox(string hash)
        {
            // hash is passed through unchanged as the single argument.
            JSCore.CallMethod("showProfilePhotoBox", hash);
        }

        /// <summary>
        /// This method raises the window to confirm posting to the Wall of user application.
        /// Work out this method with 2 callback - "OnWallPostSave" and "OnWallPostCancel"
        /// onWallPostSave - when user saved data
        /// onWallPostCancel - when user closed the window
        /// </summary>
        public static void SaveWallPost(string hash)
        {
            // The outcome arrives through the OnWallPostSave or OnWallPostCancel subscriptions,
            // not through a return value.
            JSCore.CallMethod("saveWallPost", hash);
        }

        /// <summary>
        /// The "ResizeWindow()" method resizes the application window to be the "height" parameter in pixels.
        /// </summary>
        /// <param name="width">New width of the window.</param>
        /// <param name="height">New height of the window.</param>
        public static void ResizeWindow(int width, int height)
        {
            // Both values go as arguments of their own. For example, 800 and 600 become "800"
            // and "600".
            JSCore.CallMethod("resizeWindow", width.ToString(), height.ToString());
        }

        /// <summary>
        /// The ScrollWindow() method allows you to scroll up in app window to a required position at a required speed.
        /// </summary>
        /// <param name="top">Scrolling Position (in pixels).</param>
        /// <param name="speed">Scrolling speed (in milliseconds).
        /// If the "speed" takes the value of "0" there will be
        ///     the smooth scrolling.
        /// </param>
        public static void ScrollWindow(int top, int speed)
        {
            // This passes the two values the same way: top 100 and speed 0 become "100" and "0".
            JSCore.CallMethod("scrollWindow", top.ToString(), speed.ToString());
        }

        /// <summary>
        /// The setTitle() method calls up the application title setup, thus the title is brought into
        /// the conformity to the application window status.
        /// </summary>
        /// <param name="title">Application title.</param>
        public static void SetTitle(string title)
        {
            // The title is passed as the single argument, commas and all.
            JSCore.CallMethod("setTitle", title);
        }

        /// <summary>
        /// If the "location" set, the "setLocation" method will change the browser address line to "location" value.
        /// If the parameter is not specified, the "setLocation" returns the complete address of the parent window
        /// and calls the "onLocationChanged" callback with the complete address of the parent window
        /// and the application URL in the address line.
        /// </summary>
        /// <param name="location"></param>
        public static void SetLocation(string location)
        {
            // An empty location is sent as "", which the page side receives as the argument.
            JSCore.CallMethod("setLocation", location);
        }

        /// <summary>
        /// Shifts the scroll bar to the beginning of the parent window.
        /// </summary>
        public static void ScrollTop()
        {
            // An empty argument string means no parameters are sent.
            JSCore.CallMethod("scrollTop", "");
        }
    }
}
