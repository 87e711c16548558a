// Stand-in for Firebase's editor extensions: the database URL is never contacted.
namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
		{
		}
	}
}
