/*
 * Contract for parsers that turn live serial frames into battery test records.
 */
namespace Communication
{
    interface IMonitor//實時監測串口接口
    {
        void ReadData(System.IO.Stream stream);

        bool IsEnd();

        void GetTestData(DataModel.BatteryTest[] dataArray);
    }
}
