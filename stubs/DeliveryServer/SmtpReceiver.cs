// Replacement of the app's back end (no real server can be had): the mail server the order e-mail
// goes to. A plain SMTP receiver on 127.0.0.1 that keeps every message it accepts (and prints its
// subject), so the app's ApiEmailWorker really sends and a test or a person can read the result.
// Started by --smtp <port> or SmtpReceiver.Start (a test); the config then carries its address.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

/// <summary>One message as the receiver took it: envelope, decoded subject and body, raw text.</summary>
public class ReceivedMail
{
    public string From;
    public List<string> To = new();
    public string Subject;
    public string Body;
    public string Raw;
}

public sealed class SmtpReceiver : IDisposable
{
    /// <summary>
    /// Key of the config's emailOrderFromEncrypt, as the app's ConfigExternal.EmailOrderFromList takes
    /// it: UtilShared.ReverseString("=w0TIV0QBxEUflVRL9FVQllUDVERfJVREJ1TfxUSB1UR") (Base64 of its
    /// placeholder text, cut to the 32 bytes of an AES key).
    /// </summary>
    public static readonly string ConfigKey = Protocol.Reverse("=w0TIV0QBxEUflVRL9FVQllUDVERfJVREJ1TfxUSB1UR");

    /// <summary>The sender address the app puts on the order e-mail.</summary>
    public const string Sender = "orders-robot@delivery.test";

    readonly TcpListener _listener;
    readonly CancellationTokenSource _stop = new();

    public int Port { get; }
    /// <summary>Every accepted message, in order (lock the list to read it while the app sends).</summary>
    public List<ReceivedMail> Messages { get; } = new();

    SmtpReceiver(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _ = AcceptAsync();
    }

    /// <summary>Starts a receiver (port 0: a free one) and hands it to the server's state.</summary>
    public static SmtpReceiver Start(ServerState state, int port = 0)
    {
        var receiver = new SmtpReceiver(port);
        lock (state.Sync) state.Smtp = receiver;
        Console.WriteLine($"[smtp] 127.0.0.1:{receiver.Port}");
        return receiver;
    }

    /// <summary>The config's emailOrderFromEncrypt: AES(key, Base64(JSON list of SMTP servers)).</summary>
    public string ConfigValue()
    {
        var list = new JArray(new JObject
        {
            ["host"] = "127.0.0.1", ["port"] = Port, ["user"] = "orders", ["pass"] = "orders", ["ssl"] = false, ["email"] = Sender,
        });
        return Protocol.Encrypt(Convert.ToBase64String(Encoding.UTF8.GetBytes(list.ToString(Formatting.None))), ConfigKey);
    }

    public void Dispose()
    {
        _stop.Cancel();
        _listener.Stop();
    }

    async Task AcceptAsync()
    {
        while (!_stop.IsCancellationRequested)
        {
            TcpClient client;
            try
            {
                client = await _listener.AcceptTcpClientAsync(_stop.Token);
            }
            catch (Exception e) when (e is OperationCanceledException or ObjectDisposedException or SocketException)
            {
                return;
            }
            _ = ServeAsync(client);
        }
    }

    async Task ServeAsync(TcpClient client)
    {
        using var _ = client;
        try
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.UTF8);
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            await writer.WriteLineAsync("220 127.0.0.1 SMTP ready");
            var mail = new ReceivedMail();
            string line;
            while ((line = await reader.ReadLineAsync(_stop.Token)) != null)
            {
                var verb = line.Split(' ', 2)[0].ToUpperInvariant();
                switch (verb)
                {
                    case "EHLO":
                        await writer.WriteLineAsync("250-127.0.0.1");
                        await writer.WriteLineAsync("250 8BITMIME");
                        break;
                    case "HELO":
                    case "NOOP":
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "RSET":
                        mail = new ReceivedMail();
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "MAIL":
                        mail = new ReceivedMail { From = Address(line) };
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "RCPT":
                        mail.To.Add(Address(line));
                        await writer.WriteLineAsync("250 OK");
                        break;
                    case "DATA":
                        if (mail.From == null || mail.To.Count == 0)
                        {
                            await writer.WriteLineAsync("503 Bad sequence of commands");
                            break;
                        }
                        await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                        var raw = new StringBuilder();
                        while ((line = await reader.ReadLineAsync(_stop.Token)) != null && line != ".")
                            raw.Append(line.StartsWith("..") ? line[1..] : line).Append("\r\n");
                        mail.Raw = raw.ToString();
                        Parse(mail);
                        lock (Messages) Messages.Add(mail);
                        Console.WriteLine($"[smtp] {mail.From} -> {string.Join(", ", mail.To)}: {mail.Subject}");
                        mail = new ReceivedMail();
                        await writer.WriteLineAsync("250 OK queued");
                        break;
                    case "QUIT":
                        await writer.WriteLineAsync("221 Bye");
                        return;
                    default:
                        await writer.WriteLineAsync("502 Command not implemented");
                        break;
                }
            }
        }
        catch (Exception e) when (e is IOException or OperationCanceledException or ObjectDisposedException)
        {
        }
    }

    static string Address(string line)
    {
        int from = line.IndexOf('<'), to = line.IndexOf('>');
        return from >= 0 && to > from ? line[(from + 1)..to] : line[(line.IndexOf(':') + 1)..].Trim();
    }

    /// <summary>Headers (folded lines joined), the subject's encoded words, the body's transfer encoding.</summary>
    static void Parse(ReceivedMail mail)
    {
        var split = mail.Raw.IndexOf("\r\n\r\n", StringComparison.Ordinal);
        var head = split < 0 ? mail.Raw : mail.Raw[..split];
        var body = split < 0 ? "" : mail.Raw[(split + 4)..];
        var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string name = null;
        foreach (var line in head.Split("\r\n"))
        {
            if (name != null && line.Length > 0 && char.IsWhiteSpace(line[0]))
                headers[name] += line;
            else if (line.IndexOf(':') is var colon and > 0)
                headers[name = line[..colon].Trim()] = line[(colon + 1)..].Trim();
        }
        mail.Subject = DecodeWords(headers.GetValueOrDefault("Subject") ?? "");
        var charset = Encoding.UTF8;
        mail.Body = (headers.GetValueOrDefault("Content-Transfer-Encoding") ?? "").Trim().ToLowerInvariant() switch
        {
            "base64" => charset.GetString(Convert.FromBase64String(string.Concat(body.Where(c => !char.IsWhiteSpace(c))))),
            "quoted-printable" => charset.GetString(QuotedPrintable(body.Replace("=\r\n", ""), false)),
            _ => body,
        };
    }

    /// <summary>=?charset?B|Q?text?= words (RFC 2047); whitespace between two words goes.</summary>
    static string DecodeWords(string value)
    {
        var words = System.Text.RegularExpressions.Regex.Replace(value, @"\?=\s+=\?", "?==?");
        return System.Text.RegularExpressions.Regex.Replace(words, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", m =>
        {
            var encoding = Encoding.GetEncoding(m.Groups[1].Value);
            var bytes = m.Groups[2].Value is "B" or "b" ? Convert.FromBase64String(m.Groups[3].Value) : QuotedPrintable(m.Groups[3].Value, true);
            return encoding.GetString(bytes);
        });
    }

    static byte[] QuotedPrintable(string text, bool underscoreIsSpace)
    {
        var bytes = new List<byte>();
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
            {
                bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                i += 2;
            }
            else if (text[i] == '_' && underscoreIsSpace)
                bytes.Add((byte)' ');
            else
                bytes.AddRange(Encoding.UTF8.GetBytes(text[i].ToString()));
        }
        return bytes.ToArray();
    }
}
