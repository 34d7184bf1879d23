/*
 * Empty common base for the storage models; it adds no members of its own.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Resources;
namespace Zennorio.Client.Models.Storage
{
    public class StorageModelBase
    {
        public StorageModelBase() { }
    }
}
