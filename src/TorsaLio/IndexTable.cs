/*
 * Holds name tables for bones and condition animations, which callers look up by position.
 */
using UnityEngine;

namespace TorsaLio {
/// <summary>
/// Each k constant is an index into _name. kCount equals the number of entries, so loops up to
/// kCount stay inside the array.
/// </summary>
public class BoneIndex {
    public const int kLocal = 0;
    public const int kRoot =  1;
    public const int kHud = 2;
    public const int kDamage = 3; 
    public const int kEffect = 4;
    public const int kCenter = 5;
    public const int kServant = 6;
    public const int kHead = 7;
    public const int kCount = 8;

    public static string[] _name = {
        "local",
        "root",
        "dummy_hud",
        "dummy_damage",
        "dummy_effect",
        "dummy_projectile",
        "dummy_servant",
        "dummy_head",
    };
}

public class ConditionAnimation{
    /// <summary>
    /// Condition animation names are chosen by index. After the blank first entry, debuff names
    /// come before buff names, and this code defines no constants for their positions.
    /// </summary>
    public static string[] _name = {
        "",
        "debuff_burn",
        "debuff_silence",
        "debuff_poisoning",
        "debuff_bleeding",
        "debuff_stun",
        "debuff_frostbite",
        "debuff_slow",
        "debuff_fear",
        "debuff_addef_down",
        "debuff_apdef_down",
        "debuff_adatt_down",
        "debuff_apatt_down",
        "buff_move_up",
        "buff_critical_up",
        "buff_bloodsucking",
        "buff_heal",
        "buff_heal_nature",
        "buff_protective",
        "buff_addef_up",
        "buff_apdef_up",
        "buff_adatt_up",
        "buff_apatt_up",
        "buff_grace",
        "buff_bless",
        "buff_invincible",
        "buff_def_up",
        "buff_att_up",
        "buff_mana_recovery"
    };
}

}
