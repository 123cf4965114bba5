/*
 * Gives static access to translated text. The Get overloads pass a term key to
 * LocalizationManager.GetTermTranslation, with right-to-left fixing off and a line length of 0 by
 * default. The nested classes expose one property per term.
 */
namespace I2.Loc{
using UnityEngine;

public static class ScriptLocalization
{
	public static string Get(string Term)						{ return Get (Term, false, 0);               }
	public static string Get(string Term, bool FixForRTL)		{ return Get (Term, FixForRTL, 0);           }
	public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)	{ return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL); }


	/// <summary>
	/// Each property looks up its term again on every read, so it follows the current language. The
	/// key is the category and term joined by a slash. The property name is that text with spaces
	/// and punctuation replaced by underscores; for example, "Recording..." becomes Recording___.
	/// Renaming a term in the localization data means changing its string here too.
	/// </summary>
	public static class Game_Over_Screen
	{
		public static string Best_Distance_for {get{ return ScriptLocalization.Get ("Game Over Screen/Best Distance for");}}
		public static string Best_Distance_ {get{ return ScriptLocalization.Get ("Game Over Screen/Best Distance:");}}
		public static string Best_Score_for {get{ return ScriptLocalization.Get ("Game Over Screen/Best Score for");}}
		public static string Distance_ {get{ return ScriptLocalization.Get ("Game Over Screen/Distance:");}}
	}
	public static class Main_Menu
	{
		public static string New_High_Score {get{ return ScriptLocalization.Get ("Main Menu/New High Score");}}
		public static string Record {get{ return ScriptLocalization.Get ("Main Menu/Record");}}
		public static string Recording___ {get{ return ScriptLocalization.Get ("Main Menu/Recording...");}}
		public static string Screenshot {get{ return ScriptLocalization.Get ("Main Menu/Screenshot");}}
	}
	public static class Mode_Select_Screen
	{
		public static string Loading {get{ return ScriptLocalization.Get ("Mode Select Screen/Loading");}}
		public static string Share {get{ return ScriptLocalization.Get ("Mode Select Screen/Share");}}
		public static string Like {get{ return ScriptLocalization.Get ("Mode Select Screen/Like");}}
		public static string Best_Score_ {get{ return ScriptLocalization.Get ("Mode Select Screen/Best Score:");}}
		public static string Share_Message {get{ return ScriptLocalization.Get ("Mode Select Screen/Share Message");}}
	}
	public static class Settings_Menu
	{
		public static string Music_Off {get{ return ScriptLocalization.Get ("Settings Menu/Music Off");}}
		public static string Music_On {get{ return ScriptLocalization.Get ("Settings Menu/Music On");}}
	}

}
}
