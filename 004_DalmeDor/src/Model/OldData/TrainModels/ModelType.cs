/*
 * Older-model network kinds: Dolphin, Dragon, Sensitive and Contextual.
 */
namespace DalmeDor.Model.OldData.TrainModels
{
    public enum ModelType
    {
        Dolphin,
        Dragon,
        Sensitive,
        Contextual
    }
}
