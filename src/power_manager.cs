/*
 * Runs a power selection wheel. While middle mouse, X or the x_down flag is held, time is eased
 * almost to a stop and the camera field of view eases toward 40, and A/1 or W/2 picks the attack
 * or cloak power by activating its object. Releasing restores a time scale of 1 and a field of
 * view of 60, and OnGUI draws the icons around this object's screen position with a marker on the
 * selection. Awake disables the component, so it does nothing until something enables it.
 */
using UnityEngine;

[System.Serializable]
public class power_manager : MonoBehaviour {

	#region Variables
	private Transform my_trans;

	public int selected_power;
	[HideInInspector]public bool power_wheel_on;
	/// <summary>
	/// When false, Update ignores all wheel input; Awake resets it to true.
	/// </summary>
	[HideInInspector]public bool can_use_wheel = true;
	
	public Texture attack_icon;
	public Texture cloak_icon;
	public Texture selected_icon;

	public GameObject attack_power;
	public GameObject cloak_power;

	public bool power_down;
	public bool power_up;

	public bool x_down;
	public bool x_up;

	public float gui_size = 10;
	public float icon_dist = 0.84f;
	#endregion


	#region Methods
	
	public virtual void Awake () {
		can_use_wheel = true;
		my_trans = transform;
		// The cloak object starts inactive.
		cloak_power.SetActive(false);
		enabled = false;
	}

	public virtual void Update () {
		if(can_use_wheel){
			// Setting x_down or x_up acts like holding or releasing X.
			if(Input.GetMouseButton(2) || Input.GetKey(KeyCode.X) || x_down){
				power_wheel_on = true;
				// Time.unscaledDeltaTime is not scaled by timeScale, so the easing speed stays
				// constant as time slows. A 0.02 s frame closes 16% of the remaining gap.
				Time.timeScale = Mathf.Lerp (Time.timeScale, 0.0001f, Time.unscaledDeltaTime*8);
				Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, 40, Time.unscaledDeltaTime*8);
			}
			if(Input.GetMouseButtonUp(2) || Input.GetKeyUp(KeyCode.X) || x_up){
				power_wheel_on = false;
				// Releasing the wheel snaps back at once instead of easing.
				Time.timeScale = 1;
				Camera.main.fieldOfView = 60;
			}
			// Power keys count only while the wheel is open.
			if(power_wheel_on){
				if(Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.Alpha1)){
					selected_power = 0;
					attack_power.SetActive(true);
					cloak_power.SetActive(false);
				}
				if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Alpha2)){
					selected_power = 1;
					attack_power.SetActive(false);
					cloak_power.SetActive(true);
				}
			}
		}
	}

	public virtual void camera_reset_fov () {
	}

	public virtual void OnGUI () {
		if(!power_wheel_on)return;
		
		Vector3 pos = Camera.main.WorldToScreenPoint(my_trans.position);
		// WorldToScreenPoint measures y from the bottom and GUI measures it from the top, hence
		// the flip.
		pos.y = Screen.height - pos.y;
		
		// Size and spacing scale with screen height over field of view, so the icons grow as the
		// camera zooms in. Example: a screen 800 high with gui_size 10 and fov 40 gives size 200
		// and dist 16.8.
		float size = Screen.height*gui_size/Camera.main.fieldOfView;
		float dist = Screen.height*icon_dist/Camera.main.fieldOfView;
		
		
		Rect up_icon_r = new Rect (pos.x-size/2, pos.y-dist-size/2 , size , size);
		// The side icons sit dist to the left and right and dist/7 above the center; the top icon
		// sits a full dist above.
		Rect left_icon_r = new Rect (pos.x-dist-size/2, pos.y-dist/7-size/2 , size , size);
		Rect right_icon_r = new Rect (pos.x+dist-size/2, pos.y-dist/7-size/2 , size , size);
		
		
		GUI.DrawTexture(left_icon_r , attack_icon, ScaleMode.ScaleToFit, true,0);
		GUI.DrawTexture(up_icon_r , cloak_icon, ScaleMode.ScaleToFit, true,0);
		GUI.DrawTexture(right_icon_r , attack_icon, ScaleMode.ScaleToFit, true,0);
	
		Rect select_icon_r = new Rect (0, 0, size, size);
		
		// Any value other than 0 or 1 marks the right slot.
		if(selected_power == 0)
			select_icon_r = left_icon_r;
		else if(selected_power == 1)
			select_icon_r = up_icon_r;
		else
			select_icon_r = right_icon_r;
		
		
		GUI.DrawTexture(select_icon_r , selected_icon, ScaleMode.ScaleToFit, true,0);
	}
	#endregion
}
