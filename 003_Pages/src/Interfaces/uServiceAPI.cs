/*
 * Decodes a URI, resource and token into service data, returning success.
 */
using Windows.System;
using rallaLio.Enums;
using rallaLio.Models;

namespace rallaLio.Interfaces
{
    internal interface uServiceAPI
    {
        bool Decode(string URI, string Resource, string Token, out ServiceDatumModel Result);
    }
}
