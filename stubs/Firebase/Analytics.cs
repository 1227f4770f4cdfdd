// Stand-in for Firebase Analytics (Firebase.Analytics): events and properties are accepted and go nowhere.
namespace Firebase.Analytics
{
	public class Parameter
	{
		/// <summary>
		/// Both constructors drop name and value; Firebase's Parameter keeps them for the logged
		/// event.
		/// </summary>
		public Parameter(string name, string value) { }
		public Parameter(string name, double value) { }
	}

	public static class FirebaseAnalytics
	{
		public const string EventEcommercePurchase = "ecommerce_purchase";
		public const string ParameterAffiliation = "affiliation";
		public const string ParameterCurrency = "currency";
		public const string ParameterPrice = "price";
		public const string ParameterShipping = "shipping";
		public const string ParameterTax = "tax";
		public const string ParameterTransactionId = "transaction_id";
		public const string ParameterValue = "value";

		public static void SetAnalyticsCollectionEnabled(bool enabled) { }
		public static void SetUserProperty(string name, string property) { }
		public static void SetCurrentScreen(string screenName, string screenClass) { }
		public static void LogEvent(string name, params Parameter[] parameters) { }
	}
}
