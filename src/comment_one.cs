/*
 * Floating speech label that follows a parent transform at an optional offset and destroys itself
 * when the parent is gone or its countdown runs out. Its children stay hidden for three frames and
 * are then shown by a coroutine, so Update has already placed the label before it becomes visible.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class comment_one : MonoBehaviour
{
	private Transform my_trans;
	[HideInInspector()]
	public GameObject my_go;
	[HideInInspector()]
	public Transform parent;
	public TextMesh[] texts;
	public float timmer = -1.0f;
	public bool down;
	public bool left;
	
	public virtual void Awake()
	{
		my_go = gameObject;
		my_trans = transform;
		// Needs at least three text meshes; any line the caller does not fill stays blank.
		texts[0].text = string.Empty;
		texts[1].text = string.Empty;
		texts[2].text = string.Empty;
		foreach (Transform cur_trans in transform)
		{
			cur_trans.gameObject.SetActive(false);
		}
	}
	
	public virtual void Start()
	{
		StartCoroutine(fix_snap_co());
	}
	
	public virtual void Update()
	{
		if (parent != null)
		{
			if (down && !left)
			{
				my_trans.position = parent.position - new Vector3(0, 2f, 0);
			}
			else if (left && !down)
			{
				my_trans.position = parent.position - new Vector3(-3.6f, 0, 0);
			}
			else if (left && down)
			{
				my_trans.position = parent.position - new Vector3(-3.6f, 2f, 0);
			}
			else
			{
				my_trans.position = parent.position;
			}
		}
		else
		{
			Destroy(gameObject);
		}
		// A timmer of -1 means no timeout; any other value counts down in seconds.
		if (timmer != -1.0f)
		{
			timmer -= Time.deltaTime;
			if (timmer < 0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public virtual IEnumerator fix_snap_co()
	{
		yield return null;
		yield return null;
		yield return null;
		foreach (Transform cur_trans in transform)
		{
			cur_trans.gameObject.SetActive(true);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
