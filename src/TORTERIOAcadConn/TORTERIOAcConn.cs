#nullable disable
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace TORTERIO.TORTERIOAcadConn
{
    public class TORTERIOAcConn
    {
        /// <summary>
        /// Sends the string to the active drawing's command line as typed input; each "\r" acts
        /// as Enter.
        /// </summary>
        public static void AcSendCommand(string Command)
        {
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute(Command, true, false, false);
        }
    }
}
