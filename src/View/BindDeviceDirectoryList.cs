/*
 * Builds the top level of the device folder tree: each association object directly under the root
 * handle becomes a BindDeviceDirectory whose children load when first read.
 */
using System;
using System.Collections.Generic;


namespace KeyMissionUtility.View
{
    class BindDeviceDirectoryList : List<BindDeviceDirectory>
    {
        public BindDeviceDirectoryList()
        {
            List<PTP_ObjectInfo> ptp_ObjectList = new List<PTP_ObjectInfo>();


            try
            {
                MainWindowView.PTP_EnumObjects(GlobelDefine.MTP_OBJECTHANDLE_ROOT, MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION, ptp_ObjectList);
            }
            catch (Exception)
            {
                // If enumeration throws, the list stays empty.
                return;
            }

            for (int i = 0; i < ptp_ObjectList.Count; i++)
            {
                this.Add(new BindDeviceDirectory(ptp_ObjectList[i]));
            }
        }
    }
}
