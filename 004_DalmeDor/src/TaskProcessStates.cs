/*
 * Task states: Waiting, Ready, Running, Stopping, Done and Fail.
 */
using TalmeVo.Localization;

namespace DalmeDor
{
    public enum TaskProcessStates
    {
        Waiting,
        Ready,
        Running,
        Stopping,
        Done,
        Fail
    }
}
