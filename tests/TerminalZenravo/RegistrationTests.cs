using System;
using System.Linq;
using cynolor.Controls.Adapters;
using cynolor.Controls.Adapters.Requests;
using LicenseServer;
using TerminalAdapterAndCore.Security;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    [Collection("LicenseServer")]
    public class RegistrationTests : IDisposable
    {
        public void Dispose()
        {
            // Clears the URL so later tests in the collection do not reach the disposed server.
            TerminalZenravo.Properties.Settings.Default.LicenseServerUrl = "";
        }

        [Fact]
        public void RegistrationAndActivationAreRefusedAndTheProgramGetsNoLicence()
        {
            using (var server = new RefusingServer())
            {
                TerminalZenravo.Properties.Settings.Default.LicenseServerUrl = server.Url;
                // Called after LicenseServerUrl is set, so the derived request URLs point at the
                // refusing server.
                TerminalZenravo.Properties.Settings.Default.SetServerUrls();
                // лицензия главного окна до регистрации: без типа
                var license = new cynolor.Controls.WPF.License();

                // окно регистрации (RegisterInfo) отдает поля главному окну, оно - учетную запись серверу
                bool registered = new AuthInfo { License = license }.Registration("Иванов Иван Иванович", "ivan@example.org", "70000000001", "ivan.s", out string error);
                // кнопка "Активировать"
                Response activation = new CodeActivate("A1 B2").Execute();

                Assert.False(registered);
                Assert.Contains("403", error);
                Assert.True(activation.Error);
                Assert.Null(license.LicenseType);
                // The Uid is the hash of the e-mail and is set even though the server refused.
                Assert.Equal(Encrypt.GetHash("ivan@example.org"), license.Uid);
                // Exactly two requests are expected: the account PUT and the activation GET.
                Assert.Equal(2, server.Received.Count);
                // The full name is split on spaces into surname, name and fatherName. Each part is
                // percent-encoded, and '@' becomes %40.
                Assert.Equal($"PUT /accounts/{license.Uid} application/x-www-form-urlencoded login={license.Uid}&email=ivan%40example.org&surname="
                    + Uri.EscapeDataString("Иванов") + "&name=" + Uri.EscapeDataString("Иван") + "&fatherName=" + Uri.EscapeDataString("Иванович")
                    + "&skype=ivan.s&phoneNumber=70000000001", server.Received[0]);
                // The space in the code is sent as %20. The two trailing spaces are the empty
                // content type and the empty body.
                Assert.Equal("GET /activate?code=A1%20B2  ", server.Received[1]);
            }
        }
    }
}
