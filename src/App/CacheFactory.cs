/*
 * Supplies repository containers: BlockingBuffer for batch queues and ConcurrentCache for
 * key-value stores, each call creating a new instance.
 */
namespace App
{
    public class CacheFactory : IRepositoryFactory
    {
        public IBatchQueue<TItem> CreateCollection<TItem>()
        {
            return new BlockingBuffer<TItem>();
        }
        public IKeyValueStore<TKey,TValue> CreateStore<TKey,TValue>()
        {
			return new ConcurrentCache<TKey,TValue>();
        }
    }
}
