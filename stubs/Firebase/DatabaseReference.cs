// Stand-in for Firebase's DatabaseReference: a location in the in-memory tree.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class DatabaseReference : Query
	{
		internal DatabaseReference(FirebaseDatabase database, string[] path) : base(database, path, null)
		{
		}

		public DatabaseReference Child(string pathString)
		{
			return new DatabaseReference(database, path.Concat(FirebaseDatabase.Split(pathString)).ToArray());
		}

		// each key is a path below this location whose value is replaced
		public Task UpdateChildrenAsync(IDictionary<string, object> update)
		{
			var written = new List<string[]>();
			foreach (var pair in update)
			{
				var full = path.Concat(FirebaseDatabase.Split(pair.Key)).ToArray();
				database.Set(full, pair.Value);
				written.Add(full);
			}
			database.Changed(written);
			return Task.CompletedTask;
		}
	}
}
