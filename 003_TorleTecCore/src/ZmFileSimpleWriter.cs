/*
 * Sends one file to each listed screen in turn through the DeviceRemoter that TorleTecDomain opens
 * for that screen's port. For each screen it first asks the device for its current offset and
 * resumes when the device reports the same file name still in progress; otherwise it announces the
 * file's name, length and CRC. It then sends write blocks, retrying each up to three times, and
 * takes the next block address from each reply. Results go out through ProgressChanged with these
 * codes: 0 for in progress or done, -1 for failure, -2 for no port, 100 for a missing address, or
 * the device's CmdError.
 */
using System.Collections.Generic;
using System.Threading;
using TorleTec.Message;
using TorleTec.Message.Files;
using TorleTec.Message.OfsConf;
using Dratarex.Utils;

namespace TorleTec.Core
{
    public class ZmFileSimpleWriter
    {
        private ZmFileWriterEventHandler _progress;
        /// <summary>
        /// Set by Cancel or by any failure and never cleared, so once set, later Download calls on
        /// this instance stop before their first screen.
        /// </summary>
        private bool breaking;
        private DeviceRemoter remoter;

        public event ZmFileWriterEventHandler ProgressChanged
        {
            add { _progress += value; }
            remove { _progress -= value; }
        }

        /// <summary>
        /// Closes the remoter in use and sets the flag that Download checks before each screen and
        /// after each block send.
        /// </summary>
        public void Cancel()
        {
            if (remoter != null)
            {
                remoter.Close();
            }
            breaking = true;
        }

        // 同步写文件
        public void Download(IZmFile file, IList<byte> screens)
        {
            PrimaryHeader header = new PrimaryHeader();
            var secHeader = new SecondaryHeader {SendMode = 0x00};

            // Each screen receives the whole file. Example: a 1000-byte file for 3 screens gives
            // 3000.
            var totalBytes = file.Length*screens.Count;
            var alreadyWrote = 0;
            // Stays -1 when no screen reached the write stage; it becomes 0 once writing starts,
            // and -1 again when a later screen fails before writing.
            var result = -1;

            foreach (var id in screens)
            {
                if (breaking) break;
                DeviceRemoter remoter;
                TorleTecDomain.TryGetRemoter(id, out remoter);
                if (remoter == null)
                {
                    // Reports -2 with current equal to total and returns without the closing event
                    // at the end.
                    FireProgressChanged(file.FileName, totalBytes, totalBytes, -2, null);
                    return;
                }
                this.remoter = remoter;
                secHeader.ScreenId = id;

                var offsetAddress = new byte[4];

                var gotOffsetAddress = false;
                var checkMsg = new CheckFileOffsetMessage();
                var reply = remoter.Send(header, secHeader, checkMsg);
                // A missing or failed reply stops the whole download. A good reply for another
                // file name, or with IsOperating not 0x01, falls through to a fresh write.
                if (reply != null && reply.CmdError == 0 && reply.Value != null)
                {
                    var info = reply.Value;
                    if (info.FileName.Equals(file.FileName))
                    {
                        if (info.IsOperating == 0x01)
                        {
                            offsetAddress = info.FileOffset;
                            gotOffsetAddress = true;
                        }
                    }
                }
                else
                {
                    breaking = true;
                    result = -1;
                    FireProgressChanged(file.FileName, totalBytes, totalBytes, -1, null);
                    break;
                }


                // A fresh write announces name, length and CRC first. offsetAddress is still the
                // newly allocated array, so the blocks start from its value.
                if (!gotOffsetAddress)
                {
                    WriteFileInfoMessage infoMsg = new WriteFileInfoMessage();
                    infoMsg.FileName = file.FileName;
                    infoMsg.Length = file.Length;
                    infoMsg.CRC32 = file.CRC();

                    var reply2 = remoter.Send(header, secHeader, infoMsg);
                    if (reply2 == null || reply2.IsNack() || reply2.CmdError != 0)
                    {
                        breaking = true;
                        result = -1;
                        FireProgressChanged(file.FileName, totalBytes, totalBytes, -1, null);
                        break;
                    }
                }
                // 发送写
                var startInt = offsetAddress.ToInt();
                var writeMsgs = WriteFileMessage.Pack(file, true, startInt);

                result = 0;

                foreach (var wiMsg in writeMsgs)
                {
                    // Progress counts the bytes of earlier screens plus the current block address.
                    // Example: the second screen of a 1000-byte file at address 400 reports 1400.
                    FireProgressChanged(file.FileName, alreadyWrote + offsetAddress.ToInt(), totalBytes, 0, null);
                    try
                    {
                        wiMsg.BlockAddr = offsetAddress;
                        // Sends the block up to three times, sleeping 500 ms after each NACK or
                        // error. The loop ends at the first good reply.
                        var count = 3;
                        ReplyResult<byte[]> reply2;
                        do
                        {
                            reply2 = remoter.Send(header, secHeader, wiMsg);
                            if (reply2.IsNack() || reply2.CmdError != 0)
                            {
                                Thread.Sleep(500);
                                count--;
                            }
                            else
                            {
                                count = 0;
                            }
                        } while (count != 0);


                        // A cancel, or a block that failed all its tries, ends the download. The
                        // code is the device's CmdError, or -1 when that is 0.
                        if (breaking || reply2.IsNack() || reply2.CmdError != 0)
                        {
                            remoter.Close();
                            breaking = true;
                            // A cancel after a good reply reports -1, not the reply's 0.
                            result = reply2.CmdError != 0 ? reply2.CmdError : -1;
                            break;
                        }

                        // The reply's value is the address for the next block. A null value ends
                        // the download with code 100.
                        offsetAddress = reply2.Value;
                        if (breaking || offsetAddress == null)
                        {
                            remoter.Close();
                            breaking = true;
                            result = 100;
                            break;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        remoter.Close();
                        breaking = true;
                        result = -1;
                        FireProgressChanged(file.FileName, alreadyWrote, totalBytes, result, ex);
                        break;
                    }
                }
                // Adds the full file length even when the loop stopped early, then reports this
                // screen's result.
                alreadyWrote += file.Length;
                FireProgressChanged(file.FileName, alreadyWrote, totalBytes, result, null);
                remoter.Close();
            }
            // Repeats the last result once all screens are done or the loop broke.
            FireProgressChanged(file.FileName, totalBytes, totalBytes, result, null);
        }

        /// <summary>
        /// Any non-zero code closes the current remoter before the handlers run. The handlers are
        /// invoked directly on the calling thread.
        /// </summary>
        private void FireProgressChanged(string programId, int current, int total, int code, System.Exception ex)
        {
            if (code != 0)
            {
                if (remoter != null)
                {
                    remoter.Close();
                }
            }
            if (this._progress != null)
            {
                var args = new ZmFileWriterEventArgs()
                {
                    Id = programId,
                    Current = current,
                    Total = total,
                    Code = code,
                    Ex = ex
                };
                this._progress(this, args);
            }
        }
    }
}
