/*
 * Whether learning starts anew or continues: New or Continue.
 */
namespace DalmeDor
{
    public enum LearningMethods
    {
        New,
        Continue
    }
}
