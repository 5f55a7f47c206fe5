/*
 * Wraps P31Prefs to save and load strings, ints, floats and bools under string keys. Bools are
 * stored as the ints 1 and 0. addToValue and subtractFromValue read the stored number, change it
 * and write it back. deleteAllData removes every P31Prefs entry, then calls PlayerPrefs.Save.
 */
using UnityEngine;

public static class SaveManager
{

	static public void saveValue( string _key, string _value, bool ignorePrefix = false )
	{
		P31Prefs.setString( _key, _value );
	}
	
	static public void saveValue( string _key, int _value )
	{
		P31Prefs.setInt( _key, _value );
	}
	
	static public void saveValue( string _key, float _value )
	{
		P31Prefs.setFloat( _key, _value );
	}
	
	static public void saveValue( string _key, bool _value )
	{
		if (_value)
		{
			saveValue( _key, 1 );
		}
		else
		{
			saveValue( _key, 0 );
		}
	}
	
	static public void addToValue( string _key, int _value )
	{
		// For example, a stored 5 with a value of 3 becomes 8.
		saveValue( _key, loadValueInt( _key ) + _value );
	}
	
	static public void addToValue( string _key, float _value )
	{
		saveValue( _key, loadValueFloat( _key ) + _value );
	}
	
	static public void subtractFromValue( string _key, int _value )
	{
		saveValue( _key, loadValueInt( _key ) - _value );
	}
	
	static public void subtractFromValue( string _key, float _value )
	{
		saveValue( _key, loadValueFloat( _key ) - _value );
	}
	
	static public string loadValueString( string _key, bool ignorePrefix = false )
	{
		return P31Prefs.getString( _key );
	}
	
	static public int loadValueInt( string _key )
	{
		return P31Prefs.getInt( _key );
	}
	
	static public float loadValueFloat( string _key )
	{
		return P31Prefs.getFloat( _key );
	}
	
	static public bool loadValueBool( string _key )
	{
		// Any positive number counts as true: 2 reads as true, while 0 or -1 read as false.
		if (loadValueInt( _key ) > 0)
		{
			return true;
		}
		
		return false;
	}
	
	static public void deleteAllData()
	{
		P31Prefs.removeAll();
		PlayerPrefs.Save();
	}
}
