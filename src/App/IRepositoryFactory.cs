/*
 * Creates IBatchQueue and IKeyValueStore instances for any element or key types.
 */
namespace App
{
    public interface IRepositoryFactory
    {
        IBatchQueue<T> CreateCollection<T>();
        IKeyValueStore<TKey, TValue> CreateStore<TKey, TValue>();
    }
}
