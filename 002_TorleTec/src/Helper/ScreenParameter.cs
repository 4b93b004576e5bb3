/*
 * Rebuilds static screen settings from TorleTecDomain.SCREEN_INFOS on each Parameter call, first
 * clearing every property so a null or empty source leaves them all null. Screens are split by
 * Horizontal into lists keyed true and false, and each list's first screen fills the matching
 * orientation property.
 */
using TorleTec.Core;
using TorleTec.DB;
using System.Collections.Generic;

namespace TorleTec.Helper
{
    public static class ScreenParameter
    {
        public  static Screen SCREEN_INFO { get; private set; }
        public static Screen MAIN_SCREEN { get; private set; }
        public static Screen HORIZONTAL_SCREEN_INFO { get; private set; }
        public static Screen VERTICAL_SCREEN_INFO { get; private set; }
        public static IDictionary<bool, IList<Screen>> DIC_SCREEN_INFO { get; set; }

        public static void Parameter() {
            HORIZONTAL_SCREEN_INFO = null;
            VERTICAL_SCREEN_INFO = null;
            SCREEN_INFO = null;
            MAIN_SCREEN = null;
            DIC_SCREEN_INFO = null;
            if (TorleTecDomain.SCREEN_INFOS == null || TorleTecDomain.SCREEN_INFOS.Count == 0)
                return;
            // First screen in source order, whatever its orientation.
            SCREEN_INFO = TorleTecDomain.SCREEN_INFOS[0];

            DIC_SCREEN_INFO = new Dictionary<bool, IList<Screen>>();
            IList<Screen> hListScreen = new List<Screen>();
            IList<Screen> vListScreen = new List<Screen>();

            foreach (var screenInfo in TorleTecDomain.SCREEN_INFOS)
            {
                if (screenInfo.IsMainCard)
                    MAIN_SCREEN = screenInfo;
                // Only a Horizontal value of zero goes to the list keyed true.
                if (screenInfo.Horizontal == 0)
                    hListScreen.Add(screenInfo);
                else
                    vListScreen.Add(screenInfo);
            }
            //横屏
            if (hListScreen.Count != 0)
                DIC_SCREEN_INFO.Add(true, hListScreen);
            //竖屏
            if (vListScreen.Count != 0)
                DIC_SCREEN_INFO.Add(false, vListScreen);

            // Stored lists are never empty, so element zero always exists; an orientation with no
            // screens keeps its property null.
            foreach (var screenValue in DIC_SCREEN_INFO)
            {
                if (screenValue.Key) //横屏
                    HORIZONTAL_SCREEN_INFO = screenValue.Value[0];
                else
                    VERTICAL_SCREEN_INFO = screenValue.Value[0];
            }
        }
    }
}
