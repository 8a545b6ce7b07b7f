using System;
using System.Linq;
using System.Net;
using cynolor.Controls.Adapters;
using cynolor.Controls.Adapters.Requests;
using cynolor.Controls.sourse;
using LicenseServer;
using Xunit;

/// <summary>
/// Shares a collection because Constants.Url and Constants.UpdateUrl are static.
/// </summary>
[Collection("LicenseServer")]
public class LicenseClientTests
{
    // Builds a request against the refusing stand-in, sends it, checks the refusal came back
    // and returns what the server received.
    private static string SendRefused<T>(Func<Request<T>> create, out Request<T> request)
    {
        using (var server = new RefusingServer())
        {
            // Both addresses point at the server, so a request using either one is recorded.
            Constants.Url = Constants.UpdateUrl = server.Url;
            request = create();
            Response response = request.Execute();
            Assert.True(response.Error);
            // A refusal arrives as an HTTP protocol error whose body is "refused".
            Assert.Equal(WebExceptionStatus.ProtocolError, response.ErrorCode);
            Assert.Equal("refused", Response.GetResponseContent(response));
            return server.Received.Single();
        }
    }

    private static RequestParameter Licensing(string session)
    {
        var p = new RequestParameter(session: session) { Header = "Licensing" };
        // The UTC kind keeps the Unix time fixed whatever the machine's time zone is.
        p.license = new License { Product = "MainProduct", Time = new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc) };
        // Parameters are only rebuilt here, so this call must come after the license is set.
        p.UpdateValue();
        return p;
    }

    [Fact]
    public void RegistrationIsPutAsAForm()
    {
        string got = SendRefused(() => new Registration("bob", "bob@example.org", name: "Bob"), out _);
        // Each recorded line is method, path, content type and body, separated by spaces; "@" is
        // form-encoded as "%40".
        Assert.Equal("PUT /accounts/bob application/x-www-form-urlencoded login=bob&email=bob%40example.org&name=Bob", got);
    }

    [Fact]
    public void LicenceRequestCarriesTheLicensingKey()
    {
        RequestParameter p = Licensing("");
        // Without a session the key is made of "||"-separated fields: index 1 is the Unix time, 2
        // the product and 5 the machine name.
        string[] key = ((string)p.Parameters["secretkey"]).Split(new[] { "||" }, StringSplitOptions.None);
        Assert.Equal(new[] { "1704153600", "MainProduct", Environment.MachineName }, new[] { key[1], key[2], key[5] });

        string got = SendRefused(() => new GetLicense(p.Header, p.Parameters, "licenses"), out _);
        Assert.StartsWith("GET /licenses/6080?action=startlicensing&secretkey=", got);
        // The trailing space separates the query from the empty body.
        Assert.Contains("&time=1704153600 ", got);
    }

    [Fact]
    public void LicensingWithASessionSendsTheSessionKeyAndMachine()
    {
        RequestParameter p = Licensing("s1");
        // With a session the key has no "||" fields, and the request has eight parameters.
        Assert.Equal(8, p.Parameters.Count);
        Assert.DoesNotContain("||", (string)p.Parameters["secretkey"]);
        Assert.Equal(Environment.MachineName, p.Parameters["compname"]);
    }

    [Fact]
    public void DemoRequestIsRefused()
    {
        // No content type and an empty body leave two trailing spaces.
        Assert.Equal("GET /sdemo/MainProduct  ", SendRefused(() => new SetDemo("MainProduct"), out _));
    }

    [Fact]
    public void UpdateRequestRefusedGivesNoVersions()
    {
        string got = SendRefused(() => new GetUpdates("1.0.0"), out Request<System.Collections.Generic.List<cynolor.Controls.sourse.Version>> request);
        Assert.Equal("GET /Update application/x-www-form-urlencoded ", got);
        // A refused update gives null, not an empty list.
        Assert.Null(request.GetObjects());
    }

    [Fact]
    public void HiddenAddressAndEmptyArgumentsFail()
    {
        // With this address the demo request reports an error and has no response object.
        Constants.Url = StartupHelpers.Bootstrap2.lcuRkMbWU7(0);
        Response response = new SetDemo("MainProduct").Execute();
        Assert.True(response.Error);
        Assert.Null(response.ResponseObject);
        // Empty arguments are rejected by the constructors, before any request is sent.
        Assert.Throws<ArgumentFormatException>(() => new Registration("bob", ""));
        Assert.Throws<ArgumentFormatException>(() => new GetUpdates(""));
    }
}
