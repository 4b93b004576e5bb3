/*
 * Builds command 3 of the LED display configuration messages, which expects no reply. The base
 * message bytes come first, then the lock type byte, then a four-byte slice of the program name
 * used as the program ID.
 */
using System;
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.LedDisplayConf
{
    public class ProgramLockMessage : LedDisplayConfMessage
    {
        private byte _lockType;
        public byte LockType
        {
            get { return _lockType; }
            set { _lockType = value; }
        }

        private String _programName;
        public string ProgramName
        {
            get { return _programName; }
            set { _programName = value; }
        }

        public override byte Cmd
        {
            get { return 3; }
        }

        public override bool HasReply
        {
            get { return false; }
        }

        public override IList<byte> Result()
        {
            var list = new List<byte>();
            list.AddRange(base.Result());
            // The lock type is written as one raw byte; its value is not checked here.
            list.Add(LockType);
            //program ID

            list.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(ProgramName), 4));
            return list;
        }
    }
}
