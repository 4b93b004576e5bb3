/*
 * Decodes a received byte list into a typed ReplyResult.
 */
using System.Collections.Generic;

namespace TorleTec.Message {
	 public interface IZmReplyMessage<T> {
		 ReplyResult<T> Decode(IList<byte> data);
	 }
}
