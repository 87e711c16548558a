/*
 * Plays clips on one AudioSource in order or shuffled, keeping each clip for its repeat count of
 * passes. Play fades a clip in and records when its pass ends. LateUpdate counts passes on
 * unscaled time, queues a fade-out to finish with the last pass, and then asks SelectPlayClip for
 * the next index.
 */
using System;
using UnityEngine;
using Fx;


public class AudioPlaylist : MonoBehaviour
{
	[Serializable]
	class SoundData
	{
		/// <summary>
		/// The number of passes of this clip before switching; 0 and 1 both switch after one pass.
		/// </summary>
		public int repeat;
		public AudioClip clip;
	}

	[SerializeField]
	private AudioSource _audioSource;
	[SerializeField]
	private SoundData[] _clips;
	[SerializeField]
	private bool _shuffle;

	private int _repeatCount;
	/// <summary>
	/// The unscaled time when the current pass ends; float.MaxValue stops switching.
	/// </summary>
	private float _nextTimeSwitch;

	private int _lastIndex = -1;

	void Awake()
	{
		if( _audioSource == null )
			_audioSource = GetComponentInChildren<AudioSource>( true );
	}

	void OnEnable()
	{
		// Resetting to -1 makes sequential play restart at the first clip.
		_lastIndex = -1;
		_repeatCount = 0;
		SelectPlayClip();
	}

	void Start()
	{
		UILoadingPanel.inst.OnStartLoadScene.AddListener( FadeVolume );
	}

	void OnDestroy()
	{
		UILoadingPanel.inst.OnStartLoadScene.RemoveListener( FadeVolume );
	}

	void FadeVolume()
	{
		var proc = FxManager.GetEffectProc( gameObject );
		var vol = proc.AddEffect( new FxAudioVolume( gameObject, Params.inst.fadingSoundTimeFx ) );

		vol.from = 1;
		vol.to = 0;
	}

	public void Resume()
	{
		SelectPlayClip();
	}

	public void SelectPlayClip()
	{
		if( _clips.Length == 0 )
			return;

		enabled = true;

		int idx = 0;

		// Re-rolls until the index differs from the last one; the length check keeps a single clip
		// from looping forever.
		if( _clips.Length > 1 && _shuffle )
		{
			do
			{
				idx = UnityEngine.Random.Range( 0, _clips.Length );
			}while( _lastIndex == idx );
		}
		else
		{
			idx = _lastIndex + 1;

			if( idx >= _clips.Length )
				idx = 0;
		}

		Play( idx );
	}

	void LateUpdate()
	{
		if( Time.unscaledTime > _nextTimeSwitch 
			&& _lastIndex != -1 )
		{
			if( ++_repeatCount >= _clips[ _lastIndex ].repeat )
			{
				SelectPlayClip();
			}
			else	
			{
				_nextTimeSwitch = Time.unscaledTime + _clips[ _lastIndex ].clip.length;		
				
				// On the pass before the last, the queue waits the clip length minus the fade
				// time, then fades 1 to 0. With repeat 3, a 10 s clip and a 1 s fade, the volume
				// fades from 29 s to 30 s.
				if( _repeatCount == _clips[ _lastIndex ].repeat - 1 )
				{
					var proc = FxManager.GetEffectProc( gameObject );
					proc.AddEffect( new Effect( null, _clips[ _lastIndex ].clip.length - Params.inst.fadingSoundTimeFx ) );
					var vol = proc.AddEffect( new FxAudioVolume( gameObject, Params.inst.fadingSoundTimeFx ) );

					vol.from = 1;
					vol.to = 0;
				}
			}
		}
	}

	void Play( int index )
	{
		if( index < 0 || index >= _clips.Length )
			return;

		_repeatCount = 0;
		_lastIndex = index;

		var snd = _clips[ _lastIndex ];

		Play( snd.clip, true );

		_nextTimeSwitch = Time.unscaledTime + snd.clip.length;
	}

	public void Play( AudioClip clip, bool loop )
	{
		// Play(int) sets the real switch time after this call, so this reset must come first.
		_nextTimeSwitch = float.MaxValue;

		_audioSource.loop = loop;
		_audioSource.clip = clip;
		_audioSource.Play();

		var proc = FxManager.GetEffectProc( gameObject );
		var vol = proc.AddEffect( new FxAudioVolume( gameObject, Params.inst.fadingSoundTimeFx ) );

		vol.from = 0;
		vol.to = 1;
	}
}
