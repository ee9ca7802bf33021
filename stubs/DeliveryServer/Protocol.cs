// Replacement of the app's back end (no real server can be had): the wire rules the app's
// ApiDeliveryWorker/Bonus code follows - request and reply signature, the three-part access token,
// and the AES scheme of the bonus replies' "data" (the app's AesCrypt.EncryptString layout).
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeliveryServer;

public static class Protocol
{
    /// <summary>The app's Secret.Sign placeholder: the HMAC key of request and reply signatures.</summary>
    public const string SignKey = "YOUR_SIGN";

    public const string SignatureVersion = "2";

    /// <summary>The key expression of the app's string.Decrypt(): UtilShared.ReverseString("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR").</summary>
    public static readonly string DataKeyDefault = Reverse("=81Xf91XfJVREx0TIV0QBxEUflVRL9lTPlEVQllUD5UR");

    public static string Reverse(string s)
    {
        var chars = s.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    /// <summary>Base64(HMACSHA256(UTF8(key), UTF8(text))).</summary>
    public static string SignWithKey(string key, string text)
    {
        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
        return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
    }

    /// <summary>Base64(HMACSHA256(UTF8(key), UTF8(S + body))); for a GET the body is empty.</summary>
    public static string Sign(string signString, string body) => SignWithKey(SignKey, signString + body);

    /// <summary>
    /// S = METHOD "\n" host[:port] + path + query "\n" version. The app signs its URL string as it
    /// wrote it, while HttpClient may escape characters of it on the wire; both forms are tried and
    /// the one that matched is returned so the reply is signed over the same string the app holds.
    /// </summary>
    public static string MatchSignString(string method, string host, string rawTarget, string body, string signature)
    {
        if (string.IsNullOrEmpty(signature)) return null;
        var candidates = new List<string> { rawTarget };
        var unescaped = Uri.UnescapeDataString(rawTarget);
        if (unescaped != rawTarget) candidates.Add(unescaped);
        foreach (var target in candidates)
        {
            var s = $"{method}\n{host}{target}\n{SignatureVersion}";
            if (FixedEquals(Sign(s, body), signature)) return s;
        }
        return null;
    }

    static bool FixedEquals(string a, string b) =>
        CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(a), Encoding.UTF8.GetBytes(b));

    /// <summary>
    /// "header.payload.hash": payload is padded standard Base64 of {"life","phone","isConfirm"}, hash is
    /// Base64 of a random hex string (the app hands it to the Telegram bot as its start parameter).
    /// </summary>
    public static string MakeToken(int lifeMinutes, string phone, bool isConfirm)
    {
        var header = B64(new JObject { ["typ"] = "access", ["v"] = SignatureVersion });
        var payload = B64(new JObject { ["life"] = lifeMinutes, ["phone"] = phone, ["isConfirm"] = isConfirm });
        var hash = Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant()));
        return $"{header}.{payload}.{hash}";
    }

    static string B64(JObject o) => Convert.ToBase64String(Encoding.UTF8.GetBytes(o.ToString(Formatting.None)));

    /// <summary>
    /// The app's AesCrypt.EncryptString(text, key64): AES (CBC/PKCS7 defaults) with a random IV,
    /// result = Base64(IV) (24 chars) + Base64(cipher). Throws FormatException when key64 is not
    /// Base64 - which is the case for the app's placeholder key.
    /// </summary>
    public static string Encrypt(string text, string key64)
    {
        var key = Convert.FromBase64String(key64);
        using var aes = Aes.Create();
        aes.Key = key;
        aes.GenerateIV();
        using var ms = new MemoryStream();
        using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
        using (var sw = new StreamWriter(cs))
            sw.Write(text);
        return Convert.ToBase64String(aes.IV) + Convert.ToBase64String(ms.ToArray());
    }
}
