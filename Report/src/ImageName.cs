/*
 * Keys that tell CapacityReport which chart image goes on which sheet.
 */
namespace Report
{
    public class ImageName
    {
        public enum ReportCapacity
        {
            Undefine,
            Current,
            Voltage,
            Txqx,
            Capacity
        }
    }
}
