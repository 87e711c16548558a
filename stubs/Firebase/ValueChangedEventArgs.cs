// Stand-in for Firebase's ValueChangedEventArgs.
using System;

namespace Firebase.Database
{
	public class ValueChangedEventArgs : EventArgs
	{
		internal ValueChangedEventArgs(DataSnapshot snapshot)
		{
			Snapshot = snapshot;
		}

		public DataSnapshot Snapshot { get; private set; }

		// the in-memory database never fails
		public DatabaseError DatabaseError { get; private set; }
	}
}
