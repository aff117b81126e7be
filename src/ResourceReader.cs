/*
 * Loads the Resources text asset at Data/GPGResources, splits it into lines on newlines, and
 * splits each line into fields on commas.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ResourceReader {

	private const string TEXTASSET_PATH = "Data/GPGResources";

	private Dictionary<string, string> resourceMap = new Dictionary<string, string> ();

	private void Initialize()
	{
		// The path is relative to a Resources folder and has no extension; a missing or non-text
		// asset gives null here.
		TextAsset asset = Resources.Load (TEXTASSET_PATH) as TextAsset;
		
		string[] textLine = asset.text.Split(new char[]{'\n'});
		
		for(int i = 0; i < textLine.Length; i ++)
		{
			string[] linePart = textLine[i].Split(new char[]{','});
		}
		
	}
}
