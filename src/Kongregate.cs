/*
 * Connects the game to the hosting page's Kongregate API. Start asks the page to initialise the
 * API. The page answers through OnKongregateAPILoaded or OnKongregateUserSignedIn with an id, name
 * and token separated by pipes, and these fill the static fields. SubmitStatistic is static and
 * sends only once isKongregate has been set.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Kongregate : MonoBehaviour {
	
	
	public static Kongregate instance;
	public static bool isKongregate;
	public static int userId;
	public static string username = "Guest";
	public static string gameAuthToken = string.Empty;
	
	public bool debug;
	
	public Kongregate () {}
	
	public virtual void  Awake (){
		
		// Kept across scene loads so page callbacks addressed to this object still find it.
		DontDestroyOnLoad (gameObject);
		DontDestroyOnLoad (this);
		
		username = "Guest";
		
	}
	
	public virtual void  Start (){
		// Passes this GameObject's name and the callback method's name so the page can call back
		// into it.
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){kongregateUnitySupport.initAPI('" + name + "', 'OnKongregateAPILoaded');};");
	}
	
	public virtual void  OnKongregateAPILoaded ( string userInfoString  ){
		isKongregate = true;
		// "42|guest1|xyz" gives userId 42, username "guest1" and token "xyz"; fewer than three
		// parts throws.
		string[] _temp = userInfoString.Split ("|"[0]);
		userId = int.Parse ( _temp[0] );
		username = _temp[1];
		gameAuthToken = _temp[2];
	}
	
	public virtual void  OnKongregateUserSignedIn ( string userInfoString  ){
		string[] _temp = userInfoString.Split ("|"[0]);
		userId = int.Parse ( _temp[0] );
		username = _temp[1];
		gameAuthToken = _temp[2];
	}
	
	public virtual void  OnGUI (){
		if ( debug ){
			GUILayout.BeginArea (new Rect ( Screen.width / 2 - 128 * 2, 0, 256, 256 ));
			GUILayout.Label ( isKongregate.ToString () );
			GUILayout.Label ( userId.ToString () );
			GUILayout.Label ( username );
			GUILayout.Label ( gameAuthToken );
			GUILayout.EndArea ();
		}
	}
	
	public static void  SubmitStatistic ( string stat , int val  ){
		if ( isKongregate ) Application.ExternalCall("kongregate.stats.submit", new object[] {stat, val});
	}

	public virtual void  Main (){}
}
