/*
 * An HttpClient whose base address is set from a constructor string.
 */
using System;
using System.Net.Http;

namespace rallaLio.RequestHandlers;

public class HttpClientWrapper : HttpClient
{
    public HttpClientWrapper(string baseaddress) : base()
    {
        // A null or relative string makes the Uri constructor throw.
        BaseAddress = new Uri(baseaddress);    
    }
}
