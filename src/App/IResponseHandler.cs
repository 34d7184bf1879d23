/*
 * Internal contract giving an ApiResponse<T> either through a callback or as a task.
 */
using System.Threading.Tasks;

namespace App
{
    internal interface IResponseHandler
    {
        void Handle<T>(ResultCallback<ApiResponse<T>> callback);
        Task<ApiResponse<T>> Handle<T>();
        void Reset();
    }
}
