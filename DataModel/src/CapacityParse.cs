/*
 * Static capacity arithmetic for a discharge test. A cell's remaining capacity scales linearly
 * between 90% of the reference cell voltage and the highest cell voltage in the bank. Real
 * capacity adds the converted lost capacity back, and percentages divide by the nominal capacity.
 * Lost capacity is converted with a per-hour-rate factor from a fixed table, and the hour rate can
 * itself be picked from current and capacity.
 */
namespace DataModel
{
    public class CapacityParse
    {
        /// <summary>
        /// 计算剩余容量
        /// </summary>
        /// <param name="stdAH">标准 Ah 数</param>
        /// <param name="hourRate">小时放电率</param>
        /// <param name="lostCapacity">损失容量 单位 Ah</param>
        /// <param name="voltage">当前单体电池电压</param>
        /// <param name="voltageType">基准电压</param>
        /// <param name="maxVoltage">当前节电池最大电压</param>
        /// <returns>剩余容量</returns>
        public static double GetRemanentCapacity(double stdAH,int hourRate, double lostCapacity, double maxVoltage, double voltage, int voltageType)
        {
            //判断除数是否有效
            double flag = voltageType * 0.9;
            // Rejects a reference voltage at or below the 90% floor, which would make the final
            // division zero or negative.
            if (maxVoltage - flag <= 0)
                return 0;
            //初始化数据
            if (lostCapacity < 0)//损失容量小于0则取绝对值
                lostCapacity *= -1;
            // Example: voltageType 2 gives a floor of 1.8. With maxVoltage 2.1, voltage 2.0, stdAH
            // 100, lostCapacity 10 and hourRate 10 (factor 0.8696), the result is 0.2 × 91.30 /
            // 0.3 ≈ 60.87 Ah, while a cell at maxVoltage gets the full 91.30 Ah.
            double tmp = voltage - flag;
            if (tmp < 0)
                tmp = 0;
            //计算剩余容量公式
            tmp *= (stdAH - lostCapacity * GetFactorOfTenHour(hourRate));
            tmp /= (maxVoltage - flag);
            return tmp;
        }

        /// <summary>
        /// 获取单格电池实际容量
        /// </summary>
        /// <param name="hourRate">小时放电率</param>
        /// <param name="lostCapacity">损失容量</param>
        /// <param name="remanentCapacity">剩余容量</param>
        /// <returns>容量</returns>
        public static double GetRealCapacity(int hourRate, double lostCapacity,double remanentCapacity)
        {
            if (lostCapacity < 0)
                lostCapacity *= -1;
            // Continuing the example, 60.87 + 10 × 0.8696 ≈ 69.57 Ah, which against a nominal 100
            // Ah is 69.6%.
            return remanentCapacity + lostCapacity * GetFactorOfTenHour(hourRate);
        }

        /// <summary>
        /// 获取当前剩余容量相对与 标称容量 的百分比
        /// </summary>
        /// <param name="stdCapacity">标称容量AH</param>
        /// <param name="hourRate">小时放电率</param>
        /// <param name="lostCapacity">损失容量</param>
        /// <param name="remanentCapacity">剩余容量</param>
        /// <returns></returns>
        public static double GetCapacityPercentage(double stdCapacity, int hourRate, double lostCapacity, double remanentCapacity)
        {
            return GetRealCapacity(hourRate, lostCapacity, remanentCapacity) * 100 / stdCapacity;
        }

        public static double GetCapacityPercentage(double stdCapacity,double realCapacity)
        {
            return realCapacity * 100 / stdCapacity;
        }

        /// <summary>
        /// 根据额定电流，获取放电率
        /// </summary>
        /// <param name="stdAh">标称安培小时数</param>
        /// <param name="current">放电电流</param>
        /// <returns>放电率</returns>
        public static int GetHourRate(int stdAh,double current)
        {
            uint[] datas = {514,306,250,200,166,146,131,118,108,100,55};
            // stdAh / 10 is integer division, so 105 Ah behaves like 100 Ah. Example: 100 Ah at 20
            // A gives tmp = 2000 / 10 = 200.
            uint tmp = (uint)((current * 100) / (stdAh/10));
            if (tmp >= datas[0])
            {
                return 1;
            }
            else if (tmp <= datas[10])
            {
                return 20;
            }

            int i = 0;
            // Finds the bracket where datas[i] >= tmp > datas[i + 1]; the two outer checks
            // guarantee that one exists. For tmp 200 the loop stops at i = 3.
            for (; i < 10; i++)
            {
                if(tmp <= datas[i] && tmp > datas[i + 1])
                    break;
            }

            // Picks the nearer end of the bracket, with ties going to the i + 2 side. For tmp 200,
            // 0 < 34, so the rate is 4. Beyond the last bracket the result is 20 rather than 11,
            // which the factor table lacks.
            if(datas[i] - tmp < tmp - datas[i + 1])
                return i + 1;
            else
            {
                if(i + 2 > 10)
                    return 20;
                return i + 2;
            }
        }

        public static int GetCurrent(int stdAh,int hourRate)
        {
            // Integer division, then truncation: 100 Ah at hourRate 10 gives 10 × 0.8696 = 8.7,
            // returned as 8.
            return (int)((stdAh / 10) * GetFactorOfTenHour(hourRate));
        }

        /// <summary>
        /// N小时放电率转化为10小时放电率系数
        /// </summary>
        /// <param name="hourRate">小时率</param>
        /// <returns>转换为10小时放电率的系数</returns>
        private static double GetFactorOfTenHour(int hourRate)
        {
            // Rates 1 to 10, 20, 101 to 110 and 120 have their own factors. Any other rate,
            // including 0, falls back to 1.
            switch (hourRate)
            {
                case 1:
                    return 1.1494252873563218;
                case 2:
                    return 1.1111111111111112;
                case 3:
                    return 1;
                case 4:
                    return 0.9523809523809523;
                case 5:
                    return 0.9090909090909091;
                case 6:
                    return 0.9009009009009008;
                case 7:
                    return 0.8928571428571428;
                case 8:
                    return 0.8849557522123894;
                case 9:
                    return 0.8771929824561404;
                case 10:
                    return 0.8695652173913044;
                case 20:
                    return 0.8547008547008548;
                case 101:
                    return 1.8181818181818181;
                case 102:
                    return 1.639344262295082;
                case 103:
                    return 1.3333333333333333;
                case 104:
                    return 1.2658227848101264;
                case 105:
                    return 1.2004801920768309;
                case 106:
                    return 1.1415525114155252;
                case 107:
                    return 1.0905125408942202;
                case 108:
                    return 1.0593220338983051;
                case 109:
                    return 1.026694045174538;
                case 110:
                    return 1;
                case 120:
                    return 0.9090909090909091;
                default:
                    return 1;
            }
        }
    }
}
