/*
 * Keeps the game's PlayerPrefs in step with a single Google Play Games snapshot named GameSave.
 * After sign-in the snapshot is loaded; its bytes are deserialized into a dictionary and, when
 * that dictionary's timestamp is newer than the local one, copied over PlayerPrefs. Only after
 * that load do game-over, character purchase and consumed in-app purchase events stamp a new local
 * timestamp and upload all tracked prefs. Event handlers are added in OnEnable and removed with
 * the same list in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text.RegularExpressions;
using System;
using Prime31;

public class Snapshots : MonoBehaviour
{
	/// <summary>
	/// Set by a successful load; until then saves are skipped, so local values are not uploaded
	/// before the cloud copy has been compared.
	/// </summary>
	bool isSnapshotLoaded;

	/// <summary>
	/// Each name yields a "&lt;name&gt; Unlocked" key and, if it is in one of the two switch
	/// groups, a "&lt;name&gt;" key; names must be unique, since Add throws on a duplicate key.
	/// </summary>
	string[] CharacterNames = new string[] {
		"Delivery Dude",
		"Gamer Girl",
		"Tacky Tourist",
		"Cute Couple",
		"Tardy Taxi",
		"Awkward Ambulance",
		"Busy Bus",
		"Grumpy Goat",
		"Rude Rhino",
		"Wrecking Ball",
		"Crazy Cyclist",
		"Cozy Cart",
		"Paranoid Patient",
		"Cyclo Chimp",
		"Persistent Police",
		"Reckless Robbers",
		"Ravenous Rex",
		"Jurassic Jeep",
		"Slick Skater",
		"Wicked Wheelchair",
		"Horrified Human",
		"Ghoul Gobbler"
	};

	/// <summary>
	/// Holds the prefs being uploaded or those just downloaded, with values boxed as int, float or
	/// string.
	/// </summary>
	Dictionary<string, object> AndroidPlayerPrefs = new Dictionary<string, object>();

	void OnEnable()
	{
		UserInterfaceCamera.OnActivateGameOverScreen += this.SaveSnapshot;
		BuyButton.OnPurchaseCharacter += this.SaveSnapshot;
		GoogleIABManager.consumePurchaseSucceededEvent += this.SaveSnapshot;

		GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
		GPGManager.snapshotListUserSelectedSnapshotEvent += snapshotListUserSelectedSnapshotEvent;
		GPGManager.snapshotListUserRequestedNewSnapshotEvent += snapshotListUserRequestedNewSnapshotEvent;
		GPGManager.snapshotListCanceledEvent += snapshotListCanceledEvent;
		GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
		GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;	
		GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
		GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
	}

	void OnDisable()
	{
		UserInterfaceCamera.OnActivateGameOverScreen -= this.SaveSnapshot;
		BuyButton.OnPurchaseCharacter -= this.SaveSnapshot;
		GoogleIABManager.consumePurchaseSucceededEvent -= this.SaveSnapshot;

		GPGManager.authenticationSucceededEvent -= AuthenticationSucceededEvent;
		GPGManager.snapshotListUserSelectedSnapshotEvent -= snapshotListUserSelectedSnapshotEvent;
		GPGManager.snapshotListUserRequestedNewSnapshotEvent -= snapshotListUserRequestedNewSnapshotEvent;
		GPGManager.snapshotListCanceledEvent -= snapshotListCanceledEvent;
		GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
		GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;	
		GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
		GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
	}

	void AuthenticationSucceededEvent(string param)
	{
		if (!this.isSnapshotLoaded)
		{
			// A load is requested only while none has succeeded yet.
			PlayGameServices.loadSnapshot("GameSave");
		}
	}

	/// <summary>
	/// These overloads only adapt the event signatures; the character or purchase passed in is
	/// ignored.
	/// </summary>
	void SaveSnapshot(CharacterModel character)
	{
		this.SaveSnapshot ();
	}

	void SaveSnapshot(GooglePurchase purchase)
	{
		this.SaveSnapshot ();
	}
	
	void SaveSnapshot()
	{
		if(this.isSnapshotLoaded)
		{
			// Ticks from DateTime.UtcNow, stored as a string because PlayerPrefs has no 64-bit
			// integer setter; a later load compares against this stamp.
			PlayerPrefs.SetString("LastModifiedTimestamp", System.DateTime.UtcNow.Ticks.ToString());

			this.SaveSnapshotToCloud();
		}
	}

	void SaveSnapshotToCloud()
	{
		// Cleared first because Add throws on a key that is already present, which would happen on
		// every save after the first.
		this.AndroidPlayerPrefs.Clear();

		this.AndroidPlayerPrefs.Add("LastModifiedTimestamp", PlayerPrefs.GetString("LastModifiedTimestamp", "0"));

		this.AndroidPlayerPrefs.Add("SoundEffects", PlayerPrefs.GetInt("SoundEffects", 1));
		this.AndroidPlayerPrefs.Add("IsMusicOn", PlayerPrefs.GetInt("IsMusicOn", 1));
		this.AndroidPlayerPrefs.Add("TotalHearts", PlayerPrefs.GetInt("TotalHearts", 0));
		this.AndroidPlayerPrefs.Add("CurrentCharacter", PlayerPrefs.GetString("CurrentCharacter", "Delivery Dude"));

		for(int i = 0; i < this.CharacterNames.Length; i++)
		{
			this.AndroidPlayerPrefs.Add(this.CharacterNames[i] + " Unlocked", PlayerPrefs.GetInt(this.CharacterNames[i] + " Unlocked", 0));

			// The int group and the float group here must match the switch in
			// loadSnapshotSucceededEvent, which unboxes with exact casts; an int read back as a
			// float throws InvalidCastException.
			switch(this.CharacterNames[i])				
			{
				case "Delivery Dude":
				case "Gamer Girl":
				case "Tacky Tourist":
				case "Cute Couple":
				case "Tardy Taxi":
				case "Awkward Ambulance":					
				case "Busy Bus":
				case "Cyclo Chimp":
				case "Persistent Police":
				case "Ravenous Rex":
				case "Slick Skater":
				case "Wicked Wheelchair":
					this.AndroidPlayerPrefs.Add(this.CharacterNames[i], PlayerPrefs.GetInt(this.CharacterNames[i], 0));
				break;

				case "Grumpy Goat":
				case "Rude Rhino":
				case "Wrecking Ball":
				case "Crazy Cyclist":
				case "Cozy Cart":
				case "Paranoid Patient":
				case "Reckless Robbers":
				case "Jurassic Jeep":
				case "Horrified Human":
				case "Ghoul Gobbler":
					this.AndroidPlayerPrefs.Add(this.CharacterNames[i], PlayerPrefs.GetFloat(this.CharacterNames[i], 0.0f));
				break; 
			}		
		}

		BinaryFormatter formatter = new BinaryFormatter();

		MemoryStream stream = new MemoryStream();

		formatter.Serialize(stream, this.AndroidPlayerPrefs);

		byte[] saveBytes = stream.ToArray();
					
		// With UseMostRecentlyModified, a conflict between snapshot copies is settled by keeping
		// the one modified most recently.
		PlayGameServices.saveSnapshot("GameSave", true, saveBytes, "Save Game Data", GPGSnapshotConflictPolicy.UseMostRecentlyModified);
	}

	void snapshotListUserSelectedSnapshotEvent( GPGSnapshotMetadata metadata )
	{
		Debug.Log( "snapshotListUserSelectedSnapshotEvent" );
		Prime31.Utils.logObject( metadata );
	}
	
	
	void snapshotListUserRequestedNewSnapshotEvent()
	{
		Debug.Log( "snapshotListUserRequestedNewSnapshotEvent" );
	}
	
	
	void snapshotListCanceledEvent()
	{
		Debug.Log( "snapshotListCanceledEvent" );
	}
	
	
	void loadSnapshotSucceededEvent( GPGSnapshot snapshot )
	{
		Debug.Log( "loadSnapshotSucceededEvent" );
		
		Prime31.Utils.logObject( snapshot );

		MemoryStream stream = new MemoryStream();

		BinaryFormatter formatter = new BinaryFormatter();
		// The binder limits deserialization to the types listed in SaveBinder; any other type
		// throws out of this handler.
		formatter.Binder = new SaveBinder();
				
		stream.Write(snapshot.snapshotData, 0, snapshot.snapshotData.Length);
		stream.Position = 0;
		
		// A first-time player's snapshot is empty: nothing to read, the local values stay.
		if (stream.Length > 0)
			this.AndroidPlayerPrefs = formatter.Deserialize(stream) as Dictionary<string, object>;

		this.isSnapshotLoaded = true;

		object storedTimestamp;

		long lastModifiedTimestamp = 0;

		if(this.AndroidPlayerPrefs.TryGetValue("LastModifiedTimestamp", out storedTimestamp))
		{
            // A missing timestamp stays 0, so the cloud data can never count as newer.
            lastModifiedTimestamp = Convert.ToInt64(storedTimestamp);
		}

		long playerPrefTimestamp = Convert.ToInt64(PlayerPrefs.GetString("LastModifiedTimestamp", "0"));

		// For example, a cloud stamp of 638000 against a local 637000 copies the cloud values;
		// equal stamps keep the local ones.
		if(lastModifiedTimestamp > playerPrefTimestamp)
		{
			// The indexer needs every key written by SaveSnapshotToCloud to be present, and each
			// cast must match the type the value was boxed as when saved.
			PlayerPrefs.SetInt("SoundEffects", (int)this.AndroidPlayerPrefs["SoundEffects"]);
			PlayerPrefs.SetInt("IsMusicOn", (int)this.AndroidPlayerPrefs["IsMusicOn"]);
			PlayerPrefs.SetInt("TotalHearts", (int)this.AndroidPlayerPrefs["TotalHearts"]);
			PlayerPrefs.SetString("CurrentCharacter", (string)this.AndroidPlayerPrefs["CurrentCharacter"]);

			for(int i = 0; i < this.CharacterNames.Length; i++)
			{
				PlayerPrefs.SetInt(this.CharacterNames[i] + " Unlocked", (int)this.AndroidPlayerPrefs[this.CharacterNames[i] + " Unlocked"]);

				switch(this.CharacterNames[i])				
				{
					case "Delivery Dude":
					case "Gamer Girl":
					case "Tacky Tourist":
					case "Cute Couple":
					case "Tardy Taxi":
					case "Awkward Ambulance":					
					case "Busy Bus":
					case "Cyclo Chimp":
					case "Persistent Police":
					case "Ravenous Rex":
					case "Slick Skater":
					case "Wicked Wheelchair":
						PlayerPrefs.SetInt(this.CharacterNames[i], (int)this.AndroidPlayerPrefs[this.CharacterNames[i]]);
					break;

					case "Grumpy Goat":
					case "Rude Rhino":
					case "Wrecking Ball":
					case "Crazy Cyclist":
					case "Cozy Cart":
					case "Paranoid Patient":
					case "Reckless Robbers":
					case "Jurassic Jeep":
					case "Horrified Human":
					case "Ghoul Gobbler":
						PlayerPrefs.SetFloat(this.CharacterNames[i], (float)this.AndroidPlayerPrefs[this.CharacterNames[i]]);
					break; 
				}
			}
		}
	}
	
	
	void loadSnapshotFailedEvent( string error )
	{
		Debug.Log( "loadSnapshotFailedEvent: " + error );
	}
	
	
	void saveSnapshotSucceededEvent()
	{
		Debug.Log( "saveSnapshotSucceededEvent" );
	}
	
	
	void saveSnapshotFailedEvent( string error )
	{
		Debug.Log( "saveSnapshotFailedEvent: " + error );
	}

	void PrintAndroidPlayerPrefs()
	{
		foreach (KeyValuePair<string, object> kvp in this.AndroidPlayerPrefs)
		{
		    print("Key = " + kvp.Key + ", Value = " + kvp.Value);
		}
	}

	// Lets back in only what SaveSnapshotToCloud writes, a dictionary of ints, floats and strings, whichever runtime named its types.
	class SaveBinder : SerializationBinder
	{
		static readonly Type[] Allowed = { typeof(Dictionary<string, object>), typeof(KeyValuePair<string, object>), Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[[System.String]]") };

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in Allowed)
			{
				// Matches ignore assembly names: the regex drops each comma-led segment up to the
				// next bracket, so "System.String, mscorlib" inside a generic argument list
				// reduces to "System.String" on both sides.
				if (Regex.Replace(type.FullName, ", [^\\[\\]]*", "") == Regex.Replace(typeName, ", [^\\[\\]]*", ""))
				{
					return type;
				}
			}
			// Any other type name ends deserialization with this exception.
			throw new SerializationException("Not a type of the saved game: " + typeName);
		}
	}
}
