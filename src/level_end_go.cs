/*
 * On Awake, totals the best score a level allows and derives the star thresholds. Each
 * cube_collectable adds 10 and each breakable adds its wall_block reward; two stars need 70% and
 * three need 95%.
 */
using System;
using UnityEngine;

[System.Serializable]
public class level_end_go : MonoBehaviour {
	
	public float two_star_score;
	public float three_star_score;
	public float highest_possible;
	
	public level_end_go () {}
	
	public virtual void  Awake (){
		
		GameObject[] _all_cubes = GameObject.FindGameObjectsWithTag ("cube_collectable");
		GameObject[] _all_breakable = GameObject.FindGameObjectsWithTag ("breakable");
		var _all_breakable_s = new System.Collections.Generic.List<wall_block >();
		foreach ( GameObject go in _all_breakable ) _all_breakable_s.Add ( ( wall_block ) go.GetComponent ( typeof ( wall_block ) ) );
		
		// Example: 5 cubes plus two blocks worth 25 give 100, so the thresholds are 70 and 95.
		foreach ( GameObject go in _all_cubes ) highest_possible += 10;
		foreach ( wall_block s in _all_breakable_s ) highest_possible += s.reward;
	
		two_star_score = 0.7f * highest_possible;
		three_star_score = 0.95f * highest_possible;
		
	}

	public virtual void  Main (){}
}
