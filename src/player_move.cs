/*
 * Drives the player body: forces, jumps, speed caps, pickups, hazards, checkpoints, death and
 * respawn. Awake collects the sibling components, and Start enables the two that disable
 * themselves. Trigger tags and names choose the effect: points for cubes, a delayed death in
 * water, damping in a pool, parenting to a platform, or the level end. Coins inside a magnet
 * trigger are pulled toward the player each frame until they are collected, leave the trigger, or
 * the player dies. Death hides and freezes the body. respawn then waits 2 s and restores health,
 * camera and position.
 */
using UnityEngine;
using System.Collections;
using System; 
[System.Serializable]
public class player_move : MonoBehaviour{
  private Transform my_trans;
  private GameObject lq_shadow;
  private attack_script attack_s;
  private power_manager power_manager_s;
  private cloak_script cloak_script_s;
  private score_manager score_manager_s;
  private lvl_complete lvl_comp_s;
  private in_game_gui gui_s;
  private player_shadow blob_shadow_s;
  private collision_sounds collision_sounds_s;
  public GameObject dead_sphere_prefab;
  [HideInInspector]
  public bool dead;
  [HideInInspector]
  public float speed;
  [HideInInspector]
  public bool grounded;
  [HideInInspector]
  public bool lifting;
  private camera_follow cam_s;
  public GameObject water_splash_fx;
  public AudioClip pick_cube_fx;
  public AudioClip death_fx;
  public AudioClip water_splash;
  public void Awake(){
    Application.targetFrameRate = 60;
    my_trans = this.transform;
    // Respawn point used until a checkpoint is touched.
    awake_pos = my_trans.position;
    cam_s = GameObject.Find("Main CameraA").GetComponent<camera_follow>();
    attack_s  = this.gameObject.GetComponent<attack_script>();
    power_manager_s  = this.gameObject.GetComponent<power_manager>();
    cloak_script_s  = this.gameObject.GetComponent<cloak_script>();
    score_manager_s  = this.gameObject.GetComponent<score_manager>();
    lvl_comp_s  = this.gameObject.GetComponent<lvl_complete>();
    gui_s  = this.gameObject.GetComponent<in_game_gui>();
    blob_shadow_s  = this.gameObject.GetComponent<player_shadow>();
    collision_sounds_s  = this.gameObject.GetComponent<collision_sounds>();
  }
  public void Start(){
    // Both disable themselves in Awake; by now every Awake has run.
    power_manager_s.enabled = true;
    cloak_script_s.enabled = true;
  }
  public void Update(){
    if(dead) return;
    speed = rigidbody.velocity.magnitude;
    coin_magnet();
    // Dividing by 1.035 every frame at 60 fps leaves about 1.035^-60 ≈ 0.13 of the speed after one
    // second.
    if(in_pool && !rigidbody.isKinematic)rigidbody.velocity = rigidbody.velocity/1.035f;
    // Skipped while lifting or attacking, so forced pushes and the dash are not clipped to 7.
    if(!lifting && !attacking) limit_speed(7);
    if(Input.GetKeyDown(KeyCode.Space)) jump();
    if(!power_manager_s.power_wheel_on){
      if(Input.GetKey(KeyCode.A)) left_right(true);
      else if(Input.GetKey(KeyCode.D)) left_right(false);
    }
    // Any health below 1 calls die(true); the dead flag then stops Update until respawn resets
    // health to 100.
    if(player_health < 1) die(true);
  }
  /// <summary>
  /// _to 0 pushes up, 1 toward -x and 2 toward +x, after zeroing that velocity component so each
  /// push starts from rest on that axis. Any other value does nothing.
  /// </summary>
  public void lift_up(int _to){
    if(rigidbody.isKinematic) return;
    if(_to == 0){
      Vector3 new_vel = rigidbody.velocity;
      new_vel.y = 0;
      rigidbody.velocity = new_vel;
      rigidbody.AddForce(Vector3.up*850);
    }else if(_to == 1){
      Vector3 new_vel = rigidbody.velocity;
      new_vel.x = 0;
      rigidbody.velocity = new_vel;
      rigidbody.AddForce(Vector3.left*850);
    } else if(_to == 2){
      Vector3 new_vel = rigidbody.velocity;
      new_vel.x = 0;
      rigidbody.velocity = new_vel;
      rigidbody.AddForce(Vector3.right*850);
    }
  }
  public void die(bool _break){
    // Guards against a second death, for example from the health check and a collision in the same
    // frame.
    if(dead) return ;
    if(_break){
      GameObject dead_sphere_go = Instantiate(dead_sphere_prefab,my_trans.position, Quaternion.identity) as GameObject;
      death_sphere dead_sphere = dead_sphere_go.GetComponent<death_sphere>();
      dead_sphere.set_speed(rigidbody.velocity);
      GameObject.Find("Main CameraA").audio.PlayOneShot(death_fx,10);
    }
    blob_shadow_s.use = false;
    powers_parent.SetActive(false);
    active_player(false);
    dead=true;
    StartCoroutine(respawn());
    // Iterates over a copy because the loop removes from the list; entries can already be
    // destroyed, hence the null check.
    foreach(Transform cube in new System.Collections.Generic.List<Transform>(attracted_coins)){
      attracted_coins.Remove(cube);
      if(cube != null) Destroy(cube.gameObject);
    }
  }
  public void active_player(bool _on){
    if(_on){
      rigidbody.isKinematic = false;
      renderer.enabled = true;
      collider.enabled = true;
    } else{
      rigidbody.isKinematic = true;
      renderer.enabled = false;
      collider.enabled = false;
    }
  }
  public void jump(){
    if(rigidbody.isKinematic || dead) return;
    if(in_pool){
      // In a pool, jumps add force and have no air-jump limit.
      rigidbody.AddForce(Vector3.up*1000);
    }else {
      // Off the ground, one extra jump is allowed; air_jumped is reset only by a ground contact in
      // OnCollisionEnter. The jump adds 8.5 to the current vertical speed instead of replacing it.
      if(!grounded) if(!air_jumped) air_jumped = true; else return;
      audio.Stop();
    grounded = false;
    Vector3 new_vel = rigidbody.velocity;
    new_vel.y = rigidbody.velocity.y+8.5f;
    rigidbody.velocity = new_vel;
    }
  }
  public void left_right(bool _left){
    // true adds force along +x, false along -x, 10 units per frame while held.
    if(_left)rigidbody.AddForce(Vector3.right*10);
    else rigidbody.AddForce(Vector3.left*10);
  }
  /// <summary>
  /// x is capped in both directions, y only upward at _limit + 2 (9 for the usual 7), so falling
  /// speed is never capped.
  /// </summary>
  public void limit_speed(float _limit){
    if(rigidbody.isKinematic) return;
    if(rigidbody.velocity.x > _limit){
      Vector3 new_vel = rigidbody.velocity;
      new_vel.x = _limit;
      rigidbody.velocity = new_vel;
    }
    if(rigidbody.velocity.x < -_limit){
      Vector3 new_vel = rigidbody.velocity;
      new_vel.x = -_limit;
      rigidbody.velocity = new_vel;
    }
    if(rigidbody.velocity.y > _limit+2){
      Vector3 new_vel = rigidbody.velocity;
      new_vel.y = _limit+2;
      rigidbody.velocity = new_vel;
    }
  }
  public void OnCollisionEnter(Collision collision){
    collision_sounds_s.PlayOneBump();
    // An enemy kills only on an impact faster than 15; slower hits fall through to the other
    // checks.
    if(collision.collider.tag == "ai_enemy") if(collision.relativeVelocity.magnitude > 15){
      die(true);
      return;
    }
    if(collision.collider.tag == "pices") collision.gameObject.rigidbody.velocity = rigidbody.velocity/10;
    foreach(ContactPoint contact in collision.contacts){
      // Only a contact more than 0.2 below the centre counts as ground, so wall hits do not
      // restore jumps.
      if(contact.point.y < my_trans.position.y-0.2f)
      {
        grounded = true;
        air_jumped = false;
        break;
      }
    }
  }
  public void spawn_splash(){
    Instantiate(water_splash_fx,my_trans.position - new Vector3(0,0.5f,0), Quaternion.identity);
    GameObject.Find("Main CameraA").audio.PlayOneShot(water_splash,10);
  }
  /// <summary>
  /// A coroutine so the water case can wait 1 s before dying; every other branch finishes at once.
  /// </summary>
  public IEnumerator OnTriggerEnter(Collider other){
    if(other.tag == "cube_collectable"){
      if(attracted_coins.Contains(other.transform)) attracted_coins.Remove(other.transform);
      Destroy(other.gameObject);
      GameObject.Find("Main CameraA").audio.PlayOneShot(pick_cube_fx,7);
      gui_s.actual_score +=10;
    }else if(other.tag == "cube_collectable_green"){
      if(attracted_coins.Contains(other.transform)) attracted_coins.Remove(other.transform);
      Destroy(other.gameObject);
      GameObject.Find("Main CameraA").audio.PlayOneShot(pick_cube_fx,7);
      gui_s.actual_score +=25;
    }else if(other.tag == "coin_magnet"){
      // Stores the trigger's parent (the coin itself), and OnTriggerExit removes that same parent.
      attracted_coins.Add(other.transform.parent);
    }else if(other.tag == "water_surface"){
      // Water: speed cut to 1/20, aim cancelled without a launch, camera detached, then death
      // without debris after 1 s.
      rigidbody.velocity = rigidbody.velocity/20;
      spawn_splash();
      attack_s.dischardge_attack(false);
      cam_s.enabled = false;
      yield return new WaitForSeconds(1);
      die(false);
    }else if(other.tag == "pool"){
      in_pool = true;
      spawn_splash();
    }else if(other.tag == "checkpoint"){
      last_checkpoint_trans = other.transform;
      checkpoint checkpoint_s = other.gameObject.GetComponent<checkpoint>();
      checkpoint_s.make_it_green();
    }else if(other.name == "platform_one") my_trans.parent = other.transform;
      else if(other.name == "level_end"){
      gui_s.enabled = false;
      lvl_comp_s.enabled = true;
      lvl_comp_s.actual_score = gui_s.actual_score;
      // Near-freezes the game instead of pausing it completely.
      Time.timeScale = 0.0001f;
    }
    else if(other.tag == "cube_collectable_red"){
      if(attracted_coins.Contains(other.transform)) attracted_coins.Remove(other.transform);
      Destroy(other.gameObject);
      GameObject.Find("Main CameraA").audio.PlayOneShot(pick_cube_fx,7);
      score_manager_s.send_score(my_trans.position, 30,true);
      // Records per level index that this level's red cube was collected.
      PlayerPrefs.SetInt("collected_"+Application.loadedLevel,1);
    }
  }
  public void OnTriggerExit(Collider other){
    if(other.tag == "pool") in_pool = false;
    else if(other.tag == "coin_magnet") attracted_coins.Remove(other.transform.parent);
    else if(other.name == "platform_one"){
      my_trans.parent = null;
      // On leaving a platform, its fake_velocity is added to x so the player keeps the platform's
      // motion.
      float fake_vel = other.transform.parent.gameObject.GetComponent<platform>().fake_velocity;
      Vector3 new_vel = rigidbody.velocity;
      new_vel.x = rigidbody.velocity.x + fake_vel;
      rigidbody.velocity = new_vel;
    }
  }
  public void coin_magnet () {
    foreach(Transform cube in attracted_coins){
      float dist = Vector3.Distance(cube.position,my_trans.position);
      // The Lerp fraction grows with distance. At 60 fps and distance 1 it is about 0.17; at
      // distance 6 or more it reaches 1, and the coin snaps onto the player.
      cube.position = Vector3.Lerp(cube.position,my_trans.position,Time.deltaTime*10*dist);
    }
  }
  public IEnumerator respawn(){
    yield return new WaitForSeconds(2);
    blob_shadow_s.use = true;
    powers_parent.SetActive(true);
    rigidbody.isKinematic = false;
    rigidbody.velocity = new Vector3(0,0,0);
    in_pool = false;
    player_health = 100;
    cam_s.enabled = true;
    active_player(true);
    if(last_checkpoint_trans == null) my_trans.position = awake_pos;
    else my_trans.position = last_checkpoint_trans.position + new Vector3(0,0.5f,0);
    dead = false;
    score_manager_s.send_score(my_trans.position, 80,false);
    // Detaches from any platform the player died on.
    my_trans.parent = null;
  }
  [HideInInspector]
  public int player_health = 100;
  [HideInInspector]
  public bool attacking;
  public GameObject powers_parent;
  [HideInInspector]
  public bool air_jumped;
  private System.Collections.Generic.List<Transform> attracted_coins = new System.Collections.Generic.List<Transform>();
  private bool draging;
  private Transform last_checkpoint_trans;
  private Vector3 awake_pos = new Vector3(0,0,0);
  private bool in_pool;
}
