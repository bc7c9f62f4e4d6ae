/*
 * A serializable record of one language: file, code, version, display name and change-language
 * prompt.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LocalizationInfo
{
	public	string	fileName = string.Empty;
	public	string	languageCode = string.Empty;
	public	string	version = string.Empty;
	public	string	name = string.Empty;
	public	string	changeLanguageQuestion = string.Empty;
}
