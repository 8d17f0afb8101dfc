/*
 * Empty static hook: calling myFinalize performs no work.
 */
#nullable disable
namespace TORTERIO.CBox
{
    public class EventTools
    {
        public static void myFinalize()
        {
        }
    }
}
