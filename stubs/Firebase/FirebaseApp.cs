// Stand-in for Firebase's FirebaseApp: the default app, which is never connected.
namespace Firebase
{
	public class FirebaseApp
	{
		static FirebaseApp _default = new FirebaseApp();

		public static FirebaseApp DefaultInstance { get { return _default; } }
	}
}
