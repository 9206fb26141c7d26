/*
 * Task process modes: Processing or Done.
 */
namespace DalmeDor
{
    public enum TaskProcessModes
    {
        Processing,
        Done
    }
}
