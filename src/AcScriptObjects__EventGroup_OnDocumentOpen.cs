/*
 * Runs the CBox functions placed under a tree node each time AutoCAD creates a document, with the
 * run held back until AutoCAD is next idle. Once the base class's checks pass, it calls
 * EventHandlerActivate2, which subscribes EventHandler to DocumentManager.DocumentCreated. Each
 * creation hooks QuiescentReached onto Application.Idle, and that handler unhooks itself and sends
 * CBOX_COMMAND with the node's full path to the command line. The flags pEventHandler2IsActive
 * (for DocumentCreated) and pEventHandlerActive (for Idle) keep each subscription single. Display
 * strings switch to German when the short language code starts with DE.
 */
#nullable disable
using System;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;
using CBoxToolsCAD;
using Autodesk.AutoCAD.ApplicationServices;
using TORTERIO.TORTERIOAcadConn;

namespace TORTERIO.CBox
{
    [Serializable]
    public class AcScriptObjects__EventGroup_OnDocumentOpen : CBoxEventsBase
    {
        private string _TORTERIORegAppName;
        private string _TORTERIORegAppID;
        /// <summary>
        /// True while EventHandler is subscribed to DocumentCreated; EventHandlerActivate2 sets it
        /// and EventHandlerStop2 clears it.
        /// </summary>
        private bool pEventHandler2IsActive;
        /// <summary>
        /// True while QuiescentReached is subscribed to Application.Idle, so several documents
        /// created before AutoCAD goes idle lead to a single command run rather than one per
        /// document.
        /// </summary>
        private bool pEventHandlerActive;

        public AcScriptObjects__EventGroup_OnDocumentOpen()
            : base()
        {
            // These repeat the values CBoxEventsBase keeps in its own private fields; the
            // overrides below return these copies, not the base ones.
            this._TORTERIORegAppName = "CBox_Advanced";
            this._TORTERIORegAppID = "5930";
            this.pEventHandler2IsActive = false;
            this.pEventHandlerActive = false;
        }

        public override string AcScriptItemName
        {
            get
            {
                return !CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE") ? "Event: DWG open" : "Event: DWG Öffnen";
            }
        }

        public override string AcScriptItemDescription
        {
            get
            {
                return !CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE") ? this.AcScriptItemGroupName + ": " + "\r\n" + "Event: DWG open" : this.AcScriptItemGroupName + ": " + "\r\n" + "Event: DWG Öffnen";
            }
        }

        public override string AcScriptItemGroupName
        {
            get
            {
                // Picks the localized group name by using the numeric language code as an index
                // into the CBoxConstants table.
                return CBoxConstants.CBoxGroupName_CADEVENTS[CBoxBase.LanguageCodeAsInt];
            }
        }

        public override bool AcScriptItemEnabled
        {
            get
            {
                return true;
            }
        }

        public override string AcScriptItemName_DISPLAY
        {
            get
            {
                return !CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE") ? "Event: DWG open" : "Event: DWG Öffnen";
            }
        }

        /// <summary>
        /// Returns the long help text, in German when the short language code starts with DE and in
        /// English otherwise.
        /// </summary>
        public override string AcScriptItemDescriptionsLong()
        {
            string str;
            if (CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE"))
            {
                str = "Diese Funktion, wenn im Tree unter dem Hauptknoten 'EVENTS' eingefügt, aktiviert den Event für 'DWG Öffnen'" + "\r\n" + "\r\n" + "Alle CBox-Funktionen, die hier untergeordnet sind, werden automatisch durchgeführt, wenn eine DWG-Datei geöffnet wird/wurde.";
            }
            else
            {
                str = "This function, if added to the tree und main-node 'EVENTS', activates teh event for 'DWG open'" + "\r\n" + "\r\n" + "Every CBox-function added to this node will be executed each time a dwg-file is opened.";
            }
            return str;
        }

        public override string DateFunctionIntroduction
        {
            get
            {
                return "2020-05-20";
            }
        }

        public override string DateFunctionLastUpdate
        {
            get
            {
                return "2020-05-20";
            }
        }

        public override string TORTERIORegAppName
        {
            get
            {
                return this._TORTERIORegAppName;
            }
        }

        public override string TORTERIORegAppID
        {
            get
            {
                return this._TORTERIORegAppID;
            }
        }

        /// <summary>
        /// Reports success without doing any setup; the catch only sets and then clears the Visual
        /// Basic project error state.
        /// </summary>
        public override bool initAssembly(string Path)
        {
            bool flag = false;
            try
            {
                flag = true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return flag;
        }

        /// <summary>
        /// Does no work of its own. It returns true only when IsActivated accepts the executing
        /// assembly; otherwise it posts a "module not activated" message of type CADMSG_Always,
        /// naming the reg app and the assembly, and returns false.
        /// </summary>
        public override bool executeFunction(Document AcadDoc)
        {
            bool flag = true;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            if (!this.IsActivated(ref assembly))
            {
                // ConditionalCompareObjectEqual against a boxed true acts here as a plain test of
                // the StartsWith result.
                if (Operators.ConditionalCompareObjectEqual(CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE"), (object)true, false))
                    TORTERIOTools.TORTERIOMessaging.MessageAdd2("Modul nicht aktiviert (" + this.TORTERIORegAppName + "/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ").", (object)null, TORTERIOTools.TORTERIOMessaging.MsgTypes.CADMSG_Always, false, (string[])null);
                else
                    TORTERIOTools.TORTERIOMessaging.MessageAdd2("Module not activated (" + this.TORTERIORegAppName + "/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ").", (object)null, TORTERIOTools.TORTERIOMessaging.MsgTypes.CADMSG_Always, false, (string[])null);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// The base EventHandlerActivate calls this after storing pNode and hooking BeginQuit; the
        /// flag check means repeated calls subscribe DocumentCreated only once.
        /// </summary>
        internal override void EventHandlerActivate2()
        {
            if (this.pEventHandler2IsActive)
                return;
            Debug.Print("EventHandlerActivate2");
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(this.EventHandler);
            this.pEventHandler2IsActive = true;
        }

        internal override void EventHandlerStop2()
        {
            // Skips unsubscribing when nothing was subscribed or when DocumentManager is null.
            if (!this.pEventHandler2IsActive || Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager == null)
                return;
            Debug.Print("EventHandlerStop2");
            try
            {
                try
                {
                    // A new delegate for the same instance and method compares equal to the one
                    // added earlier, so this removes that subscription.
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated -= new DocumentCollectionEventHandler(this.EventHandler);
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            finally
            {
                // Cleared in finally, so even a failed unsubscribe lets a later
                // EventHandlerActivate2 subscribe again.
                this.pEventHandler2IsActive = false;
            }
        }

        /// <summary>
        /// UserDef_FunctionEnabled is read on every DocumentCreated event, so switching the item
        /// off stops runs without unsubscribing.
        /// </summary>
        public void EventHandler(object sender, DocumentCollectionEventArgs e)
        {
            if (!this.UserDef_FunctionEnabled)
                return;
            Debug.Print("EventHandler");
            this.addEventHandler();
        }

        /// <summary>
        /// Waits for Application.Idle instead of running inside the DocumentCreated callback; the
        /// command goes out once AutoCAD reaches idle after the document is created.
        /// </summary>
        private void addEventHandler()
        {
            if (this.pEventHandlerActive)
                return;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += new System.EventHandler(this.QuiescentReached);
            Debug.Print("EventHandler pEventHandlerActive = True");
            this.pEventHandlerActive = true;
        }

        private void removeEventHandler()
        {
            if (!this.pEventHandlerActive)
                return;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= new System.EventHandler(this.QuiescentReached);
            Debug.Print("EventHandler pEventHandlerActive = False");
            this.pEventHandlerActive = false;
        }

        /// <summary>
        /// Unhooks itself first, so each arming of Idle gives exactly one run. It then queues
        /// CBOX_COMMAND and the node's FullPath, each followed by a carriage return that acts as
        /// Enter. For a node path EVENTS\DWG open, the text sent is CBOX_COMMAND, CR, EVENTS\DWG
        /// open, CR.
        /// </summary>
        private void QuiescentReached(object sender, EventArgs e)
        {
            Debug.Print("QuiescentReached.");
            this.removeEventHandler();
            TORTERIOAcConn.AcSendCommand("CBOX_COMMAND\r" + this.pNode.FullPath + "\r");
        }
    }
}
