/*
 * Switches the current language to the one named in _Language, but only when
 * LocalizationManager.HasLanguage accepts that name; otherwise the language stays unchanged.
 */
namespace I2.Loc
{
	using UnityEngine;
	
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour 
	{
		public string _Language;
		
		void  ButtonPress()  	{ ApplyLanguage (); }
		
		public void ApplyLanguage( )
		{
			if (LocalizationManager.HasLanguage(_Language,true,true))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}
}
