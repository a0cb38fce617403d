/*
 * Holds the game constants as plain public fields with no logic of its own; other code reads them,
 * as ChestInfo does for the gem price of opening a chest early.
 */
using System;

/// <summary>
/// Game constants from the static data ("constants"); times are in seconds, positions are x, y, z.
/// </summary>
[Serializable]
public class Constant
{
    public int time_battle;
    public int time_start_double_energy;
    public float time_charge_one_energy;
    public float time_wait_play_turn;
    public float time_delay_show_win_lose_draw;
    public float time_delay_start_campaign;
    public float building_time_life;
    public float coeffic_time_scale_double_energy;
    public float default_distance_spawn_enemy;
    public float range_condition;
    public float range_condition_invisible;
    public float rate_select_tank;
    public float rate_select_range;
    public float rate_select_fight;
    public float rate_emote;
    public float volume_bgm;
    public int arena_delta;
    public int exchange_rate_gem_to_coin;
    /// <summary>
    /// The gems to open a chest now are the seconds still to wait divided by this times 60, rounded
    /// up; for example, 5400 seconds at 30 gives 3 gems.
    /// </summary>
    public float min_per_gem;
    public float[] player_start_point;
    public float[] enemy_start_point;
    public float[] player_tower_position;
    public float[] enemy_tower_position;
}
