/*
 * Prepares program text files for one screen and sends them. SetupMainScreen must run first: it
 * resets all state, opens the screen's remoter, reads the screen's file list into screenFiles
 * keyed by decoded program name, records the highest program number and asks for the remaining
 * space. AddProgram or AddPrograms then builds a P file from each program's scripts, plus an A
 * file from its outlines when it has any, queues them in downloadFiles and adds their sizes to
 * DownloadTotalBytes. Download sends the queued files through a ZmFileWriter and skips those
 * already on the screen, and all progress reaches ProgressChanged through RaiseReportProgress.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using log4net;
using Dratarex.Utils;
using TorleTec.DB;
using TorleTec.Core.Helper;
using TorleTec.Message;
using TorleTec.Message.Display;
using TorleTec.Message.Files;
using TorleTec.Message.OfsConf;

namespace TorleTec.Core
{
	public class ProgramWriter
	{
		/// <summary>
		/// Carries counts across all queued files, not counts within one file; see
		/// RaiseReportProgress.
		/// </summary>
		public event ZmFileWriterEventHandler ProgressChanged;
		
		private DeviceRemoter remoter;
		private ZmFileWriter fileWriter;
		
		/// <summary>
		/// Bytes of files finished or skipped in the current Download; the writer's count within
		/// the current file is added on top of it.
		/// </summary>
		private int downloadBytes = 0;
		private bool comPortError = false;
		private int downloadTotalBytes = 0;
		
		public int DownloadTotalBytes {
			get { return this.downloadTotalBytes; }
			set { this.downloadTotalBytes = value; }
		}
		
		/// <summary>
		/// Queued files keyed by file name, such as P011 or A011; a later file with the same name
		/// replaces the earlier entry.
		/// </summary>
		private Dictionary<string, ProgramTextFile> downloadFiles = new Dictionary<string, ProgramTextFile>();
		private Screen screen = null;
		/// <summary>
		/// Files already on the screen, keyed by the program name decoded with the screen's
		/// LibEncoding and trimmed.
		/// </summary>
		private Dictionary<string, ReadFileListInfo.FileInfo> screenFiles = new Dictionary<string, ReadFileListInfo.FileInfo>();
		private int screenSizeAvailable = 0;
		
		public int ScreenSizeAvailable {
			get { return this.screenSizeAvailable; }
			set { this.screenSizeAvailable = value; }
		}
		/// <summary>
		/// Highest program number seen so far; a new program takes the next one, so on an empty
		/// screen the first new file is P011.
		/// </summary>
		private int screenNextProgramId = 10;
		
		/// <summary>
		/// Set when AddProgram reuses the number of a program already on the screen;
		/// SetupMainScreen clears it only when the space query gets a reply.
		/// </summary>
		private bool duplicate = false;
		
		public bool Duplciate {
			get { return this.duplicate; }
			set { this.duplicate = value; }
		}
		/// <summary>
		/// Set by a failed file or by Cancel, and reset at the start of each Download.
		/// </summary>
		private bool breaking = false;
		
		//文件空间大小大于机器可用空间
		public bool OutofSpace {
			get {
				return DownloadTotalBytes > ScreenSizeAvailable;
			}
		}
		public bool ComPortError {
			get {
				return comPortError;
			}
		}
		
		public ProgramWriter()
		{
		}
		
		/// <summary>
		/// 初始化主屏幕信息
		/// </summary>
		public void SetupMainScreen(Screen screen, Font font, Color foreColor)
		{
			downloadFiles.Clear();
			downloadBytes = 0;
			DownloadTotalBytes = 0;

			this.screen = screen;

			screenFiles.Clear();
			ScreenSizeAvailable = 0;
			screenNextProgramId = 10;
			
			// Drop the previous connection and unhook the old writer so it no longer feeds
			// progress into this instance.
			if(remoter != null) remoter.Close();
			if(fileWriter != null) fileWriter.ReportProgress -= OnReportProgress;

			TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
			
			// With no remoter for this screen, only ComPortError is set and setup ends with an
			// empty file list and zero available space.
			if(remoter == null) {
				comPortError = true;
				return;
			}
			
			remoter.Open();
			
			// A new writer for each setup, bound to this remoter; its events are relayed through
			// OnReportProgress.
			fileWriter = new ZmFileWriter(remoter);
			fileWriter.ReportProgress += OnReportProgress;
			
			// 读取文件列表
			ZmFileReader zmFileReader = new ZmFileReader(remoter);
			IList<ReadFileListInfo.FileInfo> fileList = zmFileReader.ReadFileList((byte)this.screen.ScreenId);
			
			// 记录下已存名称的节目及分配表，用于节目是否重名判断
			if(fileList != null) {
				foreach(ReadFileListInfo.FileInfo fileInfo in fileList) {
					// 用节目名称作key: a program's P file wins over its A (synopsis) file of the same name
					string proName = Encoding.GetEncoding(this.screen.LibEncoding).GetString(fileInfo.Name).Trim();
					if(!screenFiles.ContainsKey(proName) || fileInfo.ID.StartsWith("P")) screenFiles[proName] = fileInfo;
					// IDs are one letter followed by digits, e.g. P015 gives 15, and both P and A
					// files raise the counter; an ID whose rest is not a number makes int.Parse
					// throw.
					screenNextProgramId = Math.Max(screenNextProgramId, int.Parse(fileInfo.ID.Substring(1)));
				}
			}
			
			// 查询剩余空间
			PrimaryHeader ph = new PrimaryHeader();
			SecondaryHeader sh = new SecondaryHeader {
				SendMode = 0, 
				ScreenId = (byte)this.screen.ScreenId,
			};
			CheckRemainSpaceMessage crsm = new CheckRemainSpaceMessage();
			// A reply with no value leaves ScreenSizeAvailable at 0, so OutofSpace turns true as
			// soon as any file is queued.
			ReplyResult<RemainSpaceInfo> result = remoter.Send<RemainSpaceInfo>(ph, sh, crsm);
			
			RemainSpaceInfo info = result.Value;
			
			if(info == null) {
				ScreenSizeAvailable = 0;
				
				remoter.Close();
				return;
			}
			
			ScreenSizeAvailable = info.SizeAvailable;
			Duplciate = false;
			remoter.Close();
			return;
		}
		
		public void AddProgram(Program program)
		{
			string programName = program.ProgramName;
			string fileName;
			
			ReadFileListInfo.FileInfo fileInfo;
			
			if(screenFiles.TryGetValue(programName, out fileInfo)) {
				// 已存在: the text goes to the P file, whether the list gave its P or its A (synopsis) file
				fileName = "P" + fileInfo.ID.Substring(1);
				Duplciate = true;
				
			} else {
				// The counter is increased first and then padded to three digits: with
				// screenNextProgramId at 10, the file is P011 and the counter becomes 11.
				fileName = "P" + string.Format("{0:000}", screenNextProgramId = screenNextProgramId + 1);
			}
			
			HelperCenter h = TorleTecDomain.GetHelperCenter();
			ProgramHelper p = h.CreateProgramHelper();
			IList<Script> scripts = p.SearchScriptByProgram(program.Id);
			
			IList<string> textList = new List<string>();
			foreach(Script script in scripts) {
				textList.Add(script.ContentText);
			}
			IList<Outline> outlines = p.SearchOutlineByProgram(program.Id);
			List<string> outlineTextList = new List<string>();
			// The font size is three quarters of LibFontWidth using integer division, e.g. a width
			// of 16 gives 12.
			Font f = new Font("宋体", screen.LibFontWidth * 3 / 4);
			// Horizontal is true only when screen.Horizontal is 0.
			ZmDisplay d = new ZmDisplay { DisplayFont = f, Horizontal = screen.Horizontal != 0?false:true, Height = screen.Height, Width = screen.Width };
			foreach (Outline outline in outlines) {
				outlineTextList.AddRange(d.Split(outline.ContentText, 8));
			}
			f.Dispose();
			Encoding encoding = Encoding.GetEncoding(screen.LibEncoding);
			
			ProgramTextFile textFile = new ProgramTextFile(encoding) { FileName = fileName, ProName = program.ProgramName };
			textFile.LoadData(textList);
			downloadFiles[textFile.FileName] = textFile;
			DownloadTotalBytes += textFile.Length;
			if(outlineTextList.Count > 0) {
				// The outline file keeps the number with A in place of P, e.g. P011 becomes A011,
				// and gets a fixed stay time, effect and speed.
				ProgramTextFile outlineFile = new ProgramTextFile(encoding) { 
					FileName = fileName.Replace("P", "A"), 
					ProName = program.ProgramName };
				outlineFile.LoadData(outlineTextList);
				outlineFile.StayTime = 0;
				outlineFile.StuntType = 4;
				outlineFile.MoveSpeed = 5;
				downloadFiles[outlineFile.FileName] = outlineFile;
				DownloadTotalBytes += outlineFile.Length;
			}

			return;
		}

		public void AddPrograms(IList<Program> programs)
		{
			// AddProgram only reads the database and sends nothing to the screen.
			if(remoter != null) remoter.Close();
			foreach(Program program in programs) {
				AddProgram(program);
			}
		}

		private static readonly ILog logger = LogManager.GetLogger(typeof(Core.ProgramWriter));
		
		public void Download(bool overwrite)
		{
			downloadBytes = 0;
			breaking = false;
			string p = "";
			foreach(KeyValuePair<string, ProgramTextFile> fileEntry in downloadFiles) {
				string programId = fileEntry.Key;
				ProgramTextFile textFile = fileEntry.Value;
				p = textFile.FileName;
				// Without overwrite, every file whose program name is already on the screen is
				// skipped, and its bytes are counted as done.
				if(!overwrite && screenFiles.ContainsKey(textFile.ProName)) {
					RaiseReportProgress(programId, textFile.Length, 0, null);
					downloadBytes += textFile.Length;
					continue;
				}
				
				//文件已经在机器中且CRC32相等，不用下载
				
				if(programId.StartsWith("P")) {
					// A P file whose CRC matches the screen's copy is skipped too; A files skip
					// this check.
					ReadFileListInfo.FileInfo fileInfo;
					if(screenFiles.TryGetValue(textFile.ProName, out fileInfo)) {
						// CompareCrc32
						if(ByteUtils.EqualsTo(textFile.CRC(), fileInfo.CRC32)) {
							// CRC32相等，认为是一个文件
							RaiseReportProgress(programId, textFile.Length, 0, null);					
							downloadBytes += textFile.Length;
							continue;
						}
					}
				}
				// While it runs, the writer reports progress within this file; the file's full
				// length is added to downloadBytes only afterwards.
				bool succ = fileWriter.Download((byte)screen.ScreenId, textFile, overwrite);
				downloadBytes += textFile.Length;
				// The first failed file stops the loop, so later files are not sent.
				if(!succ) {
					breaking = true;
					RaiseReportProgress("", 0, -1, null);
					logger.Info("Down breaking");
					remoter.Close();
					break;
				}
				
			}
			if(breaking) {
				RaiseReportProgress("", 0, -1, null);
				remoter.Close();
				return;
			}
				
			// On success the count is set to the total, and the last event carries the last file
			// name with nothing added.
			downloadBytes = DownloadTotalBytes;
			if(breaking) {
				RaiseReportProgress("", 0, -1, null);
				remoter.Close();
				return;
			} else {
				RaiseReportProgress(p, 0, 0, null);
			}
		}
		
		
		/// <summary>
		/// Closes the connection and marks the run as broken; the writer stops after its current
		/// block reply.
		/// </summary>
		public void Cancel()
		{
			if(remoter != null) remoter.Close();
			this.breaking = true;
			if(fileWriter != null) fileWriter.Cancel();
		}
		
		/// <summary>
		/// Turns a count within one file into one for the whole run: e.g. 2000 bytes done plus 300
		/// of the current file gives Current 2300 of DownloadTotalBytes.
		/// </summary>
		private void RaiseReportProgress(string programId, int addSize, int code, Exception ex)
		{
			if(ProgressChanged != null) {
				
				ProgramTextFile textFile;
				downloadFiles.TryGetValue(programId, out textFile);
				ZmFileWriterEventArgs e = new ZmFileWriterEventArgs();
				e.Id = programId;
				e.AliasName = textFile != null ? textFile.ProName : programId;
				e.Current = downloadBytes + addSize;
				e.Total = DownloadTotalBytes;
				
				// When the total is zero or the integer percentage reaches 100, e.g. 2300 of 2300,
				// the remoter is closed before the event is raised.
				if(e.Total <= 0 || 100 * e.Current / e.Total >= 100) {
					remoter.Close();
				}
				
				e.Ex = ex;
				ProgressChanged(this, e);
			}
		}
		
		/// <summary>
		/// args.Current is the writer's count within the current file, including any offset it
		/// resumed from.
		/// </summary>
		private void OnReportProgress(object writer, ZmFileWriterEventArgs args)
		{
			RaiseReportProgress(args.Id, args.Current, args.Code, args.Ex);
		}
	}
}
