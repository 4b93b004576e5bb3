/*
 * Drives a device over one serial port. A constructor checks that the port is present and builds a
 * SerialSimpleWorker; Open and Close pass straight to it. Send encodes a message with its two
 * headers through ZmMessageCodec and writes it. When the secondary header asks for a reply, Send
 * waits for one and decodes it with the message's own reply decoder. The short Send overload takes
 * its buffer size, delays and timeout from appSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Ports;
using log4net;
using log4net.Repository.Hierarchy;
using TorleTec.Message.LedDisplayConf;
using Dratarex.Utils;
using DALLANO.SerialComm;

namespace TorleTec.Message
{
    public class DeviceRemoter
    {
        private readonly static ILog logger = LogManager.GetLogger(typeof(DeviceRemoter));
        private SerialSimpleWorker worker;

        public DeviceRemoter(string portName)
        {
            // A null or empty name throws here; the two-argument constructor skips this check, but
            // InitializeWorker still throws there because no listed port matches.
            if (!string.IsNullOrEmpty(portName))
            {
                InitializeWorker(portName, 57600);
            }
            else
            {
                throw new Exception("No COM port");
            }
        }

        public DeviceRemoter(string portName, int baudrate)
        {
            InitializeWorker(portName, baudrate);
        }

        public void Open()
        {
            worker.Open();
        }

        public void Close()
        {
            worker.Close();
        }

        public ReplyResult<T> Send<T>(PrimaryHeader ph, SecondaryHeader sh, IZmMessage<T> message)
        {
            string bufferSizeStr = ConfigurationManager.AppSettings["Remoter.BufferSize"];
            string delayTimeStr = ConfigurationManager.AppSettings["Remoter.DelayTime"];
            string noReplyDelayTimeStr = ConfigurationManager.AppSettings["Remoter.NoReply.DelayTime"];
            string timeoutStr = ConfigurationManager.AppSettings["Waiting.Timeout"];

            // int.Parse throws if any of the four keys is missing or is not a whole number.
            int bufferSize = int.Parse(bufferSizeStr);
            int delayTime = int.Parse(delayTimeStr);
            int noReplyDelayTime = int.Parse(noReplyDelayTimeStr);
            int timeout = int.Parse(timeoutStr);

            return this.Send(ph, sh, message, bufferSize, delayTime, noReplyDelayTime, timeout);
        }

        public ReplyResult<T> Send<T>(PrimaryHeader ph, SecondaryHeader sh, IZmMessage<T> message, int bufferSize, int delayTime,int noReplyDelayTime, int timeout)
        {
            // This pre-filled result, carrying the message's group and command with error 0, is
            // what returns when no reply is awaited or the message builds no reply decoder.
            ReplyResult<T> result = new ReplyResult<T>();
            result.CmdGroup = message.CmdGroup;
            result.Cmd = message.Cmd;
            result.CmdError = 0;

            var msg = ZmMessageCodec.Encode(ph, sh, message, true);

            IZmReplyMessage<T> replyMsg = null;

            logger.Info("Send> " + message.GetType().Name);
            
            // SendMode 0 zeroes delayTime, which only the reply path uses; noReplyDelayTime is
            // left as given.
            if (sh.SendMode == 0)
            { //针对单条发送，不延时。
                delayTime = 0;
            }
            // Whether to wait is decided by ReplyMode 1 in the secondary header, not by the
            // message's HasReply.
            if (sh.ReplyMode == 1)
            { //针对多条发送时，同步等待与异步等待
                byte[] resp = worker.SendAndReply(msg.ToByteArray(), timeout, bufferSize, delayTime);
                replyMsg = message.CreateReplyMessage();
                if (replyMsg != null)
                {
                    // The decoded result replaces the pre-filled one, so the caller sees the
                    // reply's own group, command and error code.
                    result = ZmMessageCodec.Decode(replyMsg, resp);
                    if (result != null && result.CmdError != 0)
                    {
                        logger.Error("Send> Reply> CmdError:" + result.CmdError);
                    }
                }
            }
            else
            {
                worker.Send((msg as IList<byte>).ToByteArray(), bufferSize, noReplyDelayTime);
            } 

            return result;
        }

        private void InitializeWorker(string portName, int baudrate)
        {
            // Matching is exact and case-sensitive against the names the system reports, and the
            // worker is built only on a match.
            string[] portNames = SerialPort.GetPortNames();
            bool valid = false;
            foreach (string name in portNames)
            {
                if (name.Equals(portName))
                {
                    valid = true;
                    SerialPort com = new SerialPort();
                    com.PortName = portName;
                    com.BaudRate = baudrate;
                    com.Parity = Parity.None;
                    com.DataBits = 8;
                    com.StopBits = StopBits.One;
                    com.RtsEnable = false;
                    // 1 is the default; Mono's setter throws NotImplementedException, so it is skipped there.
                    if (Type.GetType("Mono.Runtime") == null) com.ReceivedBytesThreshold = 1;
                     

                    worker = new SerialSimpleWorker(com, new MessageMonitor(new byte[] { 0xA5, 0xA5, 0xA5, 0xA5, 0xA5, 0xA5, 0xA5, 0xA5 }, new byte[] { 0x5A }));
                }
            }

            if (valid == false)
            {
                throw new Exception("No COM port:" + portName);
            }
        }
    }
}
