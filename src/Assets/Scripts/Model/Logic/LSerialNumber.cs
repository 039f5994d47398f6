/*
 * Reports this machine to a server and checks a serial code against it, both as coroutines that
 * wait on a WWW request. Each request carries the machine name joined with the user name, the
 * first active Ethernet or Wi-Fi MAC address, and a clientSign that Utility.MakeSign builds from
 * the query values. BeginCheckCode writes its progress into the shared SerialNumberInstanceModel
 * and sets the static ConfigManager.IsCheckSerialNumber flag on a zero result code. The SendARP
 * lookup is a separate path through the Windows Iphlpapi.dll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using CsvLib;
using Lemon;
using Newtonsoft.Json;
using UnityEngine;
using Lemon.Security;
using Assets.Scripts.InstanceModel;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Assets.Scripts.Model.Logic
{
    public class LSerialNumber
    {
        /// <summary>
        /// Only logs success or failure; nothing is returned to the caller.
        /// </summary>
        public static IEnumerator VisitLog()
        {
            string number = System.Environment.MachineName + "-" + System.Environment.UserName;
            string mac = GetMacByNetworkInterface();

            string clientSign = Utility.MakeSign(number, mac);
            string url = string.Format("http://" + LConfig.ServerAddress + "/Visit/VisitLog?machineInfo={0}&macaddress={1}&clientSign={2}", number, mac, clientSign);
            WWW request = new WWW(url);

            yield return request;
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("visit log error:" + request.error);
            }

            if (request.isDone && string.IsNullOrEmpty(request.error))
            {
                Debug.Log("visit log ok");
            }


        }

        public static IEnumerator BeginCheckCode(SerialNumberInstanceModel viewMode, string yqcode)
        {

            // Set before any network work, so a UI polling CheckState can show progress while the
            // request runs.
            viewMode.CheckState = SerialNumberCheckState.Checking;

            string code = CryptoHelper.HttpBase64Encode(yqcode);
            // A fresh GUID on each call gives every request a different randomNum, so two checks
            // of the same code still differ in the signed query.
            string number = System.Guid.NewGuid().ToString();
            string debug = "False";
            string machineInfo = System.Environment.MachineName + "-" + System.Environment.UserName;
            string mac = GetMacByNetworkInterface();

            string clientSign = Utility.MakeSign(code, number, debug, machineInfo, mac);
            string url = string.Format("http://" + LConfig.ServerAddress + "/SerialNumber/Check?code={0}&randomNum={1}&isDebug={2}&machineInfo={3}&macaddress={4}&clientSign={5}", code, number, debug, machineInfo, mac, clientSign);
            WWW request = new WWW(url);

            yield return request;
            if (!string.IsNullOrEmpty(request.error))
            {
                viewMode.CheckState = SerialNumberCheckState.NetError;
            }

            if (request.isDone && string.IsNullOrEmpty(request.error))
            {

                XYResult result = JsonConvert.DeserializeObject<XYResult>(request.text);
                // XYResult starts Code at -1, so a reply without a Code field counts as a failed
                // check; only 0 means success.
                if (result.Code == 0)
                {
                    // The flag is static, so success holds for the rest of the session no matter
                    // which view model asked.
                    ConfigManager.IsCheckSerialNumber = true;
                    viewMode.CheckState = SerialNumberCheckState.Succeed;
                }
                else
                {
                    viewMode.CheckState = SerialNumberCheckState.CheckError;
                }
            }


        }

        [DllImport("Iphlpapi.dll")]
        private static extern int SendARP(Int32 DestIP, Int32 SrcIP, ref Int64 MacAddr, ref Int32 PhyAddrLen);


        /// <summary>
        /// Returns the physical address of the first adapter that is up and is either Ethernet or
        /// Wi-Fi, or null when none qualifies; the order is whatever the system reports.
        /// </summary>
        public static string GetMacByNetworkInterface()
        {

            List<string> list = new List<string>();

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface nic in adapters)
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet || nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        list.Add(nic.GetPhysicalAddress().ToString());
                    }
                }
            }

            return list.FirstOrDefault();
        }

        public static string GetMacAddressBySendARP()
        {
            string mac_dest = "";
            StringBuilder sb = new StringBuilder();
            try
            {
                System.Net.IPHostEntry ipHost = System.Net.Dns.GetHostByName(System.Net.Dns.GetHostName());
                System.Net.IPAddress[] ipAddr = ipHost.AddressList;
                // Only the host's first address is probed; if it is not IPv4, reading Address
                // throws and the method returns an empty string.
                Int32 ldest = (int)ipAddr[0].Address;

                Int64 macinfo = 0;
                Int32 len = 6;
                SendARP(ldest, 0, ref macinfo, ref len);

                //将10进制转换为16进制,转换后为XX:XX:XX:XX:XX:XX的格式
                string mac_src = Convert.ToString(macinfo, 16).PadLeft(12, '0').ToUpper();

                // SendARP fills the value's bytes in address order, so on a little-endian machine
                // the first MAC byte is the lowest, and the loop reads the hex string from its
                // end; for example, FFEEDDCCBBAA becomes AA:BB:CC:DD:EE:FF.
                int x = 12;
                for (int i = 0; i < 6; i++)
                {
                    if (i == 5)
                    {
                        sb.Append(mac_src.Substring(x - 2, 2));
                    }
                    else
                    {
                        sb.Append(mac_src.Substring(x - 2, 2) + ":");
                    }
                    x -= 2;
                }

                mac_dest = sb.ToString();
            }
            catch
            {
                mac_dest = string.Empty;
            }

            return mac_dest;
        }
    }
}
