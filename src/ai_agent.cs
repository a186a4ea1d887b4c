/*
 * Moves this object toward target. It walks straight when the target is in line of sight, and
 * otherwise goes through objects tagged "waypoint". Update asks for a new path whenever the
 * current one is empty or its last point cannot see the target. To build one, both ends snap to
 * their nearest visible waypoint and the pathfinder component on this object searches between
 * them. follow_path then steps through the path by index, either moving the transform or setting
 * the rigidbody velocity. add_force suspends following for two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ai_agent : MonoBehaviour {
	
	private Transform my_trans;
	private pathfinder pathfinder_s;
	
	public Transform target;
	[HideInInspector]
	public Transform cur_target;
	private int cur_id;
	public float move_speed = 3;
	public float reach_distance = .5f;
	
	public bool always_follow;//imidiately find target and keep follow it
	public bool physics_follow;
	
	private bool target_reached;
	
	private bool follow_path_b = true;
	
	List<Transform> all_nodes = new List<Transform>();
	List<Transform> path 	 = new List<Transform>();
	
	public void Awake(){
		
		my_trans = transform;
		
		find_all_nodes();
		
		pathfinder_s = (pathfinder)gameObject.GetComponent(typeof(pathfinder));
		follow_path_b = true;
	}
	
	
	
	public void find_all_nodes(){
	
		GameObject[] wps = GameObject.FindGameObjectsWithTag("waypoint");
		
		foreach(var wp in wps){
		
			all_nodes.Add(wp.transform);
			
		}
		
	}
	
	
	//-------------------
	
	public node_script find_closest_nodes(Transform _target){
		
		float close_d  = Mathf.Infinity;
		
		float cur_dist = 0;
		
		Transform closest_n = null;
		
		
		foreach(Transform n in all_nodes){
		
			//detect visible
			RaycastHit hit = new RaycastHit();
			
			// Layers 2, 12, 14 and 15 are ignored by the sight test; inverting the mask keeps
			// every other layer.
			int layerMask = (1<<2) | (1<<12) | (1<<14) | (1<<15);
					layerMask = ~layerMask;
				
			// A node counts only if the first collider hit is the node itself. Among those, the
			// shortest straight distance wins.
			if(Physics.Linecast(_target.position, n.position, out hit, layerMask) && hit.transform == n){
				
				cur_dist = Vector3.Distance(_target.position, n.position);
		
				if(close_d > cur_dist){
					
					close_d   = cur_dist;
					closest_n = n; 
				}
				
			}
		}
		
		//return
		if(closest_n == null) return null;
	
		node_script n_comp = (node_script)closest_n.gameObject.GetComponent(typeof(node_script));
		
		return n_comp;
	}
	
	
	//------------------
	
	public void requst_path(){
		
		reset_agent();
		
		// A directly visible target makes the whole path just the target.
		if(is_it_visible(my_trans, target)){
		
			path.Add(target);
			
		}else{
		
			node_script start = find_closest_nodes(my_trans);
			node_script end   = find_closest_nodes(target);
			
			if(start == null || end == null) return;
			
			List<node_script> _path = pathfinder_s.calculate_path(start, end);
			
			if(_path == null) return;
			
			foreach(node_script n in _path){
				
				path.Add(n.my_trans);
			}
			
			
			
			//straighten path
			if(path.Count > 1){
				
				bool first_hit = is_it_visible(my_trans, path[0]);
				bool sec_hit   = is_it_visible(my_trans, path[1]);
				
				if(first_hit){  //if first node is visible do...
					
					if(sec_hit) //second node is also visible, remove first node
						path.RemoveAt(0);
					
				}
				
				
			}
			
			
		}
		
		
	
	}
	
	//---------
	
	public bool is_it_visible(Transform _from, Transform _tar){
		
		
		RaycastHit hit = new RaycastHit();
			
		int layerMask = (1<<2) | (1<<12) | (1<<14) | (1<<15);
				layerMask = ~layerMask;
		
		if(Physics.Linecast(_from.position, _tar.position, out hit, layerMask) && hit.transform == _tar)
			return true;
		else
			return false;
	}
	
	
	//----------
	public void Update(){
	
		if(target == null) return;
		
		// target_reached blocks new requests after arrival until follow_path clears it.
		if(!path_valid() && !target_reached){
		
			requst_path();
		}
		
		debug_path();
		
		if(follow_path_b)
			follow_path();
		
		
	}
	
	
	//--------------
	
	public bool path_valid(){
		
		
		// A path stays usable only while its final point can still see the target; a target moving
		// behind a wall forces a new request.
		return path.Count > 0 && is_it_visible(path[path.Count - 1], target);
		
	}
	
	//--------------------
	public void follow_path(){
		
		float dist_to_target = Vector3.Distance(my_trans.position, target.position);
		
		if(dist_to_target < reach_distance){
			
			//reset
			target_reached = true;
			
			if(!always_follow)
				target = null;
			
			reset_agent();
			
			return;
		}
		
		
		
		
		target_reached = false;
		
		
		
		// Direct sight overrides the path: the waypoint list is dropped and the agent heads
		// straight for the target.
		if(is_it_visible(my_trans, target)){
				
			cur_target = target;
			path.Clear();
			
			cur_id = 0;
		
		
		}else{
			
			if(cur_id < path.Count){
				
				cur_target = path[cur_id];
			
			}
			
				
			if(cur_target == null) return;
			
			//iterate waypoints
			if(Vector3.Distance(my_trans.position, cur_target.position) < .2f){
			   
				cur_id++;
				
				if(cur_id > path.Count - 1)
					cur_id = path.Count - 1;
				
			}	
			
			
		}
		
		
		if(!physics_follow){
			
			my_trans.position = Vector3.MoveTowards(my_trans.position, cur_target.position, Time.deltaTime * move_speed);
		
		}else{
		
			float old_d = Vector3.Distance(my_trans.position, cur_target.position);
			
			// Dividing the offset by its length gives a unit direction; e.g. offset (3,4,0) with
			// speed 3 gives velocity (1.8,2.4,0).
			rigidbody.velocity = ((cur_target.position - my_trans.position)/old_d) * move_speed;
			
		}
		
	}
	
	
	//------ -----------
	
	public void reset_agent(){
		
		path.Clear();
		cur_id = 0;
	
	}
	
	//------------------
	
	public void debug_path(){
		
		if(path.Count < 1) return;

		
		Debug.DrawLine(target.position, path[path.Count - 1].position, Color.red);
		
		for(int i = 0; i < path.Count ; i++){
			
			// The last index has no successor, so each drawn segment joins two consecutive
			// waypoints.
			if(i +2 > path.Count) continue;
			
			Debug.DrawLine(path[i].position, path[i + 1].position, Color.red);
			
		}
		
	}
	
	//--------------
	
	public void add_force(Vector3 _force, float _multi){
		
		rigidbody.AddForce(_force * _multi);
		
		// Following pauses so that path steering does not immediately overwrite the pushed
		// velocity.
		StartCoroutine(dont_follow_path_co());
	}
	//----
	public IEnumerator dont_follow_path_co(){
		
		follow_path_b = false;
		
		yield return new WaitForSeconds(2);
		
		follow_path_b = true;
		
	}

}
