/*
 * Debris spawned when the player dies; set_speed hands the player's velocity to every child
 * rigidbody. When grap_lvl is 0 the object is simply destroyed after 5 s. Otherwise it waits 2 s
 * and then dissolves until it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System; 
[System.Serializable]
public class death_sphere : MonoBehaviour{
  public float cur_disolve;
  public bool apply_speed = true;
  public void set_speed(Vector3 _speec_vec){
    if(!apply_speed) return ;
    Component[] rigs = GetComponentsInChildren(typeof(Rigidbody));
		foreach(Rigidbody rig in rigs){ rig.velocity = _speec_vec; }
  }
  public void Update(){
    disolve();
  }
  public void Start ()
  {
    if(PlayerPrefs.GetInt("grap_lvl")==0) StartCoroutine(LQdisolve_begin());
    else StartCoroutine(disolve_begin());
  }
  public IEnumerator LQdisolve_begin ()
  {
    yield return new WaitForSeconds (5);
    Destroy(this.gameObject);
  }
  public IEnumerator disolve_begin ()
  {
    yield return new WaitForSeconds (2);
    start_disolveing =true;
  }
  public void disolve () {
    if(!start_disolveing) return;
    // Moves toward 2 by a fraction of the remaining gap each frame. Starting from 0, it reaches
    // 0.8 when 1 - e^(-t/10) = 0.4, about 5 s after dissolving begins.
    cur_disolve = Mathf.Lerp(cur_disolve,2,Time.deltaTime/10);
    Component[] rends = GetComponentsInChildren(typeof(Renderer));
		foreach(Renderer rend in rends){ rend.material.SetFloat("_SliceAmount", cur_disolve); }
    if(cur_disolve > 0.8f) Destroy(this.gameObject);
  }
  private bool start_disolveing;
}
