/*
 * Turns test, stop and device enum values into display text. Test and stop types are looked up
 * through LanguageHelper by fixed keys. Device types map to hard-coded model names that are not
 * localized. Any unmatched value in any of the three falls back to the localized "Default" text.
 * GetMessageString passes any key straight to the same lookup. All methods are static and keep no
 * state.
 */
using DataModel;
using Tracker;

namespace BatteryTestSoftware.common
{
   internal class Constants
    {
       /// <summary>
       /// Only Charge and DisCharge have their own keys; any other test type falls through to the
       /// "Default" text.
       /// </summary>
       public static string GetTestTypeStr(DataEnum.TestType type)
       {
           switch (type)
           {
               case DataEnum.TestType.Charge:
                   // Keys are "TestType_" plus the enum member name, the same pattern the stop
                   // types use below.
                   return LanguageHelper.GetConstantsValue("TestType_Charge");
               case DataEnum.TestType.DisCharge:
                   return LanguageHelper.GetConstantsValue("TestType_DisCharge");
               default:break;
           }
           return LanguageHelper.GetConstantsValue("Default");
       }

       /// <summary>
       /// Each listed stop reason maps to a key made of "StopType_" plus the enum member name, so a
       /// new reason also needs a matching language entry.
       /// </summary>
       public static string GetStopTypeStr(DataEnum.StopType type)
       {
           switch (type)
           {
               case DataEnum.StopType.DischargeCapacityOver:
                   return LanguageHelper.GetConstantsValue("StopType_DischargeCapacityOver");
               case DataEnum.StopType.DischargeTimeOver:
                   return LanguageHelper.GetConstantsValue("StopType_DischargeTimeOver");
               case DataEnum.StopType.ManualStop:
                   return LanguageHelper.GetConstantsValue("StopType_ManualStop");
               case DataEnum.StopType.OutOfMemory:
                   return LanguageHelper.GetConstantsValue("StopType_OutOfMemory");
               case DataEnum.StopType.SingleVoltageLimit:
                   return LanguageHelper.GetConstantsValue("StopType_SingleVoltageLimit");
               case DataEnum.StopType.TemperatureAbnormal:
                   return LanguageHelper.GetConstantsValue("StopType_TemperatureAbnormal");
               case DataEnum.StopType.TotalVoltageLimit:
                   return LanguageHelper.GetConstantsValue("StopType_TotalVoltageLimit");
               case DataEnum.StopType.UtilityInterrupt:
                   return LanguageHelper.GetConstantsValue("StopType_UtilityInterrupt");
               default:
                   break;
           }
           // A stop type with no case here, such as one added to the enum later, returns the
           // "Default" text rather than throwing.
           return LanguageHelper.GetConstantsValue("Default");
       }

       /// <summary>
       /// Names are returned as fixed strings rather than language lookups, so they read the same
       /// in every language; only an unknown device type goes through LanguageHelper.
       /// </summary>
       public static string GetDeviceTypeStr(DataEnum.DeviceType type)
       {
           switch (type)
           {
               // Each FBO model and its IDCE twin share the digits, e.g. FBO4815-CT and
               // IDCE4815-CT.
               case DataEnum.DeviceType.FBO4815_CT:
                   // Each enum member has an underscore where the shown name has a hyphen, e.g.
                   // FBO4815_CT becomes "FBO4815-CT".
                   return "FBO4815-CT";
               case DataEnum.DeviceType.IDCE4815_CT:
                   return "IDCE4815-CT";
               case DataEnum.DeviceType.FBO2205_CT:
                   return "FBO2205-CT";
               case DataEnum.DeviceType.IDCE2205_CT:
                   return "IDCE2205-CT";
               case DataEnum.DeviceType.FBO2206_CT:
                   return "FBO2206-CT";
               case DataEnum.DeviceType.IDCE2206_CT:
                   return "IDCE2206-CT";
               case DataEnum.DeviceType.FBO4830_CT:
                   return "FBO4830-CT";
               case DataEnum.DeviceType.IDCE4830_CT:
                   return "IDCE4830-CT";
               case DataEnum.DeviceType.FBO6003_CT:
                   return "FBO6003-CT";
               case DataEnum.DeviceType.IDCE6003_CT:
                   return "IDCE6003-CT";
               case DataEnum.DeviceType.FBO6006_CT:
                  return "FBO6006-CT";
               case DataEnum.DeviceType.IDCE6006_CT:
                   return "IDCE6006-CT";
               case DataEnum.DeviceType.FBO60010_CT:
                   return "FBO60010-CT";
               case DataEnum.DeviceType.IDCE60010_CT:
                   return "IDCE60010-CT";
               case DataEnum.DeviceType.FBO1110_CT:
                   return "FBO1110-CT";
               case DataEnum.DeviceType.IDCE1110_CT:
                   return "IDCE1110-CT";
               // FBI models use "FBI-" names with the hyphen after the prefix and no hyphen
               // before "CT", unlike the FBO and IDCE models.
               case DataEnum.DeviceType.FBI_4548CT:
                   // The digits are kept exactly as in the enum member, including a leading zero,
                   // e.g. FBI_05480CT gives "FBI-05480CT".
                   return "FBI-4548CT";
               case DataEnum.DeviceType.FBI_3048CT:
                   return "FBI-3048CT";
               case DataEnum.DeviceType.FBI_3015CT:
                   return "FBI-3015CT";
               case DataEnum.DeviceType.FBI_10480CT:
                   return "FBI-10480CT";
               case DataEnum.DeviceType.FBI_05480CT:
                   return "FBI-05480CT";
               case DataEnum.DeviceType.FBI_15480CT:
                   return "FBI-15480CT";
               case DataEnum.DeviceType.FBI_20480CT:
                   return "FBI-20480CT";
               case DataEnum.DeviceType.FBI_05240CT:
                   return "FBI-05240CT";
               case DataEnum.DeviceType.FBI_10240CT:
                   return "FBI-10240CT";
               case DataEnum.DeviceType.FBI_15240CT:
                   return "FBI-15240CT";
               case DataEnum.DeviceType.FBI_20240CT:
                   return "FBI-20240CT";
               // FBO and IDCE pairs resume after the FBI block; the order of cases has no effect,
               // since every case returns.
               case DataEnum.DeviceType.FBO2210_CT:
                   return "FBO2210-CT";
               case DataEnum.DeviceType.IDCE2210_CT:
                   return "IDCE2210-CT";
               case DataEnum.DeviceType.FBO2415_CT:
                   return "FBO2415-CT";
               case DataEnum.DeviceType.IDCE2415_CT:
                   return "IDCE2415-CT";
               case DataEnum.DeviceType.FBO1230_CT:
                   return "FBO1230-CT";
               case DataEnum.DeviceType.IDCE1230_CT:
                   return "IDCE1230-CT";
               case DataEnum.DeviceType.FBO840_CT:
                   return "FBO840-CT";
               case DataEnum.DeviceType.IDCE840_CT:
                   return "IDCE840-CT";
               // This name puts "CT" before the hyphen, unlike the other "-CT" suffixes.
               case DataEnum.DeviceType.IDCE4815CT_MINI:
                   // This is a separate model from IDCE4815_CT: the two names share the digits but
                   // differ in their suffixes.
                   return "IDCE4815CT-MINI";
               default: break;
           }
           return LanguageHelper.GetConstantsValue("Default");
       }

       public static string GetMessageString(string message)
       {
           // Unlike the methods above, this adds no "Default" fallback of its own; the result for
           // an unknown key is whatever LanguageHelper.GetConstantsValue returns.
           return LanguageHelper.GetConstantsValue(message);
       }
    }
}
