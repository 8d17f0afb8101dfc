/*
 * Tests the document-open event entry by driving the CAD's Open, GoIdle and Quit and reading back
 * the console output that its command line writes to. Each test class derives from EntryFixture.
 * Its constructor saves console output, UI culture and two private static licence-cache fields,
 * switches to English, redirects output, opens a drawing and then creates the entry; Dispose goes
 * idle, quits and restores what was saved. The cache, console and CAD application are process-wide
 * static state, so parallel test runs are turned off for the assembly.
 */
#nullable disable
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORTERIO.CBox.Tests
{
    /// <summary>
    /// Joins the entry as the framework does, in English, and reads the stand-in CAD's command
    /// line; afterwards the CAD goes idle and quits, and the licence check's cache is put back.
    /// </summary>
    public abstract class EntryFixture : IDisposable
    {
        private TextWriter _Out;
        private CultureInfo _Culture;
        /// <summary>
        /// Typed object because FieldInfo.GetValue returns the value boxed, and Dispose hands it
        /// back unchanged.
        /// </summary>
        private object _EventsEnabled;
        private object _EventsEnabledChecked;
        protected StringWriter pCommandLine;
        protected AcScriptObjects__EventGroup_OnDocumentOpen pEntry;

        protected EntryFixture()
        {
            this._Out = Console.Out;
            this._Culture = Thread.CurrentThread.CurrentUICulture;
            this._EventsEnabled = EntryFixture.Field("pEventsEnabled").GetValue(null);
            this._EventsEnabledChecked = EntryFixture.Field("pEventsEnabledChecked").GetValue(null);
            // en-US makes LanguageCodeAsInt 0, so the English texts are the ones the assertions
            // expect.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            this.pCommandLine = new StringWriter();
            Console.SetOut(this.pCommandLine);
            // The DocumentManager's active document is null until the first Open, so without this
            // a message or sent command would throw.
            Application.DocumentManager.Open("Drawing1.dwg");
            this.pEntry = new AcScriptObjects__EventGroup_OnDocumentOpen();
        }

        private static FieldInfo Field(string Name)
        {
            // A null result here, if the field is missing, makes the following GetValue or
            // SetValue throw NullReferenceException.
            return typeof(CBoxEventsBase).GetField(Name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        /// <summary>
        /// Sets CBoxEventsBase's cached answer of the licence check.
        /// </summary>
        protected static void SetLicenceCache(bool Enabled, bool Checked)
        {
            EntryFixture.Field("pEventsEnabled").SetValue(null, Enabled);
            EntryFixture.Field("pEventsEnabledChecked").SetValue(null, Checked);
        }

        protected void Activate(System.Windows.Forms.TreeNode Node)
        {
            this.pEntry.EventHandlerActivate(ref Node);
        }

        protected System.Windows.Forms.TreeNode NodeUnderEvents()
        {
            System.Windows.Forms.TreeView tree = new System.Windows.Forms.TreeView();
            // The node path, "EVENTS" then the display name, is what the activated tests expect
            // the entry to send after CBOX_COMMAND.
            return tree.Nodes.Add("EVENTS").Nodes.Add(this.pEntry.AcScriptItemName_DISPLAY);
        }

        protected int Count(string Text)
        {
            // Splitting on Text gives one piece more than it occurs: "xAyA" split on "A" yields
            // three pieces, so the count is 2.
            return this.pCommandLine.ToString().Split(new string[] { Text }, StringSplitOptions.None).Length - 1;
        }

        public void Dispose()
        {
            // The application's events are static and outlive this fixture.
            // QuitStopsUntilActivatedAgain shows that Quit stops the entry, so it cannot react
            // during the next test.
            Application.GoIdle();
            Application.Quit();
            Console.SetOut(this._Out);
            Thread.CurrentThread.CurrentUICulture = this._Culture;
            EntryFixture.Field("pEventsEnabled").SetValue(null, this._EventsEnabled);
            EntryFixture.Field("pEventsEnabledChecked").SetValue(null, this._EventsEnabledChecked);
        }
    }

    public class WithoutLicenceTests : EntryFixture
    {
        [Fact]
        public void DescribesItselfInTheUsersLanguage()
        {
            // The short description ends in "\r\n", which is why the group name is followed by a
            // line break.
            Assert.StartsWith("Event: DWG open|Event: DWG open|CAD events: \r\nEvent: DWG open|CAD events|This function", this.Describe());
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            Assert.StartsWith("Event: DWG Öffnen|Event: DWG Öffnen|CAD-Ereignisse: \r\nEvent: DWG Öffnen|CAD-Ereignisse|Diese Funktion", this.Describe());
        }

        private string Describe()
        {
            return string.Join("|", this.pEntry.AcScriptItemName, this.pEntry.AcScriptItemName_DISPLAY, this.pEntry.AcScriptItemDescription, this.pEntry.AcScriptItemGroupName, this.pEntry.AcScriptItemDescriptionsLong());
        }

        [Fact]
        public void ExecuteFunctionRefusesAndSaysSo()
        {
            Assert.False(this.pEntry.executeFunction(Application.DocumentManager.MdiActiveDocument));
            Assert.Contains("Module not activated (CBox_Advanced/Events).", this.pCommandLine.ToString());
        }

        [Fact]
        public void ActivationChecksOnceAndSendsNoCommand()
        {
            // Marks the cache as not yet checked, so the licence check runs during this test.
            EntryFixture.SetLicenceCache(false, false);
            System.Windows.Forms.TreeNode node = this.NodeUnderEvents();
            // Two activations plus a further open and idle still give one refusal message, so the
            // first answer is cached and reused.
            this.Activate(node);
            this.Activate(node);
            Application.DocumentManager.Open("A.dwg");
            Application.GoIdle();
            Assert.Equal(1, this.Count("Module not activated (CBox_Advanced/Events)."));
            Assert.Equal(0, this.Count("CBOX_COMMAND"));
        }
    }

    public class ActivatedEventTests : EntryFixture
    {
        /// <summary>
        /// Sent "\r" becomes Environment.NewLine on output, so two lines are expected: the command,
        /// then the node path.
        /// </summary>
        private static readonly string Command = "CBOX_COMMAND" + Environment.NewLine + "EVENTS\\Event: DWG open" + Environment.NewLine;

        public ActivatedEventTests()
        {
            EntryFixture.SetLicenceCache(true, true);
        }

        [Fact]
        public void DrawingsOpenedBeforeIdleSendOneCommand()
        {
            this.Activate(this.NodeUnderEvents());
            Application.DocumentManager.Open("A.dwg");
            Application.DocumentManager.Open("B.dwg");
            // Two drawings opened before one idle are expected to give a single command, and a
            // second idle adds nothing.
            Application.GoIdle();
            Assert.Equal(ActivatedEventTests.Command, this.pCommandLine.ToString());
            Application.GoIdle();
            Assert.Equal(ActivatedEventTests.Command, this.pCommandLine.ToString());
        }

        [Fact]
        public void SwitchedOffSendsNothing()
        {
            this.Activate(this.NodeUnderEvents());
            // Turned off after activation, so the switch must be checked when the event fires, not
            // only when the entry is activated.
            this.pEntry.UserDef_FunctionEnabled = false;
            Application.DocumentManager.Open("A.dwg");
            Application.GoIdle();
            Assert.Equal("", this.pCommandLine.ToString());
        }

        [Fact]
        public void QuitStopsUntilActivatedAgain()
        {
            this.Activate(this.NodeUnderEvents());
            Application.Quit();
            Application.DocumentManager.Open("A.dwg");
            Application.GoIdle();
            Assert.Equal("", this.pCommandLine.ToString());
            // Activating again after Quit restores the full behaviour: one command for the next
            // open and idle.
            this.Activate(this.NodeUnderEvents());
            Application.DocumentManager.Open("B.dwg");
            Application.GoIdle();
            Assert.Equal(ActivatedEventTests.Command, this.pCommandLine.ToString());
        }
    }
}
