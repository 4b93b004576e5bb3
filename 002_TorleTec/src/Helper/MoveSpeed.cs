/*
 * Keeps a shared static table from string keys to digit codes, which stays empty until
 * MoveSpeedCodes fills it.
 */
using System.Collections.Generic;

namespace TorleTec.Helper
{
    public class MoveSpeed
    {
        public static Dictionary<string, string> MOVE_SPEED_CODES = new Dictionary<string, string>();

        public static void MoveSpeedCodes()
        {
            // Indexer assignment overwrites, so repeat calls don't throw; larger keys get smaller
            // codes.
            MOVE_SPEED_CODES["64"] = "0";
            MOVE_SPEED_CODES["48"] = "1";
            MOVE_SPEED_CODES["36"] = "2";
            MOVE_SPEED_CODES["28"] = "3";
            MOVE_SPEED_CODES["20"] = "4";
            MOVE_SPEED_CODES["16"] = "5";
            MOVE_SPEED_CODES["14"] = "6";
            MOVE_SPEED_CODES["12"] = "7";
            MOVE_SPEED_CODES["10"] = "8";
            MOVE_SPEED_CODES["8"] = "9";
        }
    }
}
