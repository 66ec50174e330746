/*
 * Entry point that passes a single CoreService instance to ServiceBase.Run, which hands it to the
 * Windows Service Control Manager.
 */
using System.ServiceProcess;

namespace CoreService
{
    static class Program
    {
        /// <summary>
        /// מקור הכניסה הראשי עבור היישום.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[]
            {
                new CoreService()
            };

            ServiceBase.Run(ServicesToRun);
        }
    }
}
