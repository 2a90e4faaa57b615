/*
 * Sends analytics events to Manager4Game.TrackEvent, with the LogType enum name as the event name.
 */
using UnityEngine;
using LitJson;

public class SendLog {
    public enum LogType
    {
        track_game_avatar_creation,
        track_game_app_start,
        track_game_app_exit,
        track_game_offerwall_access,
        track_game_offerwall_credits_get,
        track_game_shop_access,
        track_game_shop_exit,
        track_game_shop_purchase_init,
        track_game_shop_purchase_end,
        track_game_shop_item_get,
        track_game_gameplay_start,
        track_game_gameplay_end,
        track_game_gameplay_levelup,
        track_game_myteam_unit_levelup,
        track_game_myteam_unit_fusion,
        track_game_myteam_unit_sell,
        track_game_recruit_unit_draw,
        track_game_tactic_levelup,
        track_game_gameplay_achievement,
        track_game_gameplay_mission,
        track_game_efc_reset,
    }

    public static void Send(LogType logType, int value)
    {
        // Send(type, 5) passes empty extra text and the value 5.
        Send(logType, string.Empty, value);
    }

    /// <summary>
    /// With no further arguments, extra is empty and value is -999.
    /// </summary>
    public static void Send(LogType logType, string extra = "", int value = -999)
    {
        Manager4Game.Instance.TrackEvent(logType.ToString(), extra, value);
    }
}
