/*
 * Reads data from a screen over a DeviceRemoter. ReadFileList first asks how many directory
 * entries the screen holds, then requests pages of entries at growing offsets until it has that
 * many. ReadControlParamterFile fetches a named file block by block through ReadBytes and parses
 * the bytes into a ControlParameterFile.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Dratarex.Utils;
using TorleTec.Message;
using TorleTec.Message.OfsConf;
using TorleTec.Message.Files;

namespace TorleTec.Core
{
	/// <summary>
	/// Description of ZM.
	/// </summary>
	public class ZmFileReader
	{
		private DeviceRemoter remoter;
		
		public ZmFileReader(DeviceRemoter remoter)
		{
			this.remoter = remoter;
		}
		
		/// <summary>
		/// 读取文件列表
		/// </summary>
		public IList<ReadFileListInfo.FileInfo> ReadFileList(byte screenId)
		{
			List<ReadFileListInfo.FileInfo> fileList = new List<ReadFileListInfo.FileInfo>();
			PrimaryHeader ph = new PrimaryHeader {};
			SecondaryHeader sh1 = new SecondaryHeader {
				SendMode = 0, 
				ScreenId = screenId
			};
			CheckFileListMessage cflm = new CheckFileListMessage();
			ReplyResult<CheckFileListInfo> result = remoter.Send<CheckFileListInfo>(ph, sh1, cflm);
			CheckFileListInfo cfli = result.Value;
			
			// Null means the count query failed; an empty list means the screen reports no
			// entries.
			if(cfli == null) return null;
			
			if(cfli.DirList == 0) return fileList;
			
			ReadFileListMessage rflm = new ReadFileListMessage{
				DirOffset = IntegerUtils.ToBytes(0)
			};
			ReplyResult<ReadFileListInfo> result2 = remoter.Send<ReadFileListInfo>(ph, sh1, rflm);
			 
			// Any failed page makes the whole result null and discards the entries already read.
			if(result2.CmdError != 0 || result2.Value == null) return null;
			
			ReadFileListInfo rfli = result2.Value;
			
			fileList.AddRange(rfli.Files);
			
			// Each request's offset is the number of entries collected so far, e.g. after 20
			// entries it asks from offset 20.
			while(fileList.Count < cfli.DirList) {
				rflm = new ReadFileListMessage{
					DirOffset = IntegerUtils.ToBytes(fileList.Count)
				};
				result2 = remoter.Send<ReadFileListInfo>(ph, sh1, rflm);
				if(result2.CmdError != 0 || result2.Value == null) return null;
				rfli = result2.Value;
				fileList.AddRange(rfli.Files);
			}

			return fileList;
		}
		
		public ControlParameterFile ReadControlParamterFile(byte screenId, string file)
		{
			IList<byte> bytes = this.ReadBytes(screenId, file);
			// If there is no data or the read failed, the result is null instead of a parsed file.
			if(bytes == null || bytes.Count == 0) return null;
			return new ControlParameterFile(ByteUtils.ToByteArray(this.ReadBytes(screenId, file)));
		}
		
		// 读取文件全部内容

		private IList<byte> ReadBytes(byte screenId, string file)
		{
			List<byte> readBytes = new List<byte>();
			
			PrimaryHeader h1 = new PrimaryHeader();
			SecondaryHeader h2 = new SecondaryHeader();
			// A nonzero screenId addresses that screen; 0 sets ReplyMode to 1 and leaves the
			// screen unset.
			if(screenId != 0)
			{
				h2.SendMode = 0;
				h2.ScreenId = screenId;
			}
			else
			{
				h2.ReplyMode = 1;
			}
			ReadFileAddrMessage readFileInfo = new ReadFileAddrMessage {
				File = file
			};
			byte[] dataAddr = new byte[4];
			ReadFileAddrInfo v;
			
			// Each request carries the next block address from the previous reply, starting at
			// four zero bytes, until a reply marks the last block.
			do
			{
				readFileInfo.DataAddr = dataAddr;
				ReplyResult<ReadFileAddrInfo> result = remoter.Send<ReadFileAddrInfo>(h1, h2, readFileInfo);
				

				if(result.CmdError == 0)
				{
					v = result.Value; 
					if(v == null)
					{
						// A missing reply or an empty block gives null, while a command error
						// gives an empty list.
						readBytes = null;
						break;
					}
					dataAddr = v.NextBlockAddr;
					
					if(v.Data == null || v.Data.Length == 0) {
						readBytes = null;
						break;
					} else {
						readBytes.AddRange(v.Data);
					}
				} else {
					readBytes.Clear();
					break;
				}
			}
			while(!v.LastBlock);
			
			// The remoter is closed after every read, whatever the outcome.
			remoter.Close();
			return readBytes;
		}
		
	}
}
