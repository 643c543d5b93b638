/*
 * Decodes a server reply from base64 into UTF-8 JSON and picks out its error or response text. It
 * also hashes strings as lowercase hexadecimal SHA-1, which Server uses as a checksum on outgoing
 * data.
 */
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Belvofen{
public static class Utility{

	public static object ParseJsonResponse(string response)
	{
			try{

				UTF8Encoding encoding = new UTF8Encoding();

                byte[] data = System.Convert.FromBase64String(response);        
                string decodedString = encoding.GetString(data, 0, data.Length);

				var res = MiniJSON.Json.Deserialize(decodedString) as Dictionary<string, object>;

				if(res.ContainsKey("response"))
				{
					// A non-empty error field takes precedence over the response field.
					decodedString = (string)res["error"];
					if(string.IsNullOrEmpty(decodedString))
					{
						return (string)res["response"];
					}
					else
					{
						return decodedString;
					}
				}
				else 
				{
					return decodedString;
				}
			}
				catch(System.Exception) {
				// Any failure, such as input that is not base64, returns the argument unchanged.
				return response;
			}
	}

	public static string CalculateHash(string s)
    {
        ASCIIEncoding encoding = new ASCIIEncoding();
        byte[] data; 
        var bytes = encoding.GetBytes(s);
        var sha1 = new SHA1Managed();
        string hash = string.Empty;

        data = sha1.ComputeHash(bytes);

        foreach (byte b in data)
        {
            hash += string.Format("{0:x2}", b);
        }
        return hash;
    }
}
}
