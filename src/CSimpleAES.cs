using System;
using System.Text;

/// <summary>
/// String encryption with the content key, done by Kootneethi.
/// </summary>
public class CSimpleAES
{
	public string EncryptToString(string text)
	{
		return Convert.ToBase64String(Kootneethi.Gaffal(Encoding.UTF8.GetBytes(text)));
	}
}
