/*
 * Plays named sound effects as one-shots on a single AudioSource, reached through the static inst.
 * Awake indexes single clips by asset name and groups by their name. GetClip prefers a group and
 * picks one of its clips at random. Play lets each clip start at most once per frame, using a
 * count table that LateUpdate empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public static Sounds inst{ get; private set; }

	[SerializeField] 
	private AudioSource audioSource;

	[SerializeField] 
	private AudioClip[] audioClips;

	[SerializeField]
	Group[] groups;

	[System.Serializable]
	class Group
	{
		public string name = string.Empty;
		public List<AudioClip> audioClips = new List<AudioClip>();
	}

	Dictionary<string, List<AudioClip>> dicGroups = new Dictionary<string, List<AudioClip>>();
	Dictionary<string, AudioClip> dicClips = new Dictionary<string, AudioClip>();

	void Awake()
	{
		// Only the first instance registers and builds the tables.
		if( inst != null )
			return;
		
		inst = this;

		if( audioSource == null )		
			audioSource = GetComponent<AudioSource>();

		foreach( var item in audioClips )
		{
			if( item )
			{
				// Dictionary.Add throws on a repeated name, which stops the rest of Awake.
				dicClips.Add( item.name, item );
			}
			else
			{
				Debug.LogError( "clip == null" );
			}
		}

		foreach( var item in groups )
		{
			dicGroups.Add( item.name, item.audioClips );
		}
	}

	public static AudioClip ReplaceFromFile( AudioClip clip )
	{		
		return clip;
	}

	Dictionary<AudioClip,int> _cachCount = new Dictionary<AudioClip, int>();

    void LateUpdate()
    {
        _cachCount.Clear();
    }

    List<AudioClip> GetList( string nameClip )
	{		
		List<AudioClip> list = null;

		if( dicGroups.TryGetValue( nameClip, out list ) )
		{
			return list;
		}

		return null;
	}

	public AudioClip GetClip( string clipName )
	{
		List<AudioClip> list = GetList( clipName );

		// An empty or unknown group falls through to the single-clip table; null means neither
		// table has the name.
		if( list != null && list.Count > 0 )
		{			
			var clip = list[ Random.Range( 0, list.Count ) ];

			if( clip == null )
			{
				Debug.LogError( "list - clip == null " );
			}
			return clip;
		}

		AudioClip audioClip = null;

		if( dicClips.TryGetValue( clipName, out audioClip ) )
			return audioClip;

		return null;
	}	

	public void Play( AudioClip clip )
	{
		int count = 0;

		bool has = _cachCount.TryGetValue( clip, out count );

        // If Play gets the same clip twice in one frame, the first call plays and stores 1, and
        // the second finds 1 and stays silent.
        if(count < 1 && audioSource) audioSource.PlayOneShot( clip );

        if( has )
			_cachCount[ clip ] = ++count;
		else
			_cachCount.Add( clip, ++count );

	}

	public void Play( string clipName )
	{
		var clip = GetClip( clipName );
        // The check matters because the count table cannot take a null key.
        if (clip != null) Play(clip);		
	}

	public void ButtonClick()
	{
		Play( "common_click" );
	}

	public void ComicsNext()
	{
		Play( "common_click" );
	}

	public void TakePrize()
	{		
		Play( "chest_open" );
	}

    public void BuySuccess()
	{
		Play( "buy" );
    }

    public void PanelShow()
	{
		Play( "panel_open" );
	}

    public void PanelHide()
	{
		Play( "panel_close" );
	}
}
