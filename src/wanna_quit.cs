using UnityEngine;

[System.Serializable]
public class wanna_quit : MonoBehaviour{
	
	float originalWidth = 640f; // define here the original resolution
	float originalHeight = 400f; // you can use anything you want

	Vector3 scale;
	
	main_menu main_menu_s;
	
	public Texture quit_window;
	
	public Rect window_r=new Rect(0,0,0,0);

	public Rect yes_r=new Rect(0,0,0,0);
	public Rect no_r=new Rect(0,0,0,0);
	
	public GUIStyle yes_style;
	public GUIStyle no_style;
	
	/// <summary>
	/// Starts disabled; the window shows only once another script enables it.
	/// </summary>
	public void Awake (){
		main_menu_s = (main_menu)gameObject.GetComponent(typeof(main_menu));
		
		originalWidth=1280;
		originalHeight=800;
		
		window_r=new Rect(315,11,650,650);
		
		yes_r=new Rect(414,365,100,100);
		no_r=new Rect(768,365,100,100);
		
		enabled= false;
	}

	public void OnGUI (){
		
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
 
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		GUI.DrawTexture(window_r,quit_window,ScaleMode.ScaleToFit,true,0);
		
		// "No" puts the time scale back to 1 and hands control back to the main menu if there is
		// one.
		if(GUI.Button(no_r,"",no_style))
		{
			if(main_menu_s != null)
				main_menu_s.enabled = true;
			Time.timeScale = 1;
			enabled = false;
		}
		// While this window is shown, pressing Escape again quits, the same as "Yes".
		if(GUI.Button(yes_r,"",yes_style) || Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	
		GUI.matrix = svMat;
	
	}
}
