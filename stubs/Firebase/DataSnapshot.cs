// Stand-in for Firebase's DataSnapshot: a copy of the data at a location.
namespace Firebase.Database
{
	public class DataSnapshot
	{
		internal DataSnapshot(string key, object value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; private set; }

		// a map is a Dictionary<string, object>; null when there is no data
		public object Value { get; private set; }
	}
}
