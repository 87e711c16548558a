// Stand-in for Firebase's Query: a location, optionally narrowed to the child with one key.
using System;
using System.Collections.Generic;

namespace Firebase.Database
{
	/// <summary>
	/// In this stub OrderByKey changes nothing, and EqualTo matches a child's key even without it,
	/// where Firebase would compare priorities.
	/// </summary>
	public class Query
	{
		internal FirebaseDatabase database;
		internal string[] path;
		internal string equalTo;

		internal Query(FirebaseDatabase database, string[] path, string equalTo)
		{
			this.database = database;
			this.path = path;
			this.equalTo = equalTo;
		}

		public event EventHandler<ValueChangedEventArgs> ValueChanged
		{
			add { database.Listen(this, value); }
			remove { database.Unlisten(this, value); }
		}

		public Query OrderByKey()
		{
			return new Query(database, path, equalTo);
		}

		// with OrderByKey: only the child with this key
		public Query EqualTo(string value)
		{
			return new Query(database, path, value);
		}

		internal DataSnapshot Snapshot()
		{
			object value = database.Get(path);
			if (equalTo != null)
			{
				var map = value as Dictionary<string, object>;
				object child;
				value = null;
				if (map != null && map.TryGetValue(equalTo, out child))
					value = new Dictionary<string, object> { { equalTo, child } };
			}
			return new DataSnapshot(path.Length > 0 ? path[path.Length - 1] : null, value);
		}
	}
}
