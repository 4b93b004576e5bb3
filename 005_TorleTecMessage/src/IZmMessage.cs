/*
 * Command message contract: group and command bytes, encoded bytes, reply decoder factory.
 */
using System.Collections.Generic;

namespace TorleTec.Message {
	 public interface IZmMessage<T> {
		 byte CmdGroup { get; }
		 byte Cmd { get; }
		 bool HasReply { get; }
		 IList<byte> Result();
		 IZmReplyMessage<T> CreateReplyMessage();
	 }
}
