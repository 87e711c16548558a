/*
 * Loads the LocalizationText resource as XML and serves strings for one active language code. The
 * static constructor reads the language list first, then picks a code from the system language.
 * Setting Language rebuilds the key table and raises OnChangeLanguage, and lookups build the table
 * lazily when it is empty.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	public static event Action OnChangeLanguage;

	static string[] _languages = null;
	static IDictionary<String, String> _content = new Dictionary<string, string>();
	static string _language = "EN";

	static Localization()
	{
		LoadLanguages();

		switch (Application.systemLanguage)
		{
			case SystemLanguage.Russian:			
				Language = "RU";
				break;

			case SystemLanguage.German:			
				Language = "DE";
				break;

			case SystemLanguage.Spanish:			
				Language = "ES";
				break;
		}
	}

	public static string Language
	{
		get 
		{ 
			return _language;
		}

		set
		{            
			// Codes missing from the XML list are ignored, so a Russian system stays on EN if RU
			// is not listed.
			if( !HasLanguage( value ) )
				return;

            if( _language != value )
			{
				_language = value;

				CreateContent();
            
				if( OnChangeLanguage != null )
					OnChangeLanguage();
			}
		}
	}

	public static bool HasLanguage( string lan )
	{
		foreach( var item in _languages )
			if( item == lan )
				return true;

		return false;
	}

	public static string GetText( string key )
	{
		var result = string.Empty;

		// An unknown key returns the key itself, so missing text shows up as its key.
		if( Content.TryGetValue( key, out result ) == false )
			return key;
		
		return result;	
	}

	public static bool TryGetText( string key, out string result )
	{		
		return Content.TryGetValue( key, out result );
	}

	public static bool ContainsKey( string key )
	{
		return Content.ContainsKey( key );
	}

	public static void NextLanguage()
	{
		int idx = 0;

		for( int i = 0; i < _languages.Length; ++i )		
			if( Language == _languages[i] )
			{
				idx = i;
				break;
			}

		// Cycles with wraparound: with EN,RU,DE, DE moves to EN. A current code that is not in the
		// list yields the second entry.
		if( ++idx >= _languages.Length )
			idx = 0;

		Language = _languages[ idx ];
	}

	// PRIVATE

	static IDictionary<String, String> Content
	{
		get
		{
			// An empty table is rebuilt on each access, so a language with no entries reparses the
			// XML on every lookup.
			if( _content == null || _content.Count == 0 )
			{
				CreateContent();
			}

			return _content;
		}
	}

	static IDictionary<String, String> GetContent()
	{
		if( _content == null || _content.Count == 0 )
		{
			CreateContent();
        }

		return _content;
	}

	static void AddContent( XmlNode xNode )
	{	
		foreach ( XmlNode textChild in xNode.ChildNodes )
		{
			//Only go forward if we have cought the TextKey
			if (textChild.LocalName != "TextKey")
				continue;
			string key_name = textChild.Attributes.GetNamedItem("name").Value;
			string value = string.Empty;

			//Colecting all the languages
			foreach (XmlNode langChild in textChild)
			{
				//Only go forward if matches our wanted lang.
				if (langChild.LocalName != _language)
					continue;
				value = langChild.InnerText;

				// A repeated key stores an error text in place of its value, and an empty text
				// becomes a placeholder.
				if (_content.ContainsKey(key_name))
			{
					_content.Remove(key_name);
					_content.Add(key_name, key_name + " has been found multiple times in the XML allowed only once!");
				}
				else
				{
					_content.Add(key_name, !string.IsNullOrEmpty(value ) ? value : ( "No Text for " + key_name + " found") );
			}
				break;
			}
		}
	}

	static void CreateContent()
	{
		var doc = new XmlDocument();
		doc.XmlResolver = null;

		doc.LoadXml( Resources.Load("LocalizationText").ToString() );

		if (doc == null)
		{
			Console.WriteLine ("Couldnt Load Xml");
			return;
		}

		if( _content != null )	
			_content.Clear();

		// Taken by position: the first child of the document's second top-level node holds the
		// TextKey entries.
		XmlNode rootElement  = doc.ChildNodes.Item(1).ChildNodes.Item(0);

		AddContent( rootElement );
	}

	static void LoadLanguages()
	{
		var doc = new XmlDocument();
		doc.XmlResolver = null;

		doc.LoadXml( Resources.Load("LocalizationText").ToString() );

		if (doc == null)
		{
			Console.WriteLine ("Couldnt Load Xml");
			return;
		}

		XmlNode rootElement  = doc.ChildNodes.Item(1).ChildNodes.Item(0);

		string attrLang = rootElement.Attributes[0].Value;

		// No trimming is done, so "EN, RU" gives a second code of " RU".
		_languages = attrLang.Split( ',' );
	}
}
