/*
 * Static StartApp and StopApp hooks whose bodies perform no work.
 */
namespace LogicEngine
{
    public static class EventDSP
    {
        public static void StartApp()
        {
        }
        public static void StopApp()
        {
        }
    }
}
