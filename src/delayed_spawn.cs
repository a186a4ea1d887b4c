/*
 * Reveals child pieces gradually. Awake collects the direct children and may swap in a dissolve
 * material. A coroutine started in Start then enables one piece per frame, so 30 pieces take about
 * 30 frames.
 */
using System;
using UnityEngine;

[System.Serializable]
public class delayed_spawn : MonoBehaviour {

	System.Collections.Generic.List<GameObject> pices;
	
	public Material disolve_mat;
	
	public delayed_spawn () {
		pices = new System.Collections.Generic.List<GameObject >();
	}
	
	public virtual void  Awake (){
		foreach ( Transform pice in transform ){
			pices.Add ( pice.gameObject );
		}
		
		setHD_Disolve_Mat();
	}
	
	public virtual void  Start (){
		StartCoroutine ( activate_pices () );
	}
	
	
	public virtual void  setHD_Disolve_Mat (){
		// GetInt yields 0 for a missing key, so the swap happens only when the setting was stored
		// as 1.
		if ( PlayerPrefs.GetInt ( "grap_lvl" ) == 1 ){
			foreach ( GameObject pice in pices ){
				pice.renderer.material = disolve_mat;
				pice.renderer.material.SetFloat ( "_SliceAmount", 0 );
			}
		}
	}
	
	public virtual System.Collections.IEnumerator  activate_pices (){
		foreach ( GameObject pice in pices ){
			yield return null;
			pice.collider.enabled = true;
			pice.renderer.enabled = true;
		}
	
	}

	public virtual void  Main (){}
}
