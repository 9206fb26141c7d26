/*
 * Error states: none, or a failure tied to the GPU.
 */
namespace DalmeDor
{
    public enum ErrorType
    {
        NONE,
        GPU_FAIL
    }
}
