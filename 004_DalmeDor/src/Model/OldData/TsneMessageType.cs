/*
 * Tsne message kinds: training completed or map image received.
 */
namespace DalmeDor.Model.OldData
{
    public enum TsneMessageType
    {
        TrainCompleted,
        MapImageReceived,
    }
}
