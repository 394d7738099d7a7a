/*
 * Helpers for derived services: a new HttpClient on each call, and a UTF-8 JSON request body built
 * from any object.
 */
using Newtonsoft.Json;
using System.Text;

namespace GAAnalytics.Services;

public partial class ServiceBase
{
    protected HttpClient CreateHttpClient()
    {
        return new HttpClient();
    }

    protected HttpContent GetDefaltHttpObject(object value)
    {
        return new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
    }
}
