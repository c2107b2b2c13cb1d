using System;
using System.Configuration;
using System.Windows.Forms;
using Pub;
using Pub.WinForm;

namespace BELROREN.WinUI
{
    /// <summary>
    /// 程序入口：以配置文件中的登录名登录，然后打开主窗口。
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                State.Login(ConfigurationManager.AppSettings["登录名"]);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ShowMessage("登录", ex);
                return;
            }
            Application.Run(new Frm主窗口());
        }
    }
}

// Frm凭证类别 imports this namespace of the program; nothing of the first commit is in it.
namespace BELROREN.WinUI.sh
{
}
