/*
 * Non-generic base of ReorderableList<T>, so one inspector drawer can handle every list type.
 */
namespace GarnoNo
{
    [System.Serializable]
    public abstract class BaseReorderableList
    {
    }
}
