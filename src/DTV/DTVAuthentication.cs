/*
 * Builds a 16-byte seed from 15 random bytes plus a last byte equal to their XOR combined with a
 * fixed constant. It passes the seed to PSXDTVAuthentication and returns that output XORed byte by
 * byte with the seed.
 */
using System.Security.Cryptography;
using PSXDTVAuth;

namespace daldenia.PSXDTV.DTV
{
	internal static class DTVAuthentication
	{
		internal static byte[] GetAuthenticationData()
		{
			RandomNumberGenerator r = RandomNumberGenerator.Create();
			byte[] work = new byte[16];
			byte x = 0;

			r.GetBytes(work);
			for(int i = 0; i < 15; ++i)
				x ^= work[i];
			work[15] = unchecked((byte)(x ^ 0x7a));

			PSXDTVAuthentication auth = new PSXDTVAuthentication(work);
			byte[] output = new byte[16];
			auth.GetAuthentication(output);

			for(int i = 0; i < 16; ++i)
				output[i] = unchecked((byte)(output[i] ^ work[i]));

			return output;
		}
	}
}
