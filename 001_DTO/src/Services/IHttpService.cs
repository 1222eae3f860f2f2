/*
 * Declares async GET, POST, DELETE and PATCH calls that each return ApiResponse<T>. Three optional
 * bool flags, encTokenAPI, encAPI and floAPI, are false by default. DeleteAsync takes none of
 * them, and PostAsync's body defaults to null.
 */
using Config;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace Services
{
    public interface IHttpService
    {
        Task<ApiResponse<T>> GetAsync<T>(string apiURL, bool encTokenAPI=false,bool encAPI=false, bool floAPI = false);
        Task<ApiResponse<T>> PostAsync<T>(string apiURL, object request = null , bool encTokenAPI = false, bool encAPI = false, bool floAPI = false);
        Task<ApiResponse<T>> DeleteAsync<T>(string apiURL);
        Task<ApiResponse<T>> PatchAsync<T>(string apiURL, object request, bool encTokenAPI = false, bool encAPI = false, bool floAPI = false);
    }
}
