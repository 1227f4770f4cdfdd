/*
 * Helpers for the WebGL build: asking the page for configuration, choosing how the player logs in,
 * and recording the browser in GameInfo. The login type comes either from the page address or from
 * a tag. When nothing matches, both fall back to Web.
 */
using CommanderData;
using Gamemaker;
using Platforms;
using UnityEngine;
using System;

namespace GameStates
{
    public class WebAppHelper
    {
        public static void GetConfigurationFromWeb(string nameGO)
        {
            // Calls the page's JavaScript function GetConfigGame with "Config" and the given
            // object name.
            Application.ExternalCall("GetConfigGame", "Config", nameGO);
        }

		/// <summary>
		/// Автоматическая идентификация источника авторизации
		/// </summary>
		public static TypeAuthorization DetectTypeAuthorization(string url)
        {
            Debug.Log("Auth detect url = " + url);
            // Outside a WebGL player the URL is ignored and Web is returned.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // Matching is a case-sensitive substring test in the order shown, so the first
                // host found anywhere in the address decides, and a null url throws.
                if (url.Contains("vk.com"))
                {
                    return TypeAuthorization.VK;
                }
                if (url.Contains("gamejolt"))
                {
                    return TypeAuthorization.GameJolt;
                }

                // The Develop fallback is checked only after the known hosts, so a matched host wins
                // even in the editor.
                if (Application.isEditor || GameInfo.developLogin)
                {
                    return TypeAuthorization.Develop;
                }
            }
            return TypeAuthorization.Web;
        }

		/// <summary>
		/// Авторизация по введенному тегу
		/// </summary>
		public static TypeAuthorization GetTypeAuthorization(string type)
        {

            // In the editor or with developLogin set, the tag is ignored and Develop is always
            // returned.
            if (Application.isEditor || GameInfo.developLogin)
            {
                return TypeAuthorization.Develop;
            }
            else
            {
                // The tag is lowercased first, so "VK" and "vk" both match; a null tag throws
                // here, and any other text falls through to Web.
                switch (type.ToLower())
                {
                    case "vk":
                        return TypeAuthorization.VK;
                    case "gamejolt":
                        return TypeAuthorization.GameJolt;
                    case "develop":
                        return TypeAuthorization.Develop;
                }
            }

            return TypeAuthorization.Web;
        }

        public static void BrowserBrand(string brend)
        {
            // Names must match exactly, case included; "Safari" is stored as Browser.Safary and
            // anything else as Unknown.
            switch (brend)
            {
                case "Firefox":
                    GameInfo.browser = Browser.Firefox;
                    break;
                case "Opera":
                    GameInfo.browser = Browser.Opera;
                    break;
                case "Chrome":
                    GameInfo.browser = Browser.Chrome;
                    break;
                case "Safari":
                    GameInfo.browser = Browser.Safary;
                    break;
                case "Edge":
                    GameInfo.browser = Browser.Edge;
                    break;
                case "IE":
                    GameInfo.browser = Browser.IE;
                    break;
                default:
                    GameInfo.browser = Browser.Unknown;
                    break;
            }
        }
    }
}
