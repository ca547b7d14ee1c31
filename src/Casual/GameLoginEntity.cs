/*
 * JSON shapes for the game-server login reply: a root with errCode, errDesc and a data block of
 * player values, read by GameLogin through Newtonsoft.Json property names.
 */
using System.Collections.Generic;

namespace Casual
{
    public class GameLoginEntityData
    {
        public List<string> bubbles { get; set; }

        public int level { get; set; }

        public int matchRequireLevel { get; set; }

        public int newNum { get; set; }

        public int offlinetb { get; set; }

        public List<int> properties { get; set; }

        public int stamina { get; set; }

        public int staminaRestore { get; set; }

        public int task { get; set; }
    }

    public class GameLoginEntityRoot
    {
        public GameLoginEntityData data { get; set; }

        public int errCode { get; set; }

        public string errDesc { get; set; }
    }
}
