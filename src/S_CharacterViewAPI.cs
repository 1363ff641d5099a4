/*
 * Holds static settings for a character view and a set of robot modes, each mode naming a pair of
 * data files through s_RobotFiles.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Google.Protobuf;
using Google.Protobuf.Collections;
using HappyEngine.Base;

public class S_CharacterViewAPI
{
    static bool s_Inited = false;

    /// <summary>
    /// This field is public and mutable, so any caller can change it at any time.
    /// </summary>
    public static bool SwitchBackSkin = false;

    private static bool s_RobotEnabled = false;

    private static bool s_UseSkinObject = false;
    private static bool s_RobotPlaying = false;
    private static int s_RobotIndex = 0;
    private static float s_Timer = 0;
    private static float s_Interval = 0;
    private static float s_Elapsed = 0;

    /// <summary>
    /// robot type!
    /// </summary>
    private enum RobotDataType
    {
        /// <summary>
        /// The members take implicit values 0 to 13 in declaration order, so reordering them
        /// changes their numbers.
        /// </summary>
        P100,
        P500,
        Boss1,
        Boss2,
        Boss3,
        Boss4,
        Guild,
        Gvg,
        Career1Knight,
        Career2Wizzard,
        Career3Archer,
        Career4Priest,
        Career5Assasin,
        Career6Merchant,
    }

    /// <summary>
    /// robot path
    /// </summary>
    private static readonly Dictionary<RobotDataType, (string, string)> s_RobotFiles =
    new Dictionary<RobotDataType, (string, string)> {
        { RobotDataType.P100, ("100RobotCreate.bytes", "100RobotPlay.bytes") },
        { RobotDataType.P500, ("500RobotCreate.bytes", "500RobotPlay.bytes") },
        { RobotDataType.Boss1, ("Boss1RobotCreate.bytes", "Boss1RobotPlay.bytes") },
        { RobotDataType.Boss2, ("Boss2RobotCreate.bytes", "Boss2RobotPlay.bytes") },
        { RobotDataType.Boss3, ("Boss3RobotCreate.bytes", "Boss3RobotPlay.bytes") },
        { RobotDataType.Boss4, ("Boss4RobotCreate.bytes", "Boss4RobotPlay.bytes") },
        { RobotDataType.Guild, ("GuildRobotCreate.bytes", "GuildRobotPlay.bytes") },
        { RobotDataType.Gvg, ("GvgRobotCreate.bytes", "GvgRobotPlay.bytes") },
        { RobotDataType.Career1Knight, ("Career1KnightRobotCreate.bytes", "Career1KnightRobotPlay.bytes") },
        { RobotDataType.Career2Wizzard, ("Career2WizzardRobotCreate.bytes", "Career2WizzardRobotPlay.bytes") },
        { RobotDataType.Career3Archer, ("Career3ArcherRobotCreate.bytes", "Career3ArcherRobotPlay.bytes") },
        { RobotDataType.Career4Priest, ("Career4PriestRobotCreate.bytes", "Career4PriestRobotPlay.bytes") },
        { RobotDataType.Career5Assasin, ("Career5AssasinRobotCreate.bytes", "Career5AssasinRobotPlay.bytes") },
        { RobotDataType.Career6Merchant, ("Career6MerchantRobotCreate.bytes", "Career6MerchantRobotPlay.bytes") },
};
    /// <summary>
    /// Starts at Boss1, which the table maps to "Boss1RobotCreate.bytes" and
    /// "Boss1RobotPlay.bytes". Every enum member has an entry, so a lookup by any member finds a
    /// pair whose first file ends in Create and second in Play.
    /// </summary>
    private static RobotDataType s_CurrentRobotType = RobotDataType.Boss1;

    /// <summary>
    /// mode defaults to 0 when the caller omits it.
    /// </summary>
    public static void Init(int mode = 0)
    {
    }

    public static void Update()
    {
    }

    public static void Release()
    {
    }
}
