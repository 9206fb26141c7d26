/*
 * Device kinds with explicit values: none 0, CPU 1, GPU 2.
 */
namespace DalmeDor.Model.Core
{
    public enum DeviceType
    {
        DeviceKind_NON = 0x00,
        DeviceKind_CPU = 0x01,
        DeviceKind_GPU = 0x02
    }
}
