// Stand-in for the licence server that licensing.cs asks (the product maker's server, not
// rebuilt). It always refuses, in the JSON shape that licensing.Response reads.
using System;

public static class LicenceServer
{
    /// <summary>The host name in licensing.cs's URL, which the host routes here.</summary>
    public const string Name = "api.licensing.example";

    public static (int Status, string Text) Answer(string method, Uri url, string data) =>
        (403, "{\"Success\":\"false\",\"Error\":\"licence refused\"}");
}
