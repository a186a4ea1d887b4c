/*
 * In level 0, strips score_manager from Player_sphere and destroys this object; Awake does the
 * lookup first.
 */
using System;
using UnityEngine;

[Serializable]
public class if_main_menu : MonoBehaviour
{
	private GameObject player_go;

	public virtual void Awake()
	{
		player_go = GameObject.Find("Player_sphere");
	}
	
	public virtual void Start()
	{
		if(Application.loadedLevel==0)
		{
			Destroy(player_go.GetComponent(typeof(score_manager)));
			Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
