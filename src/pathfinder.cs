using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Best-first search over node_script links, where every step costs 1. Costs live on the shared
/// nodes, so each search overwrites the last.
/// </summary>
[System.Serializable]
public class pathfinder : MonoBehaviour {
	
	List<node_script> open_list = new List<node_script>();
	List<node_script> closed_list = new List<node_script>();
	[HideInInspector]
	public List<node_script> all_nodes = new List<node_script>();
	
	node_script cur_node;
	
	/// <summary>
	/// These statics are shared by every pathfinder instance.
	/// </summary>
	[System.NonSerialized]
	public static List<node_script> last_path 	 = new List<node_script>();
	[System.NonSerialized]
	public static node_script 		last_start;
	[System.NonSerialized]
	public static node_script		last_end;
	
	
	public void Awake(){
	
		find_all_nodes();
	}
	
	public void find_all_nodes(){
	
		GameObject[] all_wps = GameObject.FindGameObjectsWithTag("waypoint");
		
		foreach(GameObject go in all_wps)
			all_nodes.Add((node_script)go.GetComponent(typeof(node_script)));
		
	}
	
	
	/// <summary>
	/// calculates a path from the start to finish node.
	/// </summary>
	public List<node_script> calculate_path(node_script start_n, node_script end_n){
	
		
		//return last path if it's possible
		if(last_end == end_n && start_n == last_start) {
			// The cache key is only the two endpoints, and the same list instance is returned each
			// time.
			return last_path;
		}
		
		
		//reset
		last_end  = end_n;
		last_start = start_n;

		
		//first reset all nodes:
		//foreach node: g = 0; h = 0; f = 0; parent = null;
		reset_all_nodes();
		//--------------
		
		//add start node to open list
		open_list.Add(start_n);
		
		while(open_list.Count > 0){
		
			//get node with samllest f cost from list
			float f_cost = 0;
			// With strict <, ties keep the earliest node in open_list.
			float best_f_cost = Mathf.Infinity;
			
			foreach(node_script n in open_list){
			
				f_cost = n.F_cost;
				
				if(f_cost < best_f_cost){
					
					cur_node = n;
					best_f_cost = f_cost;
					
				}
				
			}
			
			
			//path found
			
			if(cur_node == end_n){
				
				return construct_path(cur_node, start_n);//path is ready, ship it
			
			}
			//--------------
			
			open_list.Remove(cur_node);
			closed_list.Add(cur_node);
			
			//foreach neighbour:
			foreach(node_script n in cur_node.next_nodes){
			
				//if closed list contains n -> next
				if(closed_list.Contains(n))
						continue;
				
				if(open_list.Contains(n) && cur_node.G_cost < n.G_cost){
					
					n.my_parent = cur_node;
					n.G_cost 	= cur_node.G_cost + 1;
					n.F_cost 	= n.G_cost + n.H_cost;
					
				}
				
				
				if(!open_list.Contains(n)){
					
					n.G_cost 	= cur_node.G_cost + 1;
					// The heuristic is truncated to int, so 7.8 becomes 7.
					n.H_cost    = (int)n.calc_heuristic(end_n);
					n.F_cost	= n.G_cost + n.H_cost;
					
					n.my_parent = cur_node;
					
					
					//put n in open list
					open_list.Add(n);
					
					
					
				}
				
				
				
			}
			
			
			
		}
		
		// Reached when the open list runs out without arriving at end_n.
		last_path = null;
		return null;
	}
	
	
	public List<node_script> construct_path(node_script _end_node, node_script _start_n){
	
		List<node_script> cur_path = new List<node_script>();
		
		// The start node has no parent, so the loop stops before adding it. When start equals end,
		// the result is just [start].
		for(node_script n = _end_node; n.my_parent != null; n = n.my_parent){
			
			cur_path.Add(n);
			
		}
		
		cur_path.Add(_start_n);
		cur_path.Reverse();
		
		last_path = cur_path;
		
		return cur_path;
	}


	/// <summary>
	/// Only nodes found in Awake are reset.
	/// </summary>
	public void reset_all_nodes(){
	
		cur_node = null;
		
		foreach(node_script n in all_nodes){
		
			n.G_cost = 0;
			n.F_cost = 0;
			n.H_cost = 0;
			
			n.my_parent = null;
			
			
		}
		
		open_list.Clear();
		closed_list.Clear();
		
	}

}
