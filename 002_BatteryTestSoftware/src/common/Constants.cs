using DataModel;
using Tracker;

namespace BatteryTestSoftware.common
{
   internal class Constants
    {
       /// <summary>
       /// Maps a test type to its localized label; any value other than charge or discharge gets
       /// the "Default" text.
       /// </summary>
       public static string GetTestTypeStr(DataEnum.TestType type)
       {
           switch (type)
           {
               case DataEnum.TestType.TEST_CHARGE:
                   return LanguageHelper.GetConstantsValue("TestType_Charge");
               case DataEnum.TestType.TEST_DISCHARGE:
                   return LanguageHelper.GetConstantsValue("TestType_DisCharge");
               default:break;
           }
           return LanguageHelper.GetConstantsValue("Default");
       }

       /// <summary>
       /// Maps a stop reason to its localized label through LanguageHelper resource keys.
       /// </summary>
       public static string GetStopTypeStr(DataEnum.StopType type)
       {
           switch (type)
           {
               // Key names don't always echo the enum names: a capacity limit uses
               // "DischargeCapacityOver", and STOP_DISCHARGED uses "DischargeTimeOver".
               case DataEnum.StopType.STOP_CAPACITYISLIMIT:
                   return LanguageHelper.GetConstantsValue("StopType_DischargeCapacityOver");
               case DataEnum.StopType.STOP_DISCHARGED:
                   return LanguageHelper.GetConstantsValue("StopType_DischargeTimeOver");
               case DataEnum.StopType.STOP_MANUAL:
                   return LanguageHelper.GetConstantsValue("StopType_ManualStop");
               case DataEnum.StopType.STOP_MEMORYFULL:
                   return LanguageHelper.GetConstantsValue("StopType_OutOfMemory");
               case DataEnum.StopType.STOP_SINGLECELLVOLTAGELIMIT:
                   return LanguageHelper.GetConstantsValue("StopType_SingleVoltageLimit");
               case DataEnum.StopType.STOP_TEMPERATUREABNORMAL:
                   return LanguageHelper.GetConstantsValue("StopType_TemperatureAbnormal");
               case DataEnum.StopType.STOP_TOTALVOLTAGELIMIT:
                   return LanguageHelper.GetConstantsValue("StopType_TotalVoltageLimit");
               // STOP_COMMITTERMINEE is shown with the "StopType_UtilityInterrupt" text.
               case DataEnum.StopType.STOP_COMMITTERMINEE:
                   return LanguageHelper.GetConstantsValue("StopType_UtilityInterrupt");
               // Any stop reason not listed above falls through to the "Default" text.
               default:
                   break;
           }
           return LanguageHelper.GetConstantsValue("Default");
       }

       /// <summary>
       /// Maps a device type to its model name. The names are fixed strings and are not localized;
       /// only unknown types get localized "Default" text.
       /// </summary>
       public static string GetDeviceTypeStr(DataEnum.DeviceType type)
       {
           switch (type)
           {
               // In the M1 to M12 pairs, TYPE1 always maps to an "FBO" name and TYPE2 to the
               // "IDCE" name with the same digits; for example, M1 gives FBO4815-CT and
               // IDCE4815-CT.
               case DataEnum.DeviceType.M1_TYPE1:
                   return "FBO4815-CT";
               case DataEnum.DeviceType.M1_TYPE2:
                   return "IDCE4815-CT";
               case DataEnum.DeviceType.M2_TYPE1:
                   return "FBO2205-CT";
               case DataEnum.DeviceType.M2_TYPE2:
                   return "IDCE2205-CT";
               case DataEnum.DeviceType.M3_TYPE1:
                   return "FBO2206-CT";
               case DataEnum.DeviceType.M3_TYPE2:
                   return "IDCE2206-CT";
               case DataEnum.DeviceType.M4_TYPE1:
                   return "FBO4830-CT";
               case DataEnum.DeviceType.M4_TYPE2:
                   return "IDCE4830-CT";
               case DataEnum.DeviceType.M5_TYPE1:
                   return "FBO6003-CT";
               case DataEnum.DeviceType.M5_TYPE2:
                   return "IDCE6003-CT";
               case DataEnum.DeviceType.M6_TYPE1:
                  return "FBO6006-CT";
               case DataEnum.DeviceType.M6_TYPE2:
                   return "IDCE6006-CT";
               case DataEnum.DeviceType.M7_TYPE1:
                   return "FBO60010-CT";
               case DataEnum.DeviceType.M7_TYPE2:
                   return "IDCE60010-CT";
               case DataEnum.DeviceType.M8_TYPE1:
                   return "FBO1110-CT";
               case DataEnum.DeviceType.M8_TYPE2:
                   return "IDCE1110-CT";
               // NM and NH types use "FBI-" names with the hyphen after the prefix and no hyphen
               // before "CT", unlike the M types.
               case DataEnum.DeviceType.NM440M:
                   return "FBI-4548CT";
               case DataEnum.DeviceType.NM330M:
                   return "FBI-3048CT";
               case DataEnum.DeviceType.NM115M:
                   return "FBI-3015CT";
               // NH20S4M1 maps to FBI-10480CT, not to a "20" name; NH20S4M2 is the one that gives
               // FBI-20480CT.
               case DataEnum.DeviceType.NH20S4M1:
                   return "FBI-10480CT";
               case DataEnum.DeviceType.NH05S4M1:
                   return "FBI-05480CT";
               case DataEnum.DeviceType.NH15S4M1:
                   return "FBI-15480CT";
               case DataEnum.DeviceType.NH20S4M2:
                   return "FBI-20480CT";
               case DataEnum.DeviceType.NH05S2M1:
                   return "FBI-05240CT";
               case DataEnum.DeviceType.NH10S2M1:
                   return "FBI-10240CT";
               case DataEnum.DeviceType.NH15S2M1:
                   return "FBI-15240CT";
               case DataEnum.DeviceType.NH20S2M2:
                   return "FBI-20240CT";
               case DataEnum.DeviceType.M9_TYPE1:
                   return "FBO2210-CT";
               case DataEnum.DeviceType.M9_TYPE2:
                   return "IDCE2210-CT";
               case DataEnum.DeviceType.M10_TYPE1:
                   return "FBO2415-CT";
               case DataEnum.DeviceType.M10_TYPE2:
                   return "IDCE2415-CT";
               case DataEnum.DeviceType.M11_TYPE1:
                   return "FBO1230-CT";
               case DataEnum.DeviceType.M11_TYPE2:
                   return "IDCE1230-CT";
               case DataEnum.DeviceType.M12_TYPE1:
                   return "FBO840-CT";
               case DataEnum.DeviceType.M12_TYPE2:
                   return "IDCE840-CT";
               // This name puts "CT" before the hyphen, unlike the M-series "-CT" suffix.
               case DataEnum.DeviceType.IDCE4815CT_MINI:
                   return "IDCE4815CT-MINI";
               default: break;
           }
           return LanguageHelper.GetConstantsValue("Default");
       }

       /// <summary>
       /// Passes the message key straight to LanguageHelper, so the key must exist in its constants
       /// resource.
       /// </summary>
       public static string GetMessageString(string message)
       {
           return LanguageHelper.GetConstantsValue(message);
       }
    }
}
