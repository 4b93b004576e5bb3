/*
 * File payload contract: type byte, name, length, content bytes and CRC.
 */
using System.Collections.Generic;

namespace TorleTec.Message.Files {
	public interface IZmFile {
		 byte FileType { get; }
		 string FileName { get; }
		 int Length { get; }
		 IList<byte> Result();
		 byte[] CRC();
	}
}
