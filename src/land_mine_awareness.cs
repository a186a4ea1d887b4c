/*
 * Trigger zone that drives a land_mine by `level`. A level 1 zone opens the skull when the player
 * enters and closes it on exit. A level 2 zone detonates the mine on entry, and other levels do
 * nothing.
 */
using UnityEngine;


public class land_mine_awareness : MonoBehaviour {
	
	public GameObject land_mine_go;
	land_mine land_mine_s;
	
	public int level;
	// Use this for initialization
	void  Awake (){
		
		land_mine_s = (land_mine)land_mine_go.GetComponent(typeof(land_mine));
	
	}

	void OnTriggerEnter ( Collider other   ){
		
		
		if(other.name == "Player_sphere")  {
			
			if(level ==1)
				land_mine_s.open_skull_show();
			else if(level ==2)
				land_mine_s.Blow_up();
			
		}
	
	}
	
	
	void OnTriggerExit ( Collider other ){
		
		
		// Exit matters only for level 1; leaving a level 2 zone has no effect.
		if(other.name == "Player_sphere"  && level ==1)
			land_mine_s.closed_skull_show();
	}
}
