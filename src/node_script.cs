/*
 * Marks a waypoint node for the pathfinder. On Awake it links itself to every waypoint it can see
 * through the unmasked layers. It also holds the G, H and F costs and the parent link that the
 * pathfinder overwrites during each search.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class node_script : MonoBehaviour {
	
	[HideInInspector]
	public Transform my_trans;
	[HideInInspector]
	public GameObject my_go;
	
	public int G_cost;
	public int H_cost;
	public int F_cost;
	
	public node_script my_parent;
	
	public List<node_script> next_nodes = new List<node_script>();
	
	public GameObject[] all_nodes;
	
	
	public void Awake(){
		
		my_trans = transform;
		my_go	 = gameObject;
		
		all_nodes = GameObject.FindGameObjectsWithTag("waypoint");
		find_possible_wps();
		
	}
	
	
	
	public void find_possible_wps(){
		
		foreach(GameObject _go in all_nodes){
			
			RaycastHit _hit = new RaycastHit();
			
			int layerMask = (1<<2) | (1<<12) | (1<<14) | (1<<15);
				layerMask = ~layerMask;
			
			if(Physics.Linecast(my_trans.position, _go.transform.position, out _hit, layerMask) && _hit.transform.gameObject == _go){
				
				
				//OK, this node is visible from this node ->add to possible connections
				
				next_nodes.Add((node_script)_go.GetComponent(typeof(node_script)));
				
			}
			
		}
		
		
	}
	
	
	/// <summary>
	/// calculates the h cost for this node 
	/// </summary>
	public float calc_heuristic(node_script _end){
	
		// Manhattan distance on x and y only, ignoring z; e.g. nodes at (0,0,5) and (3,4,0) give
		// 7.
		return Mathf.Abs(my_trans.position.x - _end.my_trans.position.x) + Mathf.Abs(my_trans.position.y - _end.my_trans.position.y);
		 
	}
	
	
}
