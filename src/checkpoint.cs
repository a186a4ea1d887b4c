using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class checkpoint : MonoBehaviour
{
	Transform my_trans;
	
	[HideInInspector]
	public bool green;
	
	public GameObject check_icon;
	
	public Material green_laser_mat;
	
	public Material red_laser_mat;
	
	public List<GameObject> my_lasers = new List<GameObject>();
	List<GameObject> all_lasers = new List<GameObject>();
	
	public GameObject my_light ;
	List<GameObject> all_lights = new List<GameObject>();
	
	List<checkpoint> checkpoint_s_all = new List<checkpoint>();
	
	/// <summary>
	/// Collects every other checkpoint's lasers, lights and script, so make_it_green can turn them
	/// red.
	/// </summary>
	public void Awake()
	{
		my_trans=transform;
		
		GameObject[] all_into_one = GameObject.FindGameObjectsWithTag("check_point_laser");
		foreach (GameObject bla in all_into_one)
			all_lasers.Add(bla);
		
		foreach(GameObject bla in my_lasers)
		{
			all_lasers.Remove(bla);
		}
		
		all_into_one = GameObject.FindGameObjectsWithTag("checkpoint_light");
		foreach (GameObject bla in all_into_one)
			all_lights.Add(bla);
		all_lights.Remove(my_light);
		
		
		all_into_one = GameObject.FindGameObjectsWithTag("checkpoint");
		foreach (GameObject bla in all_into_one)
			checkpoint_s_all.Add((checkpoint)bla.GetComponent(typeof(checkpoint)));
		checkpoint_s_all.Remove(this);
	}
	
	public void make_it_green()
	{
		// Only one checkpoint should be green at a time; reaching it again does nothing, not even
		// a new icon.
		if(green)
			return;
		
		green = true;
		
		foreach(checkpoint check in checkpoint_s_all)
		{
			check.green=false;
		}
		
		foreach(GameObject bla in my_lasers)
		{
			bla.renderer.material = green_laser_mat;
		}
		
		foreach(GameObject bla in all_lasers)
		{
			bla.renderer.material = red_laser_mat;
		}
		
		foreach(GameObject bla in all_lights)
		{
			bla.light.color = Color.red;
		}
		my_light.light.color=Color.green;
		
		Instantiate(check_icon,my_trans.position+new Vector3(0,1.5f,0.8f),Quaternion.identity);
	}
}
