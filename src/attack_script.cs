/*
 * Implements a hold-to-charge dash that runs only while selected_power is 0 and the power wheel is
 * closed. Holding F (or the power_down flag) slows time to a quarter, stops the body and spins an
 * aim marker around the player. Releasing launches the player toward the marker and starts a
 * cooldown coroutine. chardge_level is clamped to 0.1–1.1 every frame and drives the tribe mark's
 * cutoff. The player_move attacking flag stays set for 2.8 s, which lifts its speed cap during the
 * dash.
 */
using UnityEngine;
using System.Collections;
using System; 
[System.Serializable]
public class attack_script : MonoBehaviour{
  private Transform my_trans;
  private player_move player_s;
  public GameObject aim_go;
  private Transform aim_trans;
  public GameObject tribe_mark_go;
  public float chardge_level;
  private power_manager power_manager_s;
  public void Awake() {
    my_trans = this.transform;
    player_s  = this.gameObject.GetComponent<player_move>();
    aim_go.SetActive(false);
    aim_trans = aim_go.transform;
    can_attack = true;
    chardge_level = 0.1f;
    power_manager_s  = this.gameObject.GetComponent<power_manager>();
  }
  public void Update () {
    if(power_manager_s.selected_power != 0 || power_manager_s.power_wheel_on) return;
    // Drains 1/16 per second while not aiming, so dropping from 1.1 back under 0.25 takes (1.1 -
    // 0.25) * 16 = 13.6 s.
    if(!prep_attack) chardge_level -= Time.deltaTime/16;
    limit_chardge();
    if(Input.GetKey(KeyCode.F) || power_manager_s.power_down){
      if(can_attack && !player_s.dead){
        // A new charge can begin only once the level has drained below 0.25; after that
        // prep_attack keeps it going regardless of the level.
        if(chardge_level < 0.25f || prep_attack){
          chardge_attack();
          power_manager_s.can_use_wheel = false;
        }
      }
    }
    if(Input.GetKeyUp(KeyCode.F) || power_manager_s.power_up){
      if(prep_attack){
        dischardge_attack(true);
        power_manager_s.can_use_wheel = true;
      }
    }
  }
  public void chardge_attack () {
    // Uses unscaledDeltaTime, which timeScale does not shrink, so the fill rate does not slow
    // down with the 0.25 time scale.
    chardge_level += Time.unscaledDeltaTime/5;
    prep_attack = true;
    Time.timeScale = 0.25f;
    rigidbody.freezeRotation = true;
    rigidbody.velocity = new Vector3(0,0,0);
    aim_go.SetActive(true);
    // Turns 2.5 degrees per frame about the z axis; at 60 fps that is 150 degrees per second.
    aim_trans.RotateAround(my_trans.position,Vector3.forward,2.5f);
    // The marker's distance from the player scales this vector, so it sets the launch speed as
    // well as the direction.
    attack_direction = aim_trans.position - my_trans.position;
  }
  public void dischardge_attack (bool _attack) {
    chardge_level = 1.1f;
    Time.timeScale = 1;
    prep_attack = false;
    // Replaces all constraint flags, which undoes the full rotation freeze set while aiming.
    rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    aim_go.SetActive(false);
    // With false, aiming is cancelled without a launch, but the cooldown still starts.
    if(_attack) rigidbody.velocity = attack_direction*18;
    StartCoroutine(can_attack_co());
  }
  public IEnumerator can_attack_co () {
    can_attack = false;
    player_s.attacking = true;
    yield return new WaitForSeconds(1.8f);
    can_attack = true;
    yield return new WaitForSeconds(1);
    player_s.attacking = false;
  }
  public void limit_chardge () {
    if(chardge_level < 0.1f) chardge_level = 0.1f;
    if(chardge_level > 1.1f) chardge_level = 1.1f;
    tribe_mark_go.renderer.material.SetFloat("_Cutoff", chardge_level);
  }
  public void restore_power (){
    chardge_level = 0.1f;
  }
  private bool can_attack = true;
  private Vector3 attack_direction = new Vector3(0,0,0);
  public bool prep_attack;
}
