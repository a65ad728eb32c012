using System.Windows.Forms;

namespace BatteryTestSoftware
{
    /// <summary>
    /// 窗体基类
    /// </summary>
    class FormBase : Form
    {
    }
}
