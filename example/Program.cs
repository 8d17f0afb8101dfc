#nullable disable
using System;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace TORTERIO.CBox.Example
{
    /// <summary>
    /// Does the loading framework's part: lists the entry, puts it under EVENTS, runs it, then lets
    /// the stand-in CAD open drawings, go idle and quit.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // MdiActiveDocument stays null until a drawing is opened, so this must come before the
            // entry runs.
            Application.DocumentManager.Open("Drawing1.dwg");
            AcScriptObjects__EventGroup_OnDocumentOpen entry = new AcScriptObjects__EventGroup_OnDocumentOpen();
            entry.initAssembly(typeof(AcScriptObjects__EventGroup_OnDocumentOpen).Assembly.Location);
            Console.WriteLine(entry.AcScriptItemGroupName);
            Console.WriteLine(entry.AcScriptItemName_DISPLAY);
            Console.WriteLine(entry.AcScriptItemDescriptionsLong());
            System.Windows.Forms.TreeView tree = new System.Windows.Forms.TreeView();
            System.Windows.Forms.TreeNode node = tree.Nodes.Add("EVENTS").Nodes.Add(entry.AcScriptItemName_DISPLAY);
            // The node is passed by ref, so the call may replace it.
            entry.EventHandlerActivate(ref node);
            Console.WriteLine("executeFunction: " + entry.executeFunction(Application.DocumentManager.MdiActiveDocument));
            Application.DocumentManager.Open("A.dwg");
            Application.DocumentManager.Open("B.dwg");
            Application.GoIdle();
            Application.GoIdle();
            Application.Quit();
            EventTools.myFinalize();
        }
    }
}
