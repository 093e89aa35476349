/*
 * Wraps an array of Word records in one serializable object.
 */
using System;

[Serializable]
public class WordsListObject  
{
	public Word[] words;
}
