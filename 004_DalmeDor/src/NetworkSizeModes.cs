/*
 * Network sizing modes: None, NetworkSize or PatchSize.
 */
namespace DalmeDor
{
    public enum NetworkSizeModes
    {
        None,
        NetworkSize,
        PatchSize
    }
}
