#nullable disable
using System.Windows.Forms;

namespace TORTERIO.CBox
{
    public class EventTools
    {
        /// <summary>
        /// Empty, so calling it has no effect.
        /// </summary>
        public static void myFinalize()
        {
        }
    }
}
