/*
 * Holds static defaults: an area-language string and a flag that LSerialNumber sets after a
 * successful serial check.
 */
using CsvLib;
using Lemon;
using Lemon.Security;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.DAL
{
    public class ConfigManager
    {

        //默认地区语言
        public static string DefaultArea = "game";   
        //是否初始化过序列号
        public static bool IsCheckSerialNumber=false;


    }
}
