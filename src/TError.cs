/*
 * Keeps the latest error text in a static string that callers read with GetError. The two Log
 * overloads that take a GameObject build the text from the object's name, the message and a ja-JP
 * general timestamp. When SetTVMLData and SetPlayRow have supplied a script and a row, these
 * overloads first replace the text with that row; otherwise they append to the text. Log(string)
 * writes only to the Unity console.
 */
using UnityEngine;
using System;
using System.Globalization;

public class TError
{
	static private string[] tvmlArray;
	/// <summary>
	/// -1 means no row is set, and then the tvml line is left out.
	/// </summary>
	static private int row = -1;
	static private string outputmessage = string.Empty;
	
	static public string GetError()
	{
		return outputmessage;
	}	
	static public void ResetError()
	{
		outputmessage = string.Empty;
	}
	
	static public void Log(GameObject obj, string message, Exception e)
	{
		if(tvmlArray != null && row!=-1)
			outputmessage = string.Format("Error!!\r\ntvml: {0}\r\n row : {1}\r\n", tvmlArray[row], row);
		
		outputmessage += string.Format("Object: {0}\r\nException Message : \r\n{1}", obj.name, e.Message);
        outputmessage += "[" + System.DateTime.Now.ToString("G", new CultureInfo("ja-JP")) + "] " + message + "\r\n";
	}
	
	static public void Log(GameObject obj, string message)
	{
		if(tvmlArray != null && row != -1)
			outputmessage = string.Format("Error!!\r\ntvml: {0}\r\n row : {1}\r\n", tvmlArray[row],row);
		
		outputmessage += string.Format("Object: {0}\r\nException Message : \r\n{1}\r\n", obj.name, message);
        outputmessage += "[" + System.DateTime.Now.ToString("G", new CultureInfo("ja-JP")) + "] " + message + "\r\n";
	}
	static public void Log(string message)
	{	
		Debug.Log(string.Format("Exception Message : \r\n{0}", message));
		if(tvmlArray != null && row != -1)
			Debug.Log(string.Format("Error!!\r\ntvml: {0}\r\n row : {1}", tvmlArray[row],row));
	}
	
	static public void SetTVMLData(string[] _tvmlArray)
	{
		tvmlArray = _tvmlArray;
	}
	
	static public void SetPlayRow(int _row)
	{
		row = _row;
	}
	
}
