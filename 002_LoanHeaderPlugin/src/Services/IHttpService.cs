/*
 * Declares async HTTP calls that each return an ApiResponse<T> for a URL. Get, Post, Patch and
 * Delete take three flags, encTokenAPI, encAPI and floAPI, all false by default. PutAsync instead
 * takes an attachment auth string and raw HttpContent.
 */
using Config;
using System.Net.Http;
using System.Threading.Tasks;

namespace Services
{
    public interface IHttpService
    {
        Task<ApiResponse<T>> GetAsync<T>(string apiURL, string attachmentAuth = null, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false);
        Task<ApiResponse<T>> PostAsync<T>(string apiURL, object request = null, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false);
        Task<ApiResponse<T>> PutAsync<T>(string apiURL, string attachmentAuth = null, HttpContent httpContent = null);
        Task<ApiResponse<T>> PatchAsync<T>(string apiURL, object request, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false);
        Task<ApiResponse<T>> DeleteAsync<T>(string apiURL, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false);
    }
}
