/*
 * Each frame, draws a line renderer beam from this object along its forward axis to the first
 * collider a raycast hits, or to miss_point when nothing is hit.
 */
using UnityEngine;
using System;

[Serializable]
public class laser_ray : MonoBehaviour
{
	private Transform my_trans;
	private LineRenderer line_r;
	public Transform miss_point;
	
	public virtual void Awake()
	{
		my_trans = transform;
		line_r = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));
	}
	
	public virtual void Update()
	{
		line_r.SetPosition(0, my_trans.position);
		ray_cast_end();
	}
	
	public virtual void ray_cast_end()
	{
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(my_trans.position, my_trans.forward, out hit))
		{
			line_r.SetPosition(1, hit.point);
		}
		else
		{
			line_r.SetPosition(1, miss_point.position);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
