/*
 * Runs delayed calls and SendMessage messages from one static queue, each entry stored with a due
 * time on scaled game time. Any enabled instance's LateUpdate fires every due entry and removes
 * it. At least one instance must therefore exist for anything to run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProcessDelay : MonoBehaviour {

	#region STATIC

	class DelayObj
	{
		public float time;

		public bool Proc() 
		{
            // Uses Time.time, so a timeScale of 0 holds entries back.
            if( TimeGame >= time )
			{
				OnComplete();
				return true;
			}
			return false;
		}

		protected virtual void OnComplete(){}
	}

	class MsgObj : DelayObj 
	{
		public string msg;
		public GameObject target;
		public object param;
    
		protected override void OnComplete() 
		{
			// A destroyed target compares equal to null in Unity, so its message is dropped.
			if( target == null )
                return;
			
			if ( param != null ) 
			{
				target.SendMessage( msg, param, SendMessageOptions.DontRequireReceiver );
			} 
			else 
			{
				target.SendMessage( msg, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	class CallObj : DelayObj 
	{
		public System.Action callback;

		protected override void OnComplete() 
		{
			callback();
		}
	}

	class CallObjParam<T> : DelayObj 
	{
		public System.Action<T> callback;
		public T param;
        
		protected override void OnComplete() 
		{
			callback( param );
		}
	}
		
	static List<DelayObj> _objs = new List<DelayObj>(){ Capacity = 10 };
	static bool _isUpdate = false;

    public static float TimeGame
    {
        get { return Time.time; }
    }
	#endregion

    void LateUpdate()
    {        
        // Entries added during this pass are reached in the same pass, so a zero delay can fire in
        // that frame.
        for( int i = 0; i < _objs.Count; ++i )
        {
            if( _objs[i].Proc() )
            {
                // The check covers a callback that cleared the queue, and i-- keeps the next entry
                // from being skipped after a removal.
                if( i < _objs.Count )
                    _objs.RemoveAt( i-- );
            }
        }
    }

    // STATIC
    public static void Clear()
    {
		_objs.Clear();
	}

	public static void Send( GameObject target, string msg, float delay, object param = null )
	{
		_objs.Add( new MsgObj
		{
			target = target,
            time = TimeGame + delay,
			msg = msg,
			param = param
		} );
	}

	public static void Cell( System.Action callback, float delay )
	{
		_objs.Add( new CallObj
		{
			callback = callback,
            time = TimeGame + delay
		} );
	}

	public static void Cell<T>( System.Action<T> callback, float delay, T param )
	{
		_objs.Add( new CallObjParam<T>
		{
			callback = callback,
            time = TimeGame + delay,
			param = param
		} );
	}
}
