/*
 * Toggles a cloak material with F, but only while selected_power is 1. cloak_chardge rises at 0.1
 * per second while cloaked and falls at the same rate otherwise. It is clamped to 0.15–0.9, and
 * hitting 0.9 forces the cloak off. Awake disables the component, and player_move's Start enables
 * it again.
 */
using UnityEngine;
using System; 
[System.Serializable]
public class cloak_script : MonoBehaviour{
  public Material def_material;
  public Material cloak_material;
  [HideInInspector]
  public bool cloak_active;
  public float cloak_chardge;
  public GameObject cloak_go;
  private power_manager power_manager_s;
  private player_move player_s;
  public void Awake () {
    power_manager_s  = this.gameObject.GetComponent<power_manager>();
    player_s  = this.gameObject.GetComponent<player_move>();
    this.enabled = false;
  }
  public void Update () {
    // Runs before the selection check, so the meter keeps moving when another power is selected.
    symbol_chardge();
    if(power_manager_s.selected_power != 1 || power_manager_s.power_wheel_on) return;
    if(Input.GetKeyDown(KeyCode.F) && !player_s.dead) {
      cloak_active = !cloak_active;
      if(cloak_active) activate_cloak(true);
      else             activate_cloak(false);
    }
  }
  public void activate_cloak(bool _on){
    if(_on) {
      renderer.material = cloak_material;
    }else{
      renderer.material = def_material;
    }
  }
  public void symbol_chardge () {
    if(cloak_active)cloak_chardge += Time.deltaTime/10;
    else cloak_chardge -= Time.deltaTime/10;
    if(cloak_chardge < 0.15f ) cloak_chardge = 0.15f;
    // From the 0.15 floor, a cloak lasts (0.9 - 0.15) / 0.1 = 7.5 s before it switches off.
    if(cloak_chardge > 0.9f) {
      cloak_chardge = 0.9f;
      if(cloak_active){
        activate_cloak(false);
        cloak_active = false;
      }
    }
    cloak_go.renderer.material.SetFloat("_Cutoff", cloak_chardge);
  }
}
