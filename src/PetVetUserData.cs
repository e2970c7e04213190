/*
 * Keeps the player's per-pet completion and play flags, plus three counters, in a lazily created
 * singleton backed by a JSON file in the persistent data folder. The constructor reads that file,
 * or writes a fresh one from empty state and reads it back, then parses each section. Each Mark
 * call updates memory and rewrites the whole file. SaveUserData writes under the same keys that
 * InitFromJson reads.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using System.Collections.Generic;

/* The missions progression is saved as follows:
 * "progressionScore" node will contain an array each item will be in the format #-bool containing the id number of each pet in the game followed by a hyphen followed by true/false
 * representing if the user has completed that pet.
 * deliminator is the '-' 
 */	

// an item to store and save data  when the user moves from one scene to the next
public class PetVetUserData {
				
	// singleton
	private static PetVetUserData instance;
	
	private string concatDelim = "-";
	private string saveFileName = "petVetSaveData.json";
	
	public Dictionary<int, bool> completionDictionary;
	public Dictionary<int, bool> playDictionary;
	public int numPetsTreated;
	public int numPetsPlayed;
	public int lastKnownScore;
	
	/// <summary>
	/// instance is set first, so an Instance access during loading returns this object instead of
	/// constructing another.
	/// </summary>
	private PetVetUserData(){
		instance = this;
		// init the complete pet progression dictionary
		completionDictionary = new Dictionary<int, bool>();
		playDictionary = new Dictionary<int, bool>();
		
		JsonData data = null;
		
		// Any read or parse failure returns null. A missing file and an unreadable one are both
		// then replaced by a new file written from the empty dictionaries and zero counters.
		data = LoadSavedData();
		
		// if there is no saved data create new user data
		if( data == null ){
			data = LoadNewUserData();
		}
		
		
		InitFromJson( data );
	
	}
	
	// getter
	public static PetVetUserData Instance {
		get {
			if( instance == null ){
				instance = new PetVetUserData();
			}
			return instance;
		}
	}
	
	public void MarkPetComplete( PetData pet ){
		if( completionDictionary.ContainsKey( pet.ID ) ){
			completionDictionary[pet.ID] = true;
		}else{
			completionDictionary.Add( pet.ID, true );
		}
		
		// Counts every call, so marking an already completed pet again still adds one. The file is
		// rewritten right after.
		numPetsTreated++;
		
		SaveUserData();
	}
	
	public void MarkPetPlayed( PetData pet ){
		if( playDictionary.ContainsKey( pet.ID ) ){
			playDictionary[pet.ID] = true;
		}else{
			playDictionary.Add( pet.ID, true );
		}
		
		numPetsPlayed++;
		
		SaveUserData();
	}
	
	// get if user has completed a pet or not
	public bool DidCompletePet( PetData pet ){
		if( completionDictionary.ContainsKey( pet.ID ) ){
			return completionDictionary[pet.ID];
		}else{
			return false;
		}
	}
	
	public bool DidPlayPet( PetData pet ){
		if( playDictionary.ContainsKey( pet.ID ) ){
			return playDictionary[pet.ID];
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Stars are the pets whose completion flag is true; an entry stored as false adds nothing.
	/// </summary>
	public int GetNumStars(){
		int num = 0;
		if( completionDictionary != null ){
			foreach( KeyValuePair<int, bool> entry in completionDictionary ){
				if( entry.Value == true ){
					num++;
				}
			}
		}
		return num;
	}
	
	public PetVetCareerSettings.ePetVetTitle GetUserTitle(){
		return PetVetCareerSettings.GetTitleForStars( GetNumStars() );
	}
	
	private JsonData LoadSavedData(){
		string savedUserDataPath = Application.persistentDataPath + "/" + saveFileName;
		
		try{
			string json = File.ReadAllText( savedUserDataPath );
			JsonData data = JsonMapper.ToObject( json );
			
			return data;
		}catch{
			Debug.Log( "PetVetUserData: No saved data, loading new User" );
			return null;
		}
	}
	
	private void InitFromJson( JsonData data ){
		//--------missions progression-------
		try{
			JsonData progressionData = data["progressionScore"];
			
			for( int i = 0, c = progressionData.Count; i < c; ++i ){
				// Example: "12-True" splits on '-' into "12" and "True", giving pet 12 as
				// complete. bool.Parse accepts the "True"/"False" text that SaveUserData writes.
				string dataString = (string)progressionData[i];
				string[] parsedDataString = dataString.Split( concatDelim.ToCharArray() );
				
				int petId = int.Parse( parsedDataString[0] );
				bool complete = bool.Parse( parsedDataString[1] );
				
				// A malformed entry or a repeated id throws here, which ends this array's loop.
				// Entries already added stay, the rest are skipped, and the error is logged.
				completionDictionary.Add( petId, complete );
				
			}
		}
		catch( Exception data_e ){
			Debug.LogError( data_e.Message );
			Debug.LogError( "PetVetUserData: Could not retrieve progressionScore from json" );
		}
		
		//----------playing progression-----
		try{
			// Each section has its own try, so a failure leaves only that field at its default and
			// later sections still load.
			JsonData progressionData = data["playProgressionScore"];
			
			for( int i = 0, c = progressionData.Count; i < c; ++i ){
				string dataString = (string)progressionData[i];
				string[] parsedDataString = dataString.Split( concatDelim.ToCharArray() );
				
				int petId = int.Parse( parsedDataString[0] );
				bool complete = bool.Parse( parsedDataString[1] );
				
				playDictionary.Add( petId, complete );
			}
		}
		catch( Exception data_e ){
			Debug.LogError( data_e.Message );
			Debug.LogError( "PetVetUserData: Could not retrieve playProgressionScore from json" );
		}
		
		try{
			lastKnownScore = (int)data["lastScore"];
		}
		catch( Exception data_e ){
			Debug.LogError( data_e.Message );
			Debug.LogError( "PetVetUserData: Could not retrieve lastKnownScore from json" );
		}
		
		try{
			numPetsTreated = (int)data["petsTreated"];
		}
		catch( Exception data_e ){
			Debug.LogError( data_e.Message );
			Debug.LogError( "PetVetUserData: Could not retrieve numPetsTreated from json" );
		}
		
		try{
			numPetsPlayed = (int)data["petsPlayed"];
		}
		catch( Exception data_e ){
			Debug.LogError( data_e.Message );
			Debug.LogError( "PetVetUserData: Could not retrieve numPetsPlayed from json" );
		}
	}
	
	/// <summary>
	/// Writes the current, still empty, state to disk and reads it back, so a new user goes through
	/// the same parsing as a returning one. Returns null if that read fails.
	/// </summary>
	private JsonData LoadNewUserData(){
		
		CreateNewUserFile();
		
		string savedUserDataPath = Application.persistentDataPath + "/" + saveFileName;
		
		try{
			string json = File.ReadAllText( savedUserDataPath );
			JsonData data = JsonMapper.ToObject( json );
			return data;
		}
		catch( Exception e ){
			Debug.Log( e );
			return null;
		}
	}
	
	private void CreateNewUserFile(){
		try{
			SaveUserData();
		}
		catch( Exception e ){
			Debug.Log( e );
		}
	}
	
	/// <summary>
	/// Rebuilds the document from scratch on each call. Each entry is the id, a hyphen, then the
	/// bool text; for example, pet 7 completed becomes "7-True".
	/// </summary>
	public void SaveUserData(){
		
		JsonData mainData = new JsonData();
		
		//-------missions map-------
		JsonData missionsMapData = new JsonData();
		missionsMapData.SetJsonType( JsonType.Array );
		
		//-------play missions map--------
		JsonData playMissionsMapData = new JsonData();
		playMissionsMapData.SetJsonType( JsonType.Array );
		
		int totalEntries = 0;
		
		// save the complete punch card playing missions
		foreach( KeyValuePair<int,bool> entry in completionDictionary ){
			JsonData subJd = new JsonData();
			string entryString = entry.Key.ToString() + concatDelim + entry.Value.ToString();
			subJd = (JsonData)entryString;
			
			missionsMapData.Add( subJd );
			totalEntries++;
		}
		
		// save the punch cards for actually playing games
		foreach( KeyValuePair<int,bool> entry in playDictionary ){
			JsonData subJd = new JsonData();
			string entryString = entry.Key.ToString() + concatDelim + entry.Value.ToString();
			subJd = (JsonData)entryString;
			
			playMissionsMapData.Add( subJd );
			totalEntries++;
		}
		
		mainData["progressionScore"] = missionsMapData;
		mainData["playProgressionScore"] = playMissionsMapData;
		mainData["lastScore"] = (JsonData)lastKnownScore;
		mainData["petsTreated"] = (JsonData)numPetsTreated;
		mainData["petsPlayed"] = (JsonData)numPetsPlayed;
		
		
		// A write failure is only logged; the in-memory values keep the update.
		try{
			File.WriteAllText( 
				Application.persistentDataPath + "/" + saveFileName,
				mainData.ToJson()
			);
		}
		catch( Exception e ){
			Debug.Log( e );
		}
	}
}
