/*
 * Groups the enumerations that classify a test: which device ran it, why it stopped and whether it
 * charged or discharged.
 */
namespace DataModel
{
    public class DataEnum
    {
        /// <summary>
        /// Undefine comes first with value 0, so a TestInfo whose Device was never set reads as
        /// Undefine. Members take consecutive values in declaration order, so inserting one shifts
        /// the numbers of every member after it.
        /// </summary>
        public enum DeviceType
        {
            Undefine,
            FBO4815_CT,
            IDCE4815_CT,
            FBO2205_CT,
            IDCE2205_CT,
            FBO2206_CT,
            IDCE2206_CT,
            FBO4830_CT,
            IDCE4830_CT,
            FBO6003_CT,
            IDCE6003_CT,
            FBO6006_CT,
            IDCE6006_CT,
            FBO60010_CT,
            IDCE60010_CT,
            FBO1110_CT,
            IDCE1110_CT,

            FBI_4548CT,
            FBI_3048CT,
            FBI_3015CT,
            FBI_10480CT,
            FBI_05480CT,
            FBI_15480CT,
            FBI_20480CT,
            FBI_05240CT,
            FBI_10240CT,
            FBI_15240CT,
            FBI_20240CT,
            FBO2210_CT,
            IDCE2210_CT,
            FBO2415_CT,
            IDCE2415_CT,
            FBO1230_CT,
            IDCE1230_CT,
            FBO840_CT,
            IDCE840_CT,
            IDCE4815CT_MINI,
        }

        public enum StopType
        {
            Undefine,
            ManualStop,
            DischargeTimeOver,
            DischargeCapacityOver,
            SingleVoltageLimit,
            TotalVoltageLimit,
            UtilityInterrupt,
            OutOfMemory,
            TemperatureAbnormal,
        }

        /// <summary>
        /// Undefine, with value 0, is likewise the unset default for Stop and Test.
        /// </summary>
        public enum TestType
        {
            Undefine,
            Charge,
            DisCharge,
        }
    }
}
