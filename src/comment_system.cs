/*
 * Spawns the comment prefab at a position, gives it the parent to follow and its lifetime, and
 * returns its comment_one so the caller can fill in text and offsets.
 */
using UnityEngine;
using System;

[Serializable]
public class comment_system : MonoBehaviour
{
	public GameObject comment_prefab;
	
	public virtual comment_one spawn_comment(Transform _parent, Vector3 _pos, string _text, float _timmer)
	{
		GameObject cur_comment = (GameObject)Instantiate(comment_prefab, _pos, Quaternion.identity);
		comment_one cur_comment_s = (comment_one)cur_comment.GetComponent(typeof(comment_one));
		cur_comment_s.parent = _parent;
		cur_comment_s.timmer = _timmer;
		return cur_comment_s;
	}
	
	public virtual void Main()
	{
	}
	
}
