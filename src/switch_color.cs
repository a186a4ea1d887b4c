/*
 * Sets the parent's renderer to green_material while an object named Player_sphere is inside this
 * trigger, and on exit restores the material captured in Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class switch_color : MonoBehaviour
{
	private GameObject text;
	public Material white_material;
	public Material green_material;
	
	public virtual void Awake()
	{
		text = transform.parent.gameObject;
		white_material = text.renderer.material;
	}
	
	public virtual void OnTriggerEnter( Collider other  )
	{
		if(other.name=="Player_sphere")
			text.renderer.material = green_material;
	}
	
	public virtual void OnTriggerExit( Collider other  )
	{
		if(other.name=="Player_sphere")
			text.renderer.material = white_material;
	}

	public virtual void Main()
	{
	}
}
