/*
 * Plain data holders for a two-player battle session: who plays, each side's ship allowances,
 * level data and the play mode, plus a small result record. Nothing here has behaviour; other code
 * fills and reads these fields.
 */
using StorageSystem;

namespace SteamBattleData
{
    [System.Serializable]
    public class SteamBattleSessionData
    {
        [Preserve] public string userID;
        [Preserve] public string secname;
        [Preserve] public ModePlay modePlay;
        [Preserve] public string keyPlayer1Data;
        [Preserve] public string keyPlayer2Data;
        [Preserve] public SteamBattlePlayerInfo player1;
        [Preserve] public SteamBattlePlayerInfo player2;
        [Preserve] public SteamBattleLevelGenerator.LevelData levelData;
        [Preserve] public int complexID;
    }

    [System.Serializable]
    public class SteamBattlePlayerInfo
    {
        [Preserve] public string[] kindShipsAvailableInFight;
        [Preserve] public int[] countShipAviableInFight;
        /// <summary>
        /// Starts at 1.0 unless a serializer or caller assigns another value.
        /// </summary>
        [Preserve] public float precentCollectResourcePeople = 1.0f;
    }

    public class SteamBattleSessionResult
    {
        [Preserve] public bool result;
        /// <summary>
        /// Same field name as the session's secname.
        /// </summary>
        [Preserve] public string secname;
    }

    public enum ModePlay
    {
        PvE,
        EvE,
        PvP,
        Tutorial,
        TestFast,
        PlayerAndEconomicalBot
    }
}
