using System;
using System.Windows.Forms;
using TorleTec.Helper;

namespace TorleTec
{
    static class ShowZM
    {
        [STAThread]
        static void Main()
        {
            // OnSendInterrupt and LogoMessageDialog look the speed codes up here.
            MoveSpeed.MoveSpeedCodes();
            Application.Run(new ShowZMApp());
        }
    }
}
