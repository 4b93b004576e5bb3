using System.Collections.Generic;
using System.IO.Ports;
using TorleTec.Core.Helper;
using TorleTec.DB;
using TorleTec.Message;

namespace TorleTec.Core
{
    /// <summary>
    ///     控制中心
    /// </summary>
    public class TorleTecDomain
    {
        /// <summary>
        /// A single process-wide helper centre; its session stays open for the life of the
        /// application.
        /// </summary>
        private static readonly HelperCenter HELPER_CENTER = new HelperCenter();

        /// <summary>
        /// Only one remoter exists at a time; each configure replaces it, so sending to several
        /// screens must be done one after another.
        /// </summary>
        private static DeviceRemoter REMOTER;

        private static IList<Screen> screenInfos;

        private static IDictionary<int, string> screenCom;

        public static IList<Screen> SCREEN_INFOS
        {
            get { return screenInfos; }
            set { screenInfos = value; }
        }

        public static IDictionary<int, string> SCREEN_COM
        {
            get { return screenCom; }
            set { screenCom = value; }
        }

        /// <summary>
        ///     获取默认通讯接口
        /// </summary>
        public static DeviceRemoter GetDefaultRemoter()
        {
            return REMOTER;
        }

        public static HelperCenter GetHelperCenter()
        {
            return HELPER_CENTER;
        }

        /// <summary>
        ///     试图发现设备并连接
        /// </summary>
        public static void TryGetRemoter(int screenId, out DeviceRemoter remoter)
        {
            IList<string> cports = SerialPort.GetPortNames();
            string portName;
            // SCREEN_COM must be assigned before this is called.
            SCREEN_COM.TryGetValue(screenId, out portName);

            if (cports.Contains(portName))
            {
                Configure(portName);
                // If the constructor threw, REMOTER is null, so no other port's remoter is returned.
                remoter = REMOTER;
            }
            else
            {
                remoter = null;
            }
        }

        /// <summary>
        ///     通过端口名创建Remoter进行通讯
        /// </summary>
        /// <param name="portName"></param>
        public static void Configure(string portName)
        {
            // A construction failure leaves no remoter, so callers see null rather than another
            // port's remoter.
            try
            {
                REMOTER = new DeviceRemoter(portName);
            }
            catch (System.Exception)
            {
                REMOTER = null;
            }
        }

        /// <summary>
        ///     通过端口名和波特率创建Remoter进行通讯
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudrate"></param>
        public static void Configure(string portName, int baudrate)
        {
            try
            {
                REMOTER = new DeviceRemoter(portName, baudrate);
            }
            catch (System.Exception)
            {
                REMOTER = null;
            }
        }
    }
}
