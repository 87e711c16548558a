// Stand-in for Firebase's DatabaseError.
namespace Firebase.Database
{
	public class DatabaseError
	{
		public string Message { get; private set; }
	}
}
