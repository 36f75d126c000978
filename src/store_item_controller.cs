/*
 * Stores the counts of air strikes, medic packs and shields in PlayerPrefs, shows them on the
 * InGameGUI and spends them. Awake creates any missing keys before Start reads them, so a first
 * run starts with one air strike, one medic pack and no shields. Each use lowers a count, saves it
 * and refreshes the GUI.
 */
using UnityEngine;

public class store_item_controller : MonoBehaviour {
  GameObject player;
  InGameGUI gui_script;

  int air_strike_count;
  bool can_bombar;
  int medic_pack_count;
  int shield_count;
  public GameObject jet;

  void Awake() {
    set_player_prefs();
  }

  // Use this for initialization
  void Start() {
    // gui_script is still null at this point, so the GUI refresh inside is skipped; the next call
    // to set_gui_values does it instead.
    calculate_variable_values();
    gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
    set_gui_values();
    can_bombar = true;
    if(GameObject.FindGameObjectWithTag("Player")) {
      player = GameObject.FindGameObjectWithTag("Player");
    }
  }

  public void set_player_prefs() {
    if(!PlayerPrefs.HasKey("air_strike_count")) {
      PlayerPrefs.SetInt("air_strike_count", 1);
    }
    if(!PlayerPrefs.HasKey("medic_pack_count")) {
      PlayerPrefs.SetInt("medic_pack_count", 1);
    }
    if(!PlayerPrefs.HasKey("shield_count")) {
      PlayerPrefs.SetInt("shield_count", 0);
    }
  }

  public void calculate_variable_values() {
    air_strike_count = PlayerPrefs.GetInt("air_strike_count", 1);
    medic_pack_count = PlayerPrefs.GetInt("medic_pack_count", 1);
    // The fallback of 1 differs from the seeded 0, but Awake has already created the key.
    shield_count = PlayerPrefs.GetInt("shield_count", 1);

    if(gui_script != null) {
      set_gui_values();
    }
  }

  /// <summary>
  /// gui_script must already be assigned, which Start does.
  /// </summary>
  public void set_gui_values() {
    gui_script.set_items_gui_values(air_strike_count, medic_pack_count, shield_count);
  }

  public void bombard_enemies() {
    if(air_strike_count > 0) {
      // The strike is aimed at the Player, then at the main camera, then at the world origin.
      Vector3 vec = Vector3.zero;
      if(GameObject.FindGameObjectWithTag("Player") != null) {
        vec = GameObject.FindGameObjectWithTag("Player").transform.position;
      } else if(Camera.main != null) {
        vec = Camera.main.transform.position;
      }
      // The jet spawns 10 units to the left of the aim point and 2 units below it, so an aim point
      // of (0,5,0) spawns it at (-10,3,0).
      GameObject _jet = Instantiate(jet, new Vector3(vec.x - 10f, vec.y - 2f, vec.z), Quaternion.identity);
      _jet.transform.LookAt(vec);
      consume_air_strike();
    }
  }

  public void consume_air_strike() {
    if(air_strike_count > 0) {
      air_strike_count--;
      PlayerPrefs.SetInt("air_strike_count", air_strike_count);
    }
    set_gui_values();
  }

  public void use_medic_kit() {
    // player is only set if a Player existed when Start ran.
    if(player != null && medic_pack_count > 0) {
      player.SendMessage("use_medic_kit");
      medic_pack_count--;
      PlayerPrefs.SetInt("medic_pack_count", medic_pack_count);
      set_gui_values();
    }
  }
}
