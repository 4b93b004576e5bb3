/*
 * Page up/down command (code 0x02, no reply) whose encoding appends one PageUpDown byte after the
 * base message bytes.
 */
using System.Collections.Generic;

namespace TorleTec.Message.LedDisplayConf {
	 public class PageUpDownMessage : LedDisplayConfMessage {
		 private byte en;
		
		 public byte PageUpDown {
			 get { return en; }
			 set { en = value; }
		 }

		public override byte Cmd {
			get { return 0x02; }
		}

		public override bool HasReply {
			get { return false; }
		}

		public override IList<byte> Result() {
			List<byte> result = new List<byte>();
			result.AddRange(base.Result());
			// The stored byte is sent unchanged, with no range check.
			result.Add(this.PageUpDown);
			return result;
		}
	}
}
