/*
 * Starts the client by copying the user ID and version mode from the application settings into
 * GlobalObject, then runs the main form on an STA thread with visual styles.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Torvoza.Common;

namespace Torvoza.Eip
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        static void Main()
        {
            GlobalObject.UserID = ConfigurationManager.AppSettings["UserID"];
            GlobalObject.VersionMode = (VersionMode)Enum.Parse(typeof(VersionMode), ConfigurationManager.AppSettings["VersionMode"]);
            Application.EnableVisualStyles();
            Application.Run(new FormScBackfactory());
        }
    }
}
