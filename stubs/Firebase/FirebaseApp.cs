// Stand-in for the Firebase SDK's app object (Firebase.FirebaseApp): one default app, nothing to connect to.
using System;

namespace Firebase
{
	public sealed class FirebaseApp : IDisposable
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

		public void Dispose() { }
	}
}
