/*
 * Message kinds: View, Language or Load.
 */
namespace DalmeDor.Message
{
    public enum MsgType
    {
        View,
        Language,
        Load
    }
}
