/*
 * Runs an in-process SMTP server on port 587 as a shared fixture and tests SendMail against it.
 * The server uses a throwaway self-signed certificate, requires authentication, and accepts only
 * one user name and password. SaveAsync stores every accepted message as raw text in Messages.
 * Because xUnit shares one fixture across all tests of the class, each test records the message
 * count before it starts and compares against that number, and each test sets SendMail's static
 * configuration itself before sending.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using Xunit;

namespace Draveza.ClassLib.Tests
{
    public class SmtpFixture : MessageStore, IDisposable
    {
        public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();

        public SmtpFixture()
        {
            X509Certificate2 certificate;
            // The RSA key and the first certificate are disposed at the end of these blocks, so
            // the certificate is exported to PFX and loaded back as an object that outlives them.
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                // The validity window runs from one day before now to one day after, so clock
                // differences do not make the certificate invalid.
                using (var created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
                {
                    certificate = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
                }
            }
            var options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(x => x.Port(587).Certificate(certificate).AuthenticationRequired())
                .Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(new DelegatingUserAuthenticator((user, password) => user == "shop@draveza.test" && password == "secret"));
            services.Add(this);
            // StartAsync is not awaited; the server keeps running until Dispose cancels the token.
            // Port 587 must be free when the fixture starts.
            _ = new SmtpServer.SmtpServer(options, services).StartAsync(cancel.Token);
            // The callback returns true only for a certificate whose hash matches this self-signed
            // one. It is process-wide, so Dispose clears it again.
            ServicePointManager.ServerCertificateValidationCallback = (sender, presented, chain, errors) => presented.GetCertHashString() == certificate.GetCertHashString();
        }

        public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            // The whole DATA buffer, with its headers and MIME parts, is decoded as UTF-8 so the
            // tests can search it as text.
            Messages.Enqueue(Encoding.UTF8.GetString(buffer.ToArray()));
            return Task.FromResult(SmtpResponse.Ok);
        }

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            cancel.Cancel();
        }
    }

    public class SendMailTests : IClassFixture<SmtpFixture>
    {
        private readonly SmtpFixture smtp;

        public SendMailTests(SmtpFixture smtp)
        {
            this.smtp = smtp;
        }

        [Fact]
        public void SendDeliversTheMessageWithItsAttachment()
        {
            // The file lives in the temporary folder; only its name, invoice.txt, is expected in
            // the MIME part.
            var attachment = Path.Combine(Path.GetTempPath(), "invoice.txt");
            File.WriteAllText(attachment, "Invoice 42");
            SendMail.SetConfigration("localhost", "shop@draveza.test", "secret", "Draveza Shop");
            var before = smtp.Messages.Count;
            Assert.True(SendMail.Send("customer@draveza.test", "Your invoice", "<b>Thank you</b>", new List<string> { attachment }));
            // Reading the count right after Send returns depends on the message being stored by
            // then.
            Assert.Equal(before + 1, smtp.Messages.Count);
            var raw = smtp.Messages.ToArray()[before];
            Assert.Contains("From: \"Draveza Shop\" <shop@draveza.test>", raw);
            Assert.Contains("To: customer@draveza.test", raw);
            Assert.Contains("Subject: Your invoice", raw);
            Assert.Contains("Content-Type: text/html", raw);
            Assert.Contains("<b>Thank you</b>", raw);
            Assert.Contains("name=invoice.txt", raw);
        }

        [Fact]
        public void SendReturnsFalseOnAWrongPasswordOrRecipient()
        {
            var before = smtp.Messages.Count;
            // The wrong password fails authentication, so Send must return false instead of
            // throwing.
            SendMail.SetConfigration("localhost", "shop@draveza.test", "wrong", "Draveza Shop");
            Assert.False(SendMail.Send("customer@draveza.test", "Your invoice", "<b>Thank you</b>"));
            // The correct password is restored before the bad-address case, so the address is the
            // only cause of failure there.
            SendMail.SetConfigration("localhost", "shop@draveza.test", "secret", "Draveza Shop");
            Assert.False(SendMail.Send("not-an-address", "Your invoice", "<b>Thank you</b>"));
            // Neither failed send may leave a stored message.
            Assert.Equal(before, smtp.Messages.Count);
        }
    }
}
