/*
 * Links rows of cached data tables to each other by reflection. The reference text comes in line
 * pairs. The first line of a pair reads "MyTable,MyField,OtherTable,OtherField". The second gives
 * one key per row of MyTable, in row order. For every distinct (OtherTable, OtherField) pair, an
 * index is built from that field's string value to the matching rows. Each MyTable row's field is
 * then set to the first match, or to an array of all matches when the field is an array.
 * LinkSoureData does this as a coroutine that yields once per referring table and advances
 * dataModule.progress; LinkSoureData2 does it in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class DataRelative
{
	/// <summary>
	/// A struct, so two keys with the same table and field names are equal as Hashtable keys, and
	/// each target index is built only once.
	/// </summary>
	private struct KeyCheckClass
	{
		public string RefToTableClassName;
		public string RefToTableClassFieldName;
	}
	
	private class FieldRefInfo
	{
		public string MyFieldName = string.Empty; 
		public string RefToTableClassName = string.Empty;
		public string RefToTableClassFieldName = string.Empty;
		/// <summary>
		/// Indexed by row position in the referring table: entry j is the key for row j.
		/// </summary>
		public string[] RefKeyValue;
	}
	
	/// <summary>
	/// Splits on line breaks. Empty text gives an empty list, and a trailing newline does not add a
	/// blank last entry.
	/// </summary>
	public static List<string> ReadLine(string text)
	{
		List<string> _LinkDataFromFrom = new List<string>();
		
		StringReader _StringReader = new StringReader(text);
		while(_StringReader.Peek() != -1)
		{
			_LinkDataFromFrom.Add(_StringReader.ReadLine()); // ReadLine()=>the next line，a row of text
		}
		_StringReader.Close();
		return _LinkDataFromFrom;
	}
	

	public static IEnumerator LinkSoureData( List<string> _ReadLineStrList, ICache cache, float progress_step )
	{
		List<string[]> _RefFieldInfo_InText = new List<string[]>();
		List<string[]> _RefKeyValue_InText = new List<string[]>();
		// Expects an even number of lines, with each field line followed by its key line.
		for(int i = 0; i < _ReadLineStrList.Count; i+= 2)
		{
			_RefFieldInfo_InText.Add(_ReadLineStrList[i].Split(','));
			_RefKeyValue_InText.Add(_ReadLineStrList[i+1].Split(','));
		}
		
		//2.解析每個各個Class的欄位，在對照決定他們之間的參照關係
		Dictionary<string, List<FieldRefInfo>> _TableClassName_FieldRefInfo = new Dictionary<string, List<FieldRefInfo>>();
		// Groups references by referring table. A line such as "A,x,B,y" adds to table A's list a
		// rule that field x takes the rows of B whose y matches.
		for(int i = 0; i < _RefFieldInfo_InText.Count; i++)
		{
			string[] _FieldStrings = _RefFieldInfo_InText[i];
			string _MyTableClassName = _FieldStrings[0];
			string _MyTableClassFieldName = _FieldStrings[1];
			string _OthersTableClassName = _FieldStrings[2];
			string _OthersTableClassFieldName = _FieldStrings[3];
			
			
			if(!_TableClassName_FieldRefInfo.ContainsKey(_MyTableClassName))
			{
				_TableClassName_FieldRefInfo.Add(_MyTableClassName, new List<FieldRefInfo>());
			}
			
			FieldRefInfo _FieldRefInfo = new FieldRefInfo();
			
			_FieldRefInfo.MyFieldName 				= _MyTableClassFieldName;
			_FieldRefInfo.RefToTableClassName 		= _OthersTableClassName;
			_FieldRefInfo.RefToTableClassFieldName	= _OthersTableClassFieldName;
			_FieldRefInfo.RefKeyValue 				= _RefKeyValue_InText[i];
			
			_TableClassName_FieldRefInfo[_MyTableClassName].Add(_FieldRefInfo);
		}
		
		// Maps each (target table, target field) pair to a Hashtable from value text to a
		// List<object> of rows.
		Hashtable _KeyCheck = new Hashtable();
		foreach(KeyValuePair<string, List<FieldRefInfo>> _TCNFRInfo_KeyValuePair in _TableClassName_FieldRefInfo)
		{
			for(int i = 0; i < _TCNFRInfo_KeyValuePair.Value.Count; i++)
			{
				KeyCheckClass _KeyCheckClass = new KeyCheckClass();
				_KeyCheckClass.RefToTableClassName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassName;
				_KeyCheckClass.RefToTableClassFieldName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassFieldName;
				
				if(_KeyCheck[_KeyCheckClass] == null)
				{
					// The cached value must be an object[] of rows, and its element type is read
					// from the first row, so the target table cannot be empty.
					object[] _OtherClassDataArray = cache.Get(_KeyCheckClass.RefToTableClassName) as object[];
					Type _OtherClassType = _OtherClassDataArray[0].GetType();
					FieldInfo _OtherClassFieldInfo = _OtherClassType.GetField(_KeyCheckClass.RefToTableClassFieldName);

					Hashtable _HashtableValueToClass = new Hashtable();
					
					for(int j = 0; j < _OtherClassDataArray.Length; j++)
					{
						// Values are compared as strings, so an int 5 in the target matches the
						// key text "5". Rows with equal values collect in one list, in table
						// order.
						string _ValueToStr = _OtherClassFieldInfo.GetValue(_OtherClassDataArray[j]).ToString();
						
						if(_HashtableValueToClass[_ValueToStr] == null)
						{
							_HashtableValueToClass.Add(_ValueToStr , new List<object>());
						}
						
						(_HashtableValueToClass[_ValueToStr] as List<object>).Add(_OtherClassDataArray[j]);
					}
					_KeyCheck.Add(_KeyCheckClass, _HashtableValueToClass);
				}
			}
		
		}
		
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		// Splits progress_step evenly over referring tables; for example, 0.3 across three tables
		// adds 0.1 after each one.
		float percent = progress_step / _TableClassName_FieldRefInfo.Count;
		foreach(KeyValuePair<string, List<FieldRefInfo>> _TCNFRInfo_KeyValuePair in _TableClassName_FieldRefInfo)
		{
			object[] _Table_ObjDataArray = cache.Get(_TCNFRInfo_KeyValuePair.Key) as object[] ;
			Type _ElementType = _Table_ObjDataArray[0].GetType();
			
			for(int i = 0 ; i < _TCNFRInfo_KeyValuePair.Value.Count ; i++)
			{
				FieldInfo _MyFieldInfo = _ElementType.GetField(_TCNFRInfo_KeyValuePair.Value[i].MyFieldName);
				KeyCheckClass _KeyCheckClass = new KeyCheckClass();
				_KeyCheckClass.RefToTableClassName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassName;
				_KeyCheckClass.RefToTableClassFieldName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassFieldName;
				// Array fields receive every matching row, and other fields receive the first
				// match.
				bool isArray = _MyFieldInfo.FieldType.IsArray;
				for(int j = 0 ; j < _Table_ObjDataArray.Length ; j++)
				{
					Hashtable _OtherTableClassFieldHashtable = _KeyCheck[_KeyCheckClass] as Hashtable;
					// Row j uses key j, so the key line needs at least as many entries as the
					// table has rows.
					string _MyLookUpKeyStr = _TCNFRInfo_KeyValuePair.Value[i].RefKeyValue[j].ToString();
					
					// No match gives an empty array for an array field and leaves a scalar field
					// unchanged.
					if(isArray)
					{

					    string sourceClassName = _KeyCheckClass.RefToTableClassName;
					    List<object> objs = _OtherTableClassFieldHashtable[_MyLookUpKeyStr] as List<object>;
					    if (objs == null)
						{
							objs = new List<object>();
						}
					    // The element type is resolved from the target table name through
					    // Type.GetType, so that name must be a type name the runtime can resolve.
					    _MyFieldInfo.SetValue(_Table_ObjDataArray[j], ConvertArray(objs.ToArray(),Type.GetType(sourceClassName)));
					}
					else if(_OtherTableClassFieldHashtable[_MyLookUpKeyStr] != null)
					{
						List<object> _ListValue = _OtherTableClassFieldHashtable[_MyLookUpKeyStr] as List<object>;
						
						_MyFieldInfo.SetValue(_Table_ObjDataArray[j], _ListValue[0]);
					}
				}
			}
			// Progress moves only when progress_step is above -1; the yield spreads the work over
			// one frame per table.
			if ( progress_step  > -1)
				dataModule.progress += percent;
			yield return null;
		}
	}
	/// <summary>
	/// Copies the rows into a new array of targetType, converting each one with Convert.ChangeType,
	/// so the field's array type is satisfied.
	/// </summary>
	public static IList ConvertArray(object[] firstArray,Type targetType){
	    Array dest = Array.CreateInstance(targetType, firstArray.Length);
	    for (int i = 0; i < firstArray.Length; i++)
	    {
	        dest.SetValue(Convert.ChangeType(firstArray[i], targetType), i);
	    }
	    return dest;
	}

	/// <summary>
	/// Same steps as LinkSoureData, run in a single call without yielding between tables.
	/// </summary>
	public static void LinkSoureData2( List<string> _ReadLineStrList, ICache cache, float progress_step )
	{
		List<string[]> _RefFieldInfo_InText = new List<string[]>();
		List<string[]> _RefKeyValue_InText = new List<string[]>();
		// Pairs lines as field line and key line, as in the coroutine version.
		for(int i = 0; i < _ReadLineStrList.Count; i+= 2)
		{
			_RefFieldInfo_InText.Add(_ReadLineStrList[i].Split(','));
			_RefKeyValue_InText.Add(_ReadLineStrList[i+1].Split(','));
		}
		
		//2.解析每個各個Class的欄位，在對照決定他們之間的參照關係
		Dictionary<string, List<FieldRefInfo>> _TableClassName_FieldRefInfo = new Dictionary<string, List<FieldRefInfo>>();
		for(int i = 0; i < _RefFieldInfo_InText.Count; i++)
		{
			string[] _FieldStrings = _RefFieldInfo_InText[i];
			string _MyTableClassName = _FieldStrings[0];
			string _MyTableClassFieldName = _FieldStrings[1];
			string _OthersTableClassName = _FieldStrings[2];
			string _OthersTableClassFieldName = _FieldStrings[3];
			
			
			if(!_TableClassName_FieldRefInfo.ContainsKey(_MyTableClassName))
			{
				_TableClassName_FieldRefInfo.Add(_MyTableClassName, new List<FieldRefInfo>());
			}
			
			FieldRefInfo _FieldRefInfo = new FieldRefInfo();
			
			_FieldRefInfo.MyFieldName 				= _MyTableClassFieldName;
			_FieldRefInfo.RefToTableClassName 		= _OthersTableClassName;
			_FieldRefInfo.RefToTableClassFieldName	= _OthersTableClassFieldName;
			_FieldRefInfo.RefKeyValue 				= _RefKeyValue_InText[i];
			
			_TableClassName_FieldRefInfo[_MyTableClassName].Add(_FieldRefInfo);
		}
		
		// Builds each target index once, keyed by table and field names.
		Hashtable _KeyCheck = new Hashtable();
		foreach(KeyValuePair<string, List<FieldRefInfo>> _TCNFRInfo_KeyValuePair in _TableClassName_FieldRefInfo)
		{
			for(int i = 0; i < _TCNFRInfo_KeyValuePair.Value.Count; i++)
			{
				KeyCheckClass _KeyCheckClass = new KeyCheckClass();
				_KeyCheckClass.RefToTableClassName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassName;
				_KeyCheckClass.RefToTableClassFieldName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassFieldName;
				
				if(_KeyCheck[_KeyCheckClass] == null)
				{
					object[] _OtherClassDataArray = cache.Get(_KeyCheckClass.RefToTableClassName) as object[];
					Type _OtherClassType = _OtherClassDataArray[0].GetType();
					FieldInfo _OtherClassFieldInfo = _OtherClassType.GetField(_KeyCheckClass.RefToTableClassFieldName);

					Hashtable _HashtableValueToClass = new Hashtable();
					
					for(int j = 0; j < _OtherClassDataArray.Length; j++)
					{
						string _ValueToStr = _OtherClassFieldInfo.GetValue(_OtherClassDataArray[j]).ToString();
						
						if(_HashtableValueToClass[_ValueToStr] == null)
						{
							_HashtableValueToClass.Add(_ValueToStr , new List<object>());
						}
						
						(_HashtableValueToClass[_ValueToStr] as List<object>).Add(_OtherClassDataArray[j]);
					}
					_KeyCheck.Add(_KeyCheckClass, _HashtableValueToClass);
				}
			}
		
		}

		DataModule dataModule = TeldatiaModuleManager.dataModule;
		float percent = progress_step / _TableClassName_FieldRefInfo.Count;
		// Fills each referring table's rows from the indexes built above.
		foreach(KeyValuePair<string, List<FieldRefInfo>> _TCNFRInfo_KeyValuePair in _TableClassName_FieldRefInfo)
		{
			object[] _Table_ObjDataArray = cache.Get(_TCNFRInfo_KeyValuePair.Key) as object[] ;
			Type _ElementType = _Table_ObjDataArray[0].GetType();
			
			for(int i = 0 ; i < _TCNFRInfo_KeyValuePair.Value.Count ; i++)
			{
				FieldInfo _MyFieldInfo = _ElementType.GetField(_TCNFRInfo_KeyValuePair.Value[i].MyFieldName);
				KeyCheckClass _KeyCheckClass = new KeyCheckClass();
				_KeyCheckClass.RefToTableClassName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassName;
				_KeyCheckClass.RefToTableClassFieldName = _TCNFRInfo_KeyValuePair.Value[i].RefToTableClassFieldName;
				bool isArray = _MyFieldInfo.FieldType.IsArray;
				for(int j = 0 ; j < _Table_ObjDataArray.Length ; j++)
				{
					// Row j's key is looked up as text in the target index.
					Hashtable _OtherTableClassFieldHashtable = _KeyCheck[_KeyCheckClass] as Hashtable;
					string _MyLookUpKeyStr = _TCNFRInfo_KeyValuePair.Value[i].RefKeyValue[j].ToString();
					
					// Array fields get all matches, or an empty array when there are none.
					if(isArray)
					{
						string sourceClassName = _KeyCheckClass.RefToTableClassName;
						List<object> objs = _OtherTableClassFieldHashtable[_MyLookUpKeyStr] as List<object>;
						if (objs == null)
						{
							objs = new List<object>();
						}
	                    _MyFieldInfo.SetValue(_Table_ObjDataArray[j], ConvertArray(objs.ToArray(),Type.GetType(sourceClassName)));
					}
					else if(_OtherTableClassFieldHashtable[_MyLookUpKeyStr] != null)
					{
						List<object> _ListValue = _OtherTableClassFieldHashtable[_MyLookUpKeyStr] as List<object>;
						
						_MyFieldInfo.SetValue(_Table_ObjDataArray[j], _ListValue[0]);
					}
				}
 			}
		}
	}
}
