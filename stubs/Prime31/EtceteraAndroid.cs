// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager):
// showAlert keeps and logs the native alert until the host presses one of its buttons, which is
// reported through alertButtonClickedEvent with the button's text; sharing is logged.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		internal static void ClearEvents()
		{
			alertButtonClickedEvent = null;
		}

		internal static void RaiseAlertButtonClicked(string buttonText)
		{
			if (alertButtonClickedEvent != null)
				alertButtonClickedEvent(buttonText);
		}
	}

	public static class EtceteraAndroid
	{
		static string alertTitle;
		static string alertMessage;
		static string[] alertButtons;

		public static void showAlert(string title, string message, string positiveButton)
		{
			Show(title, message, new[] { positiveButton });
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			Show(title, message, new[] { positiveButton, negativeButton });
		}

		static void Show(string title, string message, string[] buttons)
		{
			// A newer alert replaces one still shown.
			alertTitle = title;
			alertMessage = message;
			alertButtons = buttons;
			Debug.Log("Alert: " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
		}

		public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle, string pathToImage = null)
		{
			Debug.Log("Share (" + chooserTitle + "): " + subject + ": " + text + (pathToImage != null ? " with image " + pathToImage : ""));
		}

		/// <summary>Stand-in only (host): whether an alert is shown.</summary>
		public static bool IsAlertShown
		{
			get { return alertButtons != null; }
		}

		/// <summary>Stand-in only (host): the shown alert's title, message and button texts.</summary>
		public static string AlertTitle { get { return alertTitle; } }
		public static string AlertMessage { get { return alertMessage; } }
		public static string[] AlertButtons { get { return alertButtons == null ? null : (string[])alertButtons.Clone(); } }

		/// <summary>Stand-in only (host): presses the shown alert's button with that text, which
		/// closes the alert and raises alertButtonClickedEvent. False when no such button is shown.</summary>
		public static bool PressAlertButton(string buttonText)
		{
			if (alertButtons == null || Array.IndexOf(alertButtons, buttonText) < 0)
			{
				Debug.Log("Alert: no button " + buttonText + " is shown");
				return false;
			}
			alertTitle = null;
			alertMessage = null;
			alertButtons = null;
			Debug.Log("Alert: pressed " + buttonText);
			EtceteraAndroidManager.RaiseAlertButtonClicked(buttonText);
			return true;
		}

		/// <summary>Stand-in only (host, between runs): closes the alert and drops every listener of
		/// EtceteraAndroidManager's events.</summary>
		public static void HostReset()
		{
			alertTitle = null;
			alertMessage = null;
			alertButtons = null;
			EtceteraAndroidManager.ClearEvents();
		}
	}
}
