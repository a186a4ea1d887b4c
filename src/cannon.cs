/*
 * Fires `projectile_prefab` from two spawn points in turn, waiting `delay` after each shot. It
 * fires only while the object named "Main CameraA" is within 20 units.
 */
using UnityEngine;
using System.Collections;

public class cannon : MonoBehaviour {
	
	Transform my_trans;
	Transform camera_trans;
	
	public Transform spawn_1;
	public Transform spawn_2;
	
	public float delay;
	
	public GameObject projectile_prefab;
	
	
	public cannon ()
{
		delay = 2.5f;
	}
	
	void Awake(){
		camera_trans = GameObject.Find("Main CameraA").transform;
	}


	
	// Use this for initialization
	void Start()
{
		my_trans = transform;
		StartCoroutine( shoot_co () );
	}


	public virtual IEnumerator shoot_co ()
{
		// Out of range, the distance is checked once per frame. In range, a full pair of shots is
		// fired before the next check, so one cycle takes 2 × delay (5 s by default).
		for(;;){
			
			yield return null;
			
			
			float dist = Vector3.Distance(my_trans.position,camera_trans.position);
			
			if(dist>20){
				continue;
			}
			

				Instantiate(projectile_prefab,spawn_1.position,spawn_1.rotation);
			
			yield return new  WaitForSeconds(delay);
			
			Instantiate(projectile_prefab,spawn_2.position,spawn_2.rotation);
			
			yield return new  WaitForSeconds(delay);
			
			
		}
		
	}
	
	
}
