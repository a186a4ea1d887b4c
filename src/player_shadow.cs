/*
 * Places a shadow blob under this object using raycasts against layer 18, only while use is set
 * and the grap_lvl preference is 0. Start detaches the blob from its parent so it moves on its
 * own, and Update hides it whenever a check or ray fails.
 */
using System;
using UnityEngine;

[Serializable]
public class player_shadow : MonoBehaviour
{
	private Transform my_trans;
	[HideInInspector]
	public bool use;
	public GameObject shadow_blob;
	private Transform shadow_blob_trans;
	public Vector3 target = new Vector3(-0.4f, 2f, 0.4f);
	public Vector3 sec_ray = new Vector3(0f, 0f, 0f);
	
	public virtual void Start()
	{
		shadow_blob_trans = shadow_blob.transform;
		shadow_blob_trans.parent = null;
		my_trans = transform;
		if(PlayerPrefs.GetInt("grap_lvl")==0)
			use = true;
		else
			use = false;
	}
	
	public virtual void Update()
	{
		// Same as use being true and grap_lvl being 0; the preference is read every frame.
		if( !(!use || PlayerPrefs.GetInt("grap_lvl")!=0))
		{
			// The rays hit only layer 18.
			var layerMask = 1 << 18;
			RaycastHit hit_fw;
			Debug.DrawRay(my_trans.position+sec_ray, (-Vector3.up+target+sec_ray)*3);
			// The offset ray, up to 3.5 long, must hit before the main ray, up to 3 long,
			// positions the blob.
			if(Physics.Raycast(my_trans.position+sec_ray, -Vector3.up + target + sec_ray, out hit_fw,3.5f,layerMask))
			{
				RaycastHit hit;
				Debug.DrawRay(my_trans.position, (-Vector3.up+target)*3);
				if(Physics.Raycast(my_trans.position, -Vector3.up + target, out hit,3,layerMask))
				{
					// Lifted 0.1 above the hit point so the blob sits on the surface, with
					// rotation easing toward the hit normal.
					shadow_blob_trans.position = hit.point+new Vector3(0f,0.1f,0f);
					var temp_q = Quaternion.LookRotation(hit.normal);
					shadow_blob_trans.rotation = Quaternion.Slerp(shadow_blob_trans.rotation,temp_q,Time.deltaTime*25);
					shadow_blob.renderer.enabled = true;
				}
				else
					shadow_blob.renderer.enabled = false;
			}
			else
				shadow_blob.renderer.enabled = false;
			
		}
		else
			shadow_blob.renderer.enabled = false;
	}
	
	public virtual void Main()
	{
	}
}
