using UnityEngine;
using VK.Core;

namespace VK.JSApi
{
    /// <summary>
    /// This class contains Callback-functions we subscribe to!
    /// </summary>
    public static class JSEvents
    {
        /// <summary>
        /// onApplicationAdded
        /// Callback function called after user installed app.
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnApplicationAdded(ResponseCallback callback, params bool[] toDelete)
        {
            // Only the bare method name is registered, taken from text such as "Void
            // OnAdded(System.String)". A method text without '(' throws.
            string str = callback.Method.ToString().Remove(0, 5);
            // The handler is added when toDelete is omitted or its first element is false. It is
            // removed only when the first element is true; later elements are ignored.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onApplicationAdded", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onApplicationAdded", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onSettingsChanged
        /// Callback function called after user changed settings of app
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnSettingsChanged(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction as OnApplicationAdded.
            string str = callback.Method.ToString().Remove(0, 5);
            // Add or remove is decided by the first toDelete element alone, so passing true
            // unsubscribes.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onSettingsChanged", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onSettingsChanged", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onBalanceChanged
        /// Callback function called after user changed his balance by call of "ShowPaymentBox"
        /// or "ShowMerchantPaymentBox" functions.
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnBalanceChanged(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction, which expects "Void Name(...)".
            string str = callback.Method.ToString().Remove(0, 5);
            // Removal is keyed on the same event and method name that was used to add it.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onBalanceChanged", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onBalanceChanged", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onMerchantPaymentCancel
        /// Callback function called after user canceled transaction via merchant payment
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnMerchantPaymentCancel(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction; only the method name is registered.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onMerchantPaymentCancel", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onMerchantPaymentCancel", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onMerchantPaymentSuccess
        /// Callback function called after success of transaction. Result sends to XML-function as an array (math of objects).
        /// Example (from VK.com documentation):
        /// Request id -  32;
        /// Status - chargable.
        /// Response: [{"response": {"item_id": "32_chargeable"}}]
        /// Request id -  30;
        /// Status - refunded.
        /// Response [{"response": {"order_id": "2342222","app_order_id": 34}}]
        /// Request id -  50;
        /// Status - Failed.
        /// Response: [{"response": {"error_code": 11,"critical": 1}}]
        /// More detail in the documentation on site.
        /// This callback adds to initializing object. Result sends to XML-function as an array (math of objects).
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnMerchantPaymentSuccess(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction. The handler is identified by its name only.
            string str = callback.Method.ToString().Remove(0, 5);
            // Omitting toDelete subscribes; passing true unsubscribes the same name.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onMerchantPaymentSuccess", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onMerchantPaymentSuccess", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onMerchantPaymentFail
        /// Callback function called after canceled transaction or if any problems with it.
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnMerchantPaymentFail(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction as the other events.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onMerchantPaymentFail", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onMerchantPaymentFail", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onProfilePhotoSave
        /// Callback function called after user choose photo and save it from window.
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnProfilePhotoSave(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onProfilePhotoSave", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onProfilePhotoSave", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onWallPostSave
        /// Callback function called after user save data from saveWallPost();
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnWallPostSave(ResponseCallback callback, params bool[] toDelete)
        {
            // This pairs with SaveWallPost; the name is extracted as in the other events.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onWallPostSave", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onWallPostSave", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onWallPostCancel
        /// Callback function called after user closed window without save() - saveWallPost()
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnWallPostCancel(ResponseCallback callback, params bool[] toDelete)
        {
            // This pairs with SaveWallPost on the cancel path.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onWallPostCancel", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onWallPostCancel", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onWindowResized
        /// Callback function called after resize window by some mehtods.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnWindowResized(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onWindowResized", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onWindowResized", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onLocationChanged
        /// Callback function called after the address of the parent window has changed.
        /// This callback adds to initializing object.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnLocationChanged(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onLocationChanged", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onLocationChanged", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onWindowBlur
        /// Callback function called when js focus is removed from the parent window.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnWindowBlur(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onWindowBlur", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onWindowBlur", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onWindowFocus
        /// Callback function called when js focus is placed on the parent window.
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnWindowFocus(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onWindowFocus", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onWindowFocus", str.Substring(0, str.IndexOf('(')));
        }

        /// <summary>
        /// onScrollTop
        /// The event occurs when it comes to its initial position scroll. For example, if none of the external
        /// parameters are not lower than the height of the client area of the window. Used when you
        /// use auto-height. It is possible that the height of "Flash" application will grow large (transistional sate)
        /// while the changes in browser will be as follows:
        /// The initial height will be changed (the new value is given in the event)
        /// The browser window will be scrolled up (the event is generated).
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="toDelete">if need to delete callback function</param>
        public static void OnScrollTop(ResponseCallback callback, params bool[] toDelete)
        {
            // This uses the same name extraction.
            string str = callback.Method.ToString().Remove(0, 5);
            // The first toDelete element chooses between adding and removing.
            if (toDelete.Length == 0 || (toDelete.Length != 0 && toDelete[0] == false))
                JSCore.AddCallback("onScrollTop", str.Substring(0, str.IndexOf('(')));
            else
                JSCore.RemoveCallback("onScrollTop", str.Substring(0, str.IndexOf('(')));
        }
    }
}
