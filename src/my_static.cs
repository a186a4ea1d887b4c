/*
 * Static helpers: a line-of-sight test using a linecast, a scaler from the 1280x800 layout to
 * screen pixels, and a point-in-rect test in bottom-up y.
 */
using UnityEngine;

[System.Serializable]
public class my_static : MonoBehaviour {
	
	#region MyStatic Methods
	
	public static  bool is_it_visible ( Transform _from,  Transform _tar,  bool _ignore_wps) {
		RaycastHit hit;
		hit = new RaycastHit();
		// The mask excludes layers 2, 12, 14 and 15; with _ignore_wps, layer 13 is excluded as
		// well.
		int mask = ~((1 << 2) | (1 << 12) | (1 << 14) | (1 << 15));
		if(_ignore_wps)
			mask = ~((1 << 2) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15));
		
		// Returns true only if the first collider hit along the line is the target itself; a line
		// with no hit returns false.
		if (Physics.Linecast (_from.position, _tar.position, out hit, mask) && hit.transform == _tar){
			return true;
		}else{
			return false;
		}
	}
	
	public static  Rect ResizeGUI (Rect _rect) {
		// Example: a width of 640 on a 1920-wide screen becomes 960.
		float FilScreenWidth = _rect.width / 1280 * Screen.width;
		float FilScreenHeight = _rect.height / 800 * Screen.height;
		float realx = _rect.x / 1280 * Screen.width;
		float realy = _rect.y / 800 * Screen.height;
		return new Rect(realx, realy, FilScreenWidth, FilScreenHeight);
	}
	
	// rect contains for gui
	public static  bool rect_contains ( Rect _rect,  Vector2 t_pos) {
		
		float x_max = _rect.x+_rect.width;
		float y_max = _rect.y+_rect.height;
		float y_pos = Screen.height - t_pos.y; // distance form bottom, not from top
		
		// All comparisons are strict, so a point exactly on an edge counts as outside.
		if (t_pos.x > _rect.x && t_pos.x < x_max && y_pos < y_max && y_pos > _rect.y ) // if its inside the rect you are clicking on
			return true;
		else 
			return false;
	}
	#endregion
}
