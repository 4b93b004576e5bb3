/*
 * Uploads one IZmFile to a screen. Download first asks whether an interrupted upload of the same
 * file name is still in progress and resumes from its offset; if not, it sends the file name,
 * length and CRC32. It then sends each block made by WriteFileMessage.Pack with the address
 * returned for the block before, raising ReportProgress for each block and Completed at the end. A
 * failed block waits 500 ms and restarts Download through the resume check; after two failed
 * retries in a row, the next call reports failure without sending anything.
 */
using System;
using Dratarex.Utils;
using TorleTec.Message;
using TorleTec.Message.Files;
using TorleTec.Message.OfsConf;

namespace TorleTec.Core
{
	using System.Threading;
	/// <summary>
	/// Description of ZmFileWriter.
	/// </summary>
	public delegate void ZmFileWriterEventHandler(object writer, ZmFileWriterEventArgs args);
	public class ZmFileWriter
	{
		public event ZmFileWriterEventHandler ReportProgress;
		
		public event ZmFileWriterEventHandler Completed;

		private DeviceRemoter remoter;
		public ZmFileWriter(DeviceRemoter remoter)
		{
			this.remoter = remoter;
			this.breaking = false;
		}
		/// <summary>
		/// A call to Download with count 0 clears this flag, so Cancel only affects an upload that
		/// is already running.
		/// </summary>
		private bool breaking = false;
		//是否撤销下载
		public void Cancel()
		{
			this.breaking = true;
		}
		
		public bool Download(byte screenId, IZmFile file, bool overwrite, int count = 0)
		{
			// count is the number of retries in a row; 0 is the first attempt and 3 ends the
			// upload with code -1.
			if(count == 3)
			{
				breaking = true;
				RaiseReportProgress(file.FileName, 0, 0, -1, null);
				return false;
			}
			if(count == 0)
			{
				breaking = false;
			}
			PrimaryHeader ph = new PrimaryHeader();
			SecondaryHeader sh2 = new SecondaryHeader {
				SendMode = 0, 
				ScreenId = screenId
			};
			
			byte[] blockAddr = new byte[4];
			
			//判断是否断电续传文件
			bool isContinueUfiDownload = false;
			CheckFileOffsetMessage retoffset = new CheckFileOffsetMessage();
			ReplyResult<CheckFileOffsetAddressInfo> res = remoter.Send<CheckFileOffsetAddressInfo>(ph, sh2, retoffset);
			// The upload resumes only if the screen reports the same file name with IsOperating
			// set to 1; otherwise blockAddr stays zero and the upload starts fresh.
			if(res != null && res.CmdError == 0 && res.Value != null) {
				CheckFileOffsetAddressInfo cf = res.Value; 
				if(cf.FileName.Equals(file.FileName)) {
					if(cf.IsOperating == 1) {
						blockAddr = cf.FileOffset;
						isContinueUfiDownload = true;
					}
				}
			}
			
			
			if(!isContinueUfiDownload) {
				WriteFileInfoMessage wfim = new WriteFileInfoMessage {
					FileName = file.FileName,
					Length = file.Length,
					CRC32 = file.CRC()
				};
				ReplyResult<bool> result = remoter.Send<bool>(ph, sh2, wfim);
				
				// A missing, NACK or error reply to the header gives false with the error code, or
				// -1 if there was no reply.
				if(result == null || result.IsNack() || result.CmdError != 0) {
					// WriteInfoFile写入失败!
					breaking = true;
					RaiseReportProgress(file.FileName, 0, 0, result == null ? -1 : result.CmdError, null);
					return false;
				}
			}
			
			// The resume offset is both where counting starts and the offset passed to Pack.
			int downloadBytes = ByteUtils.ToInt(blockAddr);
			
			int totalBytes = file.Length;
			
			foreach(WriteFileMessage wfm in WriteFileMessage.Pack(file, overwrite, downloadBytes))
			{
				try
				{
					// The block's size is counted before it is sent, so the reported count
					// includes the block in flight.
					downloadBytes += wfm.Result().Count;
					
					wfm.BlockAddr = blockAddr;
					
					ReplyResult<byte[]> ret = remoter.Send<byte[]>(ph, sh2, wfm);
										
					// 发送失败
					if(ret.IsNack() || ret.CmdError != 0) {
						Thread.Sleep(500);
					    // the retry reports its own completion
					    return Download(screenId, file, overwrite, ++count);
					}
					// A good reply resets the count, so only failures in a row count toward the
					// limit.
					count = 0;
					
					// 暂停下载
					if(breaking || ret.IsNack() || ret.CmdError != 0)
					{
						RaiseReportProgress(file.FileName, downloadBytes, totalBytes, ret.CmdError, null);
						breaking = true;
						break;
					}
					
					// The reply's value is the address for the next block; a null one stops the
					// upload.
					blockAddr = ret.Value;
					
					if(blockAddr == null)
					{
						RaiseReportProgress(file.FileName, downloadBytes, totalBytes, ret.CmdError, null);
						breaking = true;
						break;
					}
					
					RaiseReportProgress(file.FileName, downloadBytes, totalBytes, 0, null);
					
				}
				catch(Exception e)
				{
					breaking = true;
					RaiseReportProgress(file.FileName, downloadBytes, totalBytes, -1, e);
					break;
				}
			}
			
			// Completed always has code 0; the success flag carries the result.
			if(!breaking) {
				ZmFileWriterCompleted(file.FileName, downloadBytes, totalBytes, 0, true, null);
			} else {
				ZmFileWriterCompleted(file.FileName, downloadBytes, totalBytes, 0, false, null);
			}
			return !breaking;
		}
		
		
		/// <summary>
		/// These args hold the count within this file and always have Completed set to false.
		/// </summary>
		private void RaiseReportProgress(string programId, int downloadBytes, int totalBytes, int code, Exception ex)
		{
			if(ReportProgress != null)
			{
				ZmFileWriterEventArgs e = new ZmFileWriterEventArgs();
				e.Id = programId;
				e.Current = downloadBytes;
				e.Total = totalBytes;
				e.Code = code;
				e.Completed = false;
				e.Ex = ex;
				ReportProgress(this, e);
			}
		}
		
		private void ZmFileWriterCompleted(string programId, int downloadBytes, int totalBytes, int code, bool completed, Exception ex)
		{
			if(Completed != null)
			{
				ZmFileWriterEventArgs e = new ZmFileWriterEventArgs();
				e.Id = programId;
				e.Current = downloadBytes;
				e.Total = totalBytes;
				e.Code = code;
				e.Completed = completed;
				e.Ex = ex;
				Completed(this, e);
			}
		}
	}
}
