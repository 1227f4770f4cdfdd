/*
 * Forwards analytics calls from the IStatistic interface to Firebase Analytics. The constructor
 * takes the default Firebase app and switches collection on. Every reporting method first checks
 * that app is set and returns silently if it is not. Event overloads use the action string as the
 * Firebase event name and build an array of Parameter objects from the caller's key/value pairs, a
 * "CategoryEvent" entry and, for money events, value and currency. Screen overloads store the
 * screen name in cacheGameScreen before setting it as the current screen, and CloseApp disposes
 * the app.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using StatisticHoover;


namespace Assets
{
    public class FirebaseStatistic : IStatistic
    {
        /// <summary>
        /// Set once in the constructor. While it is null, each reporting method returns without
        /// logging anything.
        /// </summary>
        Firebase.FirebaseApp app;
        LogTrack trackLog;
        /// <summary>
        /// Holds the name from the most recent ScreenEvent call. Each overload overwrites it before
        /// reporting the screen.
        /// </summary>
        string cacheGameScreen;

        public FirebaseStatistic()
        {
            // Reading DefaultInstance gives the shared default Firebase app, which the null checks
            // in the other methods rely on.
            app = Firebase.FirebaseApp.DefaultInstance;
            // Collection is enabled here, so events and properties logged afterwards are recorded.
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        }

        public void SetURL(string url)
        {

        }

        public void UserProperty(string nameProperty, string valueProperty)
        {
            if (app == null)
            {
                return;
            }

            FirebaseAnalytics.SetUserProperty(nameProperty, valueProperty);
        }

        public void User(string userID, int userGender, int userBirthYear)
        {
        }

        public void ActionEvent(CategoryEvent category, string action)
        {
            if (app == null)
            {
                return;
            }

            // The category travels as a string parameter. For example, category Game with action
            // "win" logs event "win" with CategoryEvent="Game".
            FirebaseAnalytics.LogEvent(action, new Parameter[]{
                new Parameter("CategoryEvent", category.ToString())
            });
        }

        public void ActionEvent(CategoryEvent category, string action, string label)
        {
            if (app == null)
            {
                return;
            }

            // The label is sent as a second string parameter next to the category.
            FirebaseAnalytics.LogEvent(action, new Parameter[]{
                new Parameter("CategoryEvent", category.ToString()) ,
                new Parameter("Label", label) ,
            });
        }

        public void ActionEvent(CategoryEvent category, string action, Dictionary<string, object> label)
        {
            if (app == null)
            {
                return;
            }

            var labelList = new List<Parameter>();
            foreach (var item in label)
            {
                // Each value is converted to double, so boxed ints and floats are accepted.
                // A null label dictionary throws here, since this overload has no null branch.
                labelList.Add(new Parameter(item.Key, System.Convert.ToDouble(item.Value)));
            }
            // The category is appended after the converted values, the same order the
            // string-dictionary overloads use.
            labelList.Add(new Parameter("CategoryEvent", category.ToString()));
            FirebaseAnalytics.LogEvent(action, labelList.ToArray());
        }

        public void ActionEvent(CategoryEvent category, string action, Dictionary<string, string> label)
        {
            if (app == null)
            {
                return;
            }

            // When the dictionary is null, the bare event is logged with no parameters, so the
            // category is not sent in that case.
            if (label != null)
            {
                var labelList = new List<Parameter>();
                foreach (var item in label)
                {
                    labelList.Add(new Parameter(item.Key, item.Value));
                }
                labelList.Add(new Parameter("CategoryEvent", category.ToString()));
                FirebaseAnalytics.LogEvent(action, labelList.ToArray());
            }
            else
            {
                FirebaseAnalytics.LogEvent(action);
            }
        }

        public void ActionEvent(CategoryEvent category, string action, float valueAmount, string currency, Dictionary<string, string> labels = null)
        {
            if (app == null)
            {
                return;
            }

            if (labels != null)
            {
                var labelList = new List<Parameter>();
                foreach (var item in labels)
                {
                    labelList.Add(new Parameter(item.Key, item.Value));
                }
                labelList.Add(new Parameter("CategoryEvent", category.ToString()));
                // Value and currency use the FirebaseAnalytics constant parameter names rather
                // than custom keys.
                labelList.Add(new Parameter(FirebaseAnalytics.ParameterValue, valueAmount));
                labelList.Add(new Parameter(FirebaseAnalytics.ParameterCurrency, currency));
                FirebaseAnalytics.LogEvent(action, labelList.ToArray());
            }
            else
            {
                // With no labels, only value and currency are attached and the category is
                // omitted.
                FirebaseAnalytics.LogEvent(action, new Parameter[] { new Parameter(FirebaseAnalytics.ParameterValue, valueAmount), new Parameter(FirebaseAnalytics.ParameterCurrency, currency) });
            }
        }

        public void TransactionEvent(string id, string affiletion, float revenue, float shipping = 0, float tax = 0, string currencyCode = "RUB")
        {
            if (app == null)
            {
                return;
            }

            // The floats are widened to double, and revenue is sent under the price parameter. For
            // example, TransactionEvent("42", "shop", 99.5f) sends shipping 0, tax 0, currency
            // "RUB" and price 99.5.
            var labelList = new List<Parameter>();
            labelList.Add(new Parameter(FirebaseAnalytics.ParameterTransactionId, id));
            labelList.Add(new Parameter(FirebaseAnalytics.ParameterAffiliation, affiletion));
            labelList.Add(new Parameter(FirebaseAnalytics.ParameterShipping, (double)shipping));
            labelList.Add(new Parameter(FirebaseAnalytics.ParameterTax, (double)tax));
            labelList.Add(new Parameter(FirebaseAnalytics.ParameterCurrency, currencyCode));
            labelList.Add(new Parameter(FirebaseAnalytics.ParameterPrice, (double)revenue));

            // The event name is Firebase's predefined e-commerce purchase constant, not a
            // caller-chosen action.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase, labelList.ToArray());
        }

        #region Методы фиксирующие посещения в приложении
        public void ScreenEvent(string gameScreen, Dictionary<string, string> label)
        {
            if (app == null)
            {
                return;
            }

            cacheGameScreen = gameScreen;
            // The screen class is the screen name with "Class" appended, so "Menu" is reported
            // with class "MenuClass".
            FirebaseAnalytics.SetCurrentScreen(cacheGameScreen, cacheGameScreen + "Class");
        }

        public void ScreenEvent(System.Enum gameScreen)
        {
            if (app == null)
            {
                return;
            }

            cacheGameScreen = gameScreen.ToString();
            // The enum member's name becomes the screen name, and null is passed as the screen
            // class.
            FirebaseAnalytics.SetCurrentScreen(cacheGameScreen, null);
        }

        public void ScreenEvent(System.Enum gameScreen, string step)
        {
            if (app == null)
            {
                return;
            }

            cacheGameScreen = gameScreen.ToString();
            FirebaseAnalytics.SetCurrentScreen(cacheGameScreen, null);
        }

        public void ScreenEvent(System.Enum gameScreen, float data)
        {
            if (app == null)
            {
                return;
            }

            cacheGameScreen = gameScreen.ToString();
            FirebaseAnalytics.SetCurrentScreen(cacheGameScreen, null);
        }

        public void ScreenEvent(System.Enum gameScreen, string step, float data)
        {
            if (app == null)
            {
                return;
            }

            cacheGameScreen = gameScreen.ToString();
            FirebaseAnalytics.SetCurrentScreen(cacheGameScreen, null);
        }
        #endregion

        public void LogEvent(bool isException, string message)
        {
            if (app == null)
            {
                return;
            }

            // The message itself is used as the event name. The isException flag does not change
            // what is sent.
            FirebaseAnalytics.LogEvent(message);
        }

        public void SendSystemInfo()
        {

        }

        public void CloseApp()
        {
            if (app == null)
            {
                return;
            }

            // Disposes the Firebase app obtained in the constructor. The app field still holds its
            // reference afterwards.
            app.Dispose();
        }
    }
}
