/*
 * One entry of ObjectPooler.ItemsToPool: the prefab to pool, how many to make at start, the key
 * that tells apart pools of the same type, and whether the pool may grow when all are in use.
 */
namespace GarnoNo
{
    [System.Serializable]
    public struct ObjectPoolItem
    {
        public PoolableObject ObjectToPool;
        public int AmountToPool;
        public string Key;
        public bool ShouldExpand;
    }
}
