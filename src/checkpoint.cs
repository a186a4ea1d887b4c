/*
 * Marks one checkpoint as the active one. Activation turns its own lasers and light green, turns
 * every other tagged laser and light red, clears the green flag on the other checkpoints and
 * spawns an icon above itself. Awake collects those other lasers, lights and checkpoints by tag,
 * so only objects that are tagged and present when Awake runs are affected.
 */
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
	
	public void Awake()
	{
		my_trans=transform;
		
		GameObject[] tagged = GameObject.FindGameObjectsWithTag("check_point_laser");
		foreach (GameObject laser in tagged)
			all_lasers.Add(laser);
		
		foreach(GameObject laser in my_lasers)
		{
			all_lasers.Remove(laser);
		}
		
		tagged = GameObject.FindGameObjectsWithTag("checkpoint_light");
		foreach (GameObject light_go in tagged)
			all_lights.Add(light_go);
		all_lights.Remove(my_light);
		
		
		tagged = GameObject.FindGameObjectsWithTag("checkpoint");
		foreach (GameObject check_go in tagged)
			checkpoint_s_all.Add((checkpoint)check_go.GetComponent(typeof(checkpoint)));
		checkpoint_s_all.Remove(this);
	}
	
	public void make_it_green()
	{
		// Returning early means a repeat activation of an already green checkpoint does nothing,
		// so the icon is not spawned again.
		if(green)
			return;
		
		green = true;
		
		foreach(checkpoint check in checkpoint_s_all)
		{
			check.green=false;
		}
		
		foreach(GameObject laser in my_lasers)
		{
			laser.renderer.material = green_laser_mat;
		}
		
		foreach(GameObject laser in all_lasers)
		{
			laser.renderer.material = red_laser_mat;
		}
		
		foreach(GameObject light_go in all_lights)
		{
			light_go.light.color = Color.red;
		}
		my_light.light.color=Color.green;
		
		Instantiate(check_icon,my_trans.position+new Vector3(0,1.5f,0.8f),Quaternion.identity);
	}
}
