/*
 * Storage wrapper holding a single Content object; the explicit empty constructor lets it be
 * created without arguments.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Resources;
using Zennorio.Client.Models.Svc;
namespace Zennorio.Client.Models.Storage
{
    public class ContentState : StorageModelBase
    {
        public Content GameContent { get; set; }

        public ContentState() { }
    }
}
