/*
 * Shared base for CBox event items: it gates activation on a one-time activation check, ties a
 * subclass's event subscription to a tree node and unsubscribes everything when AutoCAD begins to
 * quit. EventHandlerActivate stores the node in pNode, hooks Application.BeginQuit to
 * EventHandlerStop and calls the subclass's EventHandlerActivate2. EventHandlerStop reverses both
 * steps through EventHandlerStop2. pEventHandlerIsActive pairs the two, so each runs at most once
 * until the other has run.
 */
#nullable disable
using System;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;
using CBoxToolsCAD;

namespace TORTERIO.CBox
{
    [Serializable]
    public abstract class CBoxEventsBase : CBoxBase
    {
        internal const bool debugOutputEnable = true;
        private string _TORTERIORegAppName;
        private string _TORTERIORegAppID;
        /// <summary>
        /// The node the event's child functions sit under; the document-open subclass sends its
        /// FullPath. It stays null until EventHandlerActivate passes its checks.
        /// </summary>
        internal System.Windows.Forms.TreeNode pNode;
        private bool pEventHandlerIsActive;

        internal abstract void EventHandlerActivate2();

        internal abstract void EventHandlerStop2();

        /// <summary>
        /// Static, so a single activation result is shared by every event item of every subclass in
        /// the process.
        /// </summary>
        private static bool pEventsEnabled = false;
        private static bool pEventsEnabledChecked = false;

        public CBoxEventsBase()
            : base()
        {
            this._TORTERIORegAppName = "CBox_Advanced";
            this._TORTERIORegAppID = "5930";
            this.pNode = null;
            this.pEventHandlerIsActive = false;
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

        private bool EventsEnabled
        {
            get
            {
                // The check and its message happen only once. After a failed check
                // pEventsEnabledChecked stays true and pEventsEnabled stays false, so events
                // remain off, with no further messages, for the rest of the process.
                if (!pEventsEnabledChecked)
                {
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    if (this.IsActivated(ref assembly))
                        pEventsEnabled = true;
                    else if (Operators.ConditionalCompareObjectEqual(CBoxBase.LanguageCodeShort.ToUpper().StartsWith("DE"), (object)true, false))
                        TORTERIOTools.TORTERIOMessaging.MessageAdd2("Modul nicht aktiviert (" + this.TORTERIORegAppName + "/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ").", (object)null, TORTERIOTools.TORTERIOMessaging.MsgTypes.CADMSG_Always, false, (string[])null);
                    else
                        TORTERIOTools.TORTERIOMessaging.MessageAdd2("Module not activated (" + this.TORTERIORegAppName + "/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ").", (object)null, TORTERIOTools.TORTERIOMessaging.MsgTypes.CADMSG_Always, false, (string[])null);
                    pEventsEnabledChecked = true;
                }
                return pEventsEnabled;
            }
        }

        public void EventHandlerActivate(ref System.Windows.Forms.TreeNode Node)
        {
            // A null node, a disabled item or an already active handler leaves everything
            // untouched. EventsEnabled is evaluated first, so the one-time activation check runs
            // even when the later conditions fail.
            if (this.EventsEnabled && !this.pEventHandlerIsActive && (this.UserDef_FunctionEnabled && Node != null))
            {
                Debug.Print("EventHandlerActivate");
                try
                {
                    this.pNode = Node;
                    // BeginQuit routes to EventHandlerStop, so the subscriptions are torn down
                    // when AutoCAD starts to quit.
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.BeginQuit += new Autodesk.AutoCAD.ApplicationServices.BeginQuitEventHandler(this.EventHandlerStop);
                    this.EventHandlerActivate2();
                    // Set only when EventHandlerActivate2 returned without throwing; any exception
                    // is cleared and leaves the flag false.
                    this.pEventHandlerIsActive = true;
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Has the BeginQuit handler signature so it can be the quit handler itself; being public,
        /// it can also be called directly to stop the event.
        /// </summary>
        public void EventHandlerStop(object sender, EventArgs e)
        {
            if (!this.pEventHandlerIsActive)
                return;
            Debug.Print("EventHandlerStop");
            try
            {
                try
                {
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.BeginQuit -= new Autodesk.AutoCAD.ApplicationServices.BeginQuitEventHandler(this.EventHandlerStop);
                    this.EventHandlerStop2();
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            finally
            {
                // Cleared in finally even if unhooking throws, so a later EventHandlerActivate can
                // activate again.
                this.pEventHandlerIsActive = false;
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        [DisplayName("Active")]
        [Description("Defines if this event has to be handled or should be disabled\r\nGibt an, ob dieser Event aktiv sein soll.")]
        [Category("Function-Details")]
        public new bool UserDef_FunctionEnabled
        {
            get
            {
                return base.UserDef_FunctionEnabled;
            }
            set
            {
                base.UserDef_FunctionEnabled = value;
            }
        }
    }

}
