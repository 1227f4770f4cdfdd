/*
 * Drives the VK JavaScript API in the hosting web page from Unity by building script text and
 * running it with Application.ExternalEval. Each method fills a template by replacing placeholder
 * words with values passed through Quote, so caller text lands in the script as single-quoted
 * literals. Replies come back when the page script calls SendMessage with GameObjName and the
 * callback name the caller gave, carrying one string. Api and GetParams append ObjToXml's script,
 * which turns reply objects into XML text.
 */
using UnityEngine;

namespace VK.Core
{
    /// <summary>
    /// Keeps no state but GameObjName; the void methods return nothing themselves, and any reply
    /// arrives only through SendMessage.
    /// </summary>
    public static class JSCore
    {
        /// <summary>
        /// Each script passes this name as SendMessage's first argument, read when the script is
        /// built, so a change applies only to later calls.
        /// </summary>
        public static string GameObjName = "Communicator";

        /// <summary>
        /// Turns a C# string into a single-quoted JavaScript literal: O'Neil becomes 'O\'Neil' and
        /// a line break becomes \n, so the value cannot end the literal early; null gives ''.
        /// </summary>
        private static string Quote(string value)
        {
            if (value == null) return "''";
            // Backslashes are doubled first; done after the quote replacement, it would turn \'
            // into \\' and the quote would close the literal.
            return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n") + "'";
        }

        /// <summary>
        /// The function given to VK.init sends an empty message to callback when called; an empty
        /// or null callback becomes '', whose length is 0, so nothing is sent.
        /// </summary>
        public static void Init(string callback)
        {
            Application.ExternalEval(@"VK.init(function() 
                                    { 
                                        if (Callback.length != 0) 
                                             SendMessage(GameObjName, Callback, ''); 
                                    });
                                    ".Replace("GameObjName", Quote(GameObjName))
                                     .Replace("Callback", Quote(callback)));
        }

        /// <summary>
        /// Defines and immediately calls a helper that hands each of Params on as one argument,
        /// commas and all. An empty string is still one argument.
        /// </summary>
        public static void CallMethod(string methodName, params string[] Params)
        {
            // Member access binds before +, so only the trailing call literal goes through Replace
            // and the function keeps its own parameter names. Example: CallMethod("m", "a", "b")
            // appends VKCallMethod('m', ['a', 'b']); with no Params the array is [].
            Application.ExternalEval(@"function VKCallMethod(MethodName, Params) 
                                    {  
                                        ParArray = Params;
                                        switch (ParArray.length)
                                        {
                                            case 0:
                                                VK.callMethod(MethodName);
                                                break;
                                            case 1:
                                                VK.callMethod(MethodName, ParArray[0]);
                                                break;
                                            case 2:
                                                VK.callMethod(MethodName, ParArray[0], ParArray[1]);
                                                break;
                                        } 
                                    }
                                    " + "VKCallMethod(MethodName, Params)"
                                     .Replace("MethodName", Quote(methodName))
                                     .Replace("Params", "[" + string.Join(", ", System.Array.ConvertAll(Params, Quote)) + "]"));
        }

        /// <summary>
        /// The registered function joins the arguments VK passes into one comma-separated string,
        /// so arguments 5 and 'x' reach callback as "5,x".
        /// </summary>
        public static void AddCallback(string eventName, string callback)
        {
            Application.ExternalEval(@"VK.addCallback(EventName, function() 
                                    { 
                                        var prs = '';
                                        for (var i = 0; i < arguments.length - 1; i++)
                                        {
                                            prs += arguments[i] + ',';
                                        }
                                        prs += arguments[arguments.length - 1];
                                        SendMessage(GameObjName, CallbackName, prs);
                                    });
                                    ".Replace("GameObjName", Quote(GameObjName))
                                     .Replace("EventName", Quote(eventName))
                                     .Replace("CallbackName", Quote(callback)));
        }

        /// <summary>
        /// The function passed here is newly built on each call, so it is a different function
        /// object from the one AddCallback registered.
        /// </summary>
        public static void RemoveCallback(string eventName, string callback)
        {
            Application.ExternalEval(@"VK.removeCallback(EventName, function() 
                                    { 
                                        SendMessage(GameObjName, CallbackName, ''); 
                                    });
                                    ".Replace("GameObjName", Quote(GameObjName))
                                     .Replace("EventName", Quote(eventName))
                                     .Replace("CallbackName", Quote(callback)));
        }

        /// <summary>
        /// Params has the form "key:value;key:value". Only the first colon separates, so
        /// "time:12:30" gives time = "12:30"; a value written with Escape gets its ';' and '%'
        /// back. The reply reaches the callback as XML rooted at
        /// &lt;response&gt; with nesting, or at &lt;error&gt; without it.
        /// </summary>
        public static void Api(string methodName, string Params, string callback)
        {
            // Only the VKAPI(...) call line goes through the later Replace calls; GameObjName is
            // replaced inside the function body. ObjToXml's script follows that call, so toXml is
            // assigned after VKAPI returns and the reply handler relies on running later. Values
            // decode %3B before %25: Escape("50%;") gives "50%25%3B", then "50%25;", then "50%;".
            // A pair without a colon leaves its value undefined and skips decoding. A scalar reply
            // 5 arrives as <response>5</response>; an error keeps only scalar fields, as
            // attributes.
            Application.ExternalEval(@"function VKAPI(MethodName, Params, Callback) 
                                    {  
                                        var Pars = new Object();
                                        var KVPairs = new Array();
                                        KVPairs = Params.split(';');
                                        for (var i = 0; i < KVPairs.length; i++)
                                        {
                                            var KVArr = new Array();
                                            KVArr = KVPairs[i].split(':');
                                            Pars[KVArr[0]] = KVArr[1];
                                            for (var q = 2; q < KVArr.length; q++)
                                                Pars[KVArr[0]] += ':' + KVArr[q];
                                            if (Pars[KVArr[0]] !== undefined)
                                                Pars[KVArr[0]] = Pars[KVArr[0]].replace(/%3B/g, ';').replace(/%25/g, '%');
                                        }
                                        VK.api(MethodName, Pars, function(data) 
                                        { 
                                            if (data.response !== undefined)
                                                var resp = (typeof data.response == 'object' && data.response != null) ? data.response.toXml('response', true) : '<response>' + String(data.response).toXml() + '</response>';
                                            else
                                                var resp = data.error.toXml('error', false);
                                            SendMessage(GameObjName, Callback, resp); 
                                        });
                                    }
                                    ".Replace("GameObjName", Quote(GameObjName))
                                     + "VKAPI(MethodName, Params, Callback);"
                                     .Replace("MethodName", Quote(methodName))
                                     .Replace("Params", Quote(Params))
                                     .Replace("Callback", Quote(callback)) + ObjToXml());
        }

        /// <summary>
        /// Writes a text value for Api's Params: '%' and ';' go as "%25" and "%3B", so a ';' in
        /// the text does not end its pair. Null is written as empty.
        /// </summary>
        public static string Escape(string value)
        {
            // '%' goes first so the '%' in "%3B" is not escaped again: "a;b" gives "a%3Bb", while
            // the reverse order would give "a%253Bb".
            return (value ?? "").Replace("%", "%25").Replace(";", "%3B");
        }

        /// <summary>
        /// Sends one message per query-string parameter as key=value: "?a=1&amp;b=2" gives "a=1"
        /// then "b=2". Values are not URL-decoded, a repeated key keeps its last value, and a key
        /// without '=' arrives as "key=undefined".
        /// </summary>
        public static void GetParams(string callback)
        {
            // The for-in loop also lists enumerable properties inherited by the array, so it skips
            // toXml, which an earlier Api or GetParams call may have put on Object.prototype; this
            // call's own copy is appended after the loop.
            Application.ExternalEval(@"var tmp = new Array();
                                    var tmp2 = new Array();
                                    var param = new Array();
                                    var get = location.search;
                                    if (get != '')
                                    {
                                        tmp = (get.substr(1)).split('&');
                                        for (var i = 0; i < tmp.length; i++)
                                        {
                                             tmp2 = tmp[i].split('=');
                                             param[tmp2[0]] = tmp2[1];
                                        }
                                    }
                                    for (i2 in param)
                                    {
                                        if (i2 == 'toXml') continue;
                                        SendMessage(GameObjName, Callback, i2 + '=' + param[i2]);
                                    }
                                    ".Replace("GameObjName", Quote(GameObjName))
                                    .Replace("Callback", Quote(callback)) + ObjToXml());
        }

        /// <summary>
        /// Returns script text, not XML; running it assigns the toXml methods that Api's reply
        /// handler calls.
        /// </summary>
        public static string ObjToXml()
        {
            // Object toXml writes scalar own properties as attributes and, only when nesting is
            // true, non-null child objects as elements; functions and names starting with '_' are
            // dropped. Array entries become <item> elements. Example: {uid: 5, name:
            // 'A&B'}.toXml('response', true) gives <response uid="5" name="A&amp;B"/>. String
            // toXml replaces '&' first so the entities it adds are not escaped again. Each doubled
            // quote is the verbatim string's way of writing one double quote.
            return @"Object.prototype.toXml = function(t, nesting)
                    {
                        var sa = new Array(''), se = new Array(''), isArr = this instanceof Array;
                        if (!t) t = this._tagName || 'object';
                        for (var i in this) 
                            if (this.hasOwnProperty(i) && i.charAt(0) != '_') {
                                var v = this[i];
                                switch (typeof v) {
                                    case 'undefined':
                                    case 'function':
                                    case 'unknown': break;
                                    case 'object': if (v != null && nesting) se.push(v.toXml(isArr ? null : i, true)); break;
                                    case 'string': v = v.toXml();
                                    default: if (isArr) se.push('<item>' + v + '</item>'); else sa.push(' ' + i + '=""' + v + '""');
                                }
                            }
                        var s = se.join('\r\n');
                        return '<' + t + sa.join('') + ((s != '') ? '>' + s + '\r\n' + '</' + t + '>' : '/>');
                    };
                    
                    String.prototype.toXml = function()
                    {
                        return this.replace(/&/g, '&amp;').
                            replace(/</g, '&lt;').replace(/>/g, '&gt;').
                            replace(/\'/g, '&apos;').replace(/""/g, '&quot;');
                    };";
        }
    }
}
