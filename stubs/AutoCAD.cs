#nullable disable
// Stand-in for the CAD application's .NET API, with only the members that the module calls: no CAD
// system runs here. Its command line is standard output: a message is printed as it is, sent input
// as typed, each "\r" ending a line as Enter does; it executes no command. Open, GoIdle and Quit do
// the CAD's own acts, each raising its event.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public delegate void BeginQuitEventHandler(object sender, EventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
    }

    public class Document
    {
        private Autodesk.AutoCAD.EditorInput.Editor _Editor;

        public Document()
        {
            this._Editor = new Autodesk.AutoCAD.EditorInput.Editor();
        }

        public Autodesk.AutoCAD.EditorInput.Editor Editor
        {
            get
            {
                return this._Editor;
            }
        }

        public void SendStringToExecute(string Command, bool Activate, bool WrapUpInactiveDoc, bool EchoCommand)
        {
            Console.Write(Command.Replace("\r", Environment.NewLine));
        }
    }

    public class DocumentCollection
    {
        private Document _MdiActiveDocument;

        public event DocumentCollectionEventHandler DocumentCreated;

        public Document MdiActiveDocument
        {
            get
            {
                return this._MdiActiveDocument;
            }
        }

        /// <summary>
        /// Opens a drawing as the CAD does: it becomes the active one, then DocumentCreated fires.
        /// The stand-in reads no file.
        /// </summary>
        public void Open(string FileName)
        {
            this._MdiActiveDocument = new Document();
            this.DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs());
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static DocumentCollection _DocumentManager = new DocumentCollection();

        public static event EventHandler Idle;

        public static event BeginQuitEventHandler BeginQuit;

        public static DocumentCollection DocumentManager
        {
            get
            {
                return Application._DocumentManager;
            }
        }

        /// <summary>
        /// The CAD has nothing left to do: Idle fires.
        /// </summary>
        public static void GoIdle()
        {
            Application.Idle?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// The CAD begins to quit: BeginQuit fires.
        /// </summary>
        public static void Quit()
        {
            Application.BeginQuit?.Invoke(null, EventArgs.Empty);
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        public void WriteMessage(string Message)
        {
            Console.Write(Message);
        }
    }
}
