/*
 * Feeds the ai_agent on this object its target, cycling through patoll_points in order. It
 * advances when within 0.6 units of the current point and wraps to the first after the last.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class patrol : MonoBehaviour {
	
	Transform my_trans;
	
	
	public List<Transform> patoll_points = new List<Transform>();
	public bool use_patroll = true;
	private int cur_id;
	
	private ai_agent agent_s;
	
	
	
	public void Awake () {
		
		agent_s = (ai_agent)gameObject.GetComponent(typeof(ai_agent));
		
		my_trans = transform;
		
	}

	public void Update () {
		
		if(use_patroll)
			patroll();
		
	}
	
	//-----
	public void patroll(){
	
		if(Vector3.Distance(my_trans.position, patoll_points[cur_id].position) < 0.6f){
			
			cur_id += 1;
			
		}
		
		if(cur_id == patoll_points.Count)
			cur_id = 0;
		
		agent_s.target = patoll_points[cur_id];
		
	}
}
