/*
 * Sends POST requests to the account server and passes each decoded reply to a callback. Post
 * encodes the parameter string as a base64 field with a SHA-1 checksum, then starts a coroutine
 * that waits for the request. Static counters, shared by every instance, track the requests in
 * flight. They are reset when the last request finishes, after routineDelayInSeconds of activity,
 * or when a level loads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Belvofen;

public class Server : MonoBehaviour {
	
	static public int  	currentRoutines = 0;
	public static int 	maxRoutines = 0;
	public static float 	routineDelayInSeconds 	= 20f;
	public static bool 	handlingRoutines = false;
	
	private float routineTimer = 0f;
	
	private string ServerAddress;

	private string res = String.Empty;
	private bool resultGathered = true;
	
	private bool queryRunning = false;
	public bool UseJSON = true;
	public bool UsePHP = true; 
	
	private void Awake(){
		// Requires an Account component on the same GameObject.
		ServerAddress = GetComponent<Account>().accountServerAddress;
		
	}
	
	
	// Use this for initialization
	private void Start(){
		
	}
	
	// Update is called once per frame
	private void Update(){
	
		if( handlingRoutines == true ){
			routineTimer += Time.deltaTime;
			// Clears the counters even if requests are still pending.
			if( routineTimer >= routineDelayInSeconds ){
				routineTimer = 0f;
				currentRoutines = 0;
				maxRoutines = 0;
				handlingRoutines = false;
				routineTimer = 0f;
			}
		}
		
	} // End Update
	
	public void OnLevelWasLoaded(){
		currentRoutines = 0;
		maxRoutines = 0;
		handlingRoutines = false;
	}

	private string formatUrl(string function) {

		// For an address ending in /api and the function login, this gives /api/login.php.
		string result = ServerAddress + "/" + function;
		if (UsePHP) {
			result += ".php";
		}
		return result;
	}
	
	private WWWForm formatData(string param) {
		
		WWWForm form = new WWWForm();
		byte[] data = System.Text.Encoding.UTF8.GetBytes(param);
		string base64 = System.Convert.ToBase64String(data);
		// The checksum covers the base64 text, not the raw parameter.
		string crc = Belvofen.Utility.CalculateHash(base64);
		
		form.AddField("data", base64);
		form.AddField("crc", crc);
		
		return form;
		
	}
	


	// Post() - Start a post call.
	public void Post( string url, Action<String> a, string param ){

		handlingRoutines = true;
		currentRoutines++;
		maxRoutines++;
		
		StartCoroutine( PostAsyncRoutine(url, a, formatData(param)) );
		
	}

	// PostAsyncRoutine - Coroutine. Handles the POST to the server.
	IEnumerator PostAsyncRoutine(string url, Action<String> a, WWWForm form){

		WWW download = new WWW(formatUrl(url), form);
		yield return download;

		if(!String.IsNullOrEmpty(download.error)) {
			
			// Failed requests still call the callback, with an Error: prefix.
			a("Error: "+(string)Utility.ParseJsonResponse(download.error));
			
		} else {

            a((string)Utility.ParseJsonResponse(download.text));
			
		}
		download.Dispose();
		
		currentRoutines--;
		if( currentRoutines == 0 ){
			handlingRoutines = false;
			maxRoutines = 0;
		}
	}

} // End Server
