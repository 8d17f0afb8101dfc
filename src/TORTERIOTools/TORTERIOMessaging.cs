#nullable disable
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace TORTERIO.TORTERIOTools
{
    public class TORTERIOMessaging
    {
        public enum MsgTypes
        {
            CADMSG_Always,
        }

        /// <summary>
        /// Posts a message for the user. CADMSG_Always puts it on the CAD command line, always, as
        /// a line of its own.
        /// </summary>
        public static void MessageAdd2(string Message, object Sender, MsgTypes MsgType, bool Modal, string[] Args)
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" + Message + "\n");
        }
    }
}
